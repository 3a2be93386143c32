/*
 * Tests CappingStationProgram's alarms by setting ResGlobalVars inputs, running __Process cycles
 * on the wall clock and asserting the alarm globals afterwards. The constructor clears every bool
 * global and the retained area, then calls __Init, so no state carries over between tests. Set and
 * Get reach globals by name so loops can cover the six numbered nozzles, sensors and feeders.
 * Cycles sleeps 10 ms between calls, so timed alarms are checked against real elapsed milliseconds
 * and some tests take seconds.
 */
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace ProConOS_eCLR
{
	using System.Diagnostics;
	using System.Reflection;
	using System.Threading;
	using Xunit;

	/// <summary>
	/// Drives the program as the runtime does: globals in, cycles of __Process on real time, alarms out.
	/// ResGlobalVars is static, so the tests run one at a time and each starts from cleared globals.
	/// </summary>
	public unsafe class CappingStationProgramTests
	{
		readonly CappingStationProgram program = new CappingStationProgram();

		public CappingStationProgramTests()
		{
			// Only bool fields are cleared here; __R is a pointer field and is reset through the
			// dereference below, which zeroes both timer presets.
			foreach (FieldInfo global in typeof(ResGlobalVars).GetFields())
				if (global.FieldType == typeof(bool))
					global.SetValue(null, false);
			*ResGlobalVars.__R = default;
			program.__Init();
		}

		/// <summary>
		/// Set and Get fail if the name is not a public static field of ResGlobalVars, since
		/// GetField then returns null; Get also fails on a non-bool field.
		/// </summary>
		static void Set(string name, bool value) => typeof(ResGlobalVars).GetField(name).SetValue(null, value);

		static bool Get(string name) => (bool)typeof(ResGlobalVars).GetField(name).GetValue(null);

		/// <summary>
		/// Runs cycles for at least ms milliseconds, then one more, so the outputs reflect the
		/// inputs as they now stand; Cycles(0) is exactly one cycle. TON compares
		/// Environment.TickCount64, so elapsed time decides timed alarms. For example, Cycles(250)
		/// gives roughly 25 cycles plus the final one.
		/// </summary>
		void Cycles(int ms)
		{
			Stopwatch clock = Stopwatch.StartNew();
			while (clock.ElapsedMilliseconds < ms)
			{
				program.__Process();
				Thread.Sleep(10);
			}
			program.__Process();
		}

		[Fact]
		public void SafetyInputsRaiseTheirAlarms()
		{
			ResGlobalVars.bAlarmUseEmergencyStop = ResGlobalVars.bAlarmUseDoor1Alarm = ResGlobalVars.bAlarmUseDoor2Alarm = ResGlobalVars.bAlarmUseAutoFuse = true;
			ResGlobalVars.I_AUTO = true;
			Cycles(0);
			// One cycle suffices: the test expects these alarms with no delay while I_STOP, IS_1
			// and IS_2 are false and I_AUTO is true.
			Assert.True(ResGlobalVars.A_STOP && ResGlobalVars.A_DOOR_1 && ResGlobalVars.A_DOOR_2 && ResGlobalVars.A_AUTO);

			ResGlobalVars.I_STOP = ResGlobalVars.IS_1 = ResGlobalVars.IS_2 = true;
			ResGlobalVars.I_AUTO = false;
			Cycles(0);
			Assert.False(ResGlobalVars.A_STOP || ResGlobalVars.A_DOOR_1 || ResGlobalVars.A_DOOR_2 || ResGlobalVars.A_AUTO);
		}

		[Fact]
		public void FlagsThatAreOffKeepTheirAlarmsOff()
		{
			ResGlobalVars.I_AUTO = ResGlobalVars.OBE_1 = ResGlobalVars.FYLL_STEG_STARTAD = ResGlobalVars.OCO_1 = true;
			// Every bAlarmUse flag and NeverHappen are still false from the constructor, so these
			// inputs are expected to raise nothing.
			Cycles(50);
			Assert.False(ResGlobalVars.A_STOP || ResGlobalVars.A_DOOR_1 || ResGlobalVars.A_DOOR_2 || ResGlobalVars.A_AUTO);
			Assert.False(ResGlobalVars.A_FILLING_BOTTLES || ResGlobalVars.A_BOTTLES_PRESSURE);

			ResGlobalVars.FYLL_STEG_STARTAD = ResGlobalVars.OCO_1 = false;
			ResGlobalVars.IT_1 = true;
			Cycles(0);
			Assert.False(ResGlobalVars.A_BOTTLES_PRESSURE_NOT);
		}

		[Fact]
		public void CylindersRaiseTheirAlarmsAfterTheirTime()
		{
			// Down and out commanded with the end sensors wrong, capping up started, locking step held.
			ResGlobalVars.OF_1 = ResGlobalVars.IF_1 = ResGlobalVars.CAP_UP = ResGlobalVars.OP_1 = true;
			ResGlobalVars.INM_STEG_3 = ResGlobalVars.INP_1 = true;
			Cycles(7000);
			Assert.False(ResGlobalVars.SUMMALARM);

			// The locking step ends in time and starts again: its 10 s count from zero.
			ResGlobalVars.INM_STEG_3 = false;
			Cycles(0);
			ResGlobalVars.INM_STEG_3 = true;
			// A_ONP is expected false here but true after the next 15500 ms, so it counts from the
			// restart at this line and not from the test's start.
			Cycles(8500);
			Assert.True(ResGlobalVars.A_FILLING_CYL_DOWN && ResGlobalVars.A_CAPPING_CYL_UP && ResGlobalVars.A_PUSHER_CYL_OUT);
			Assert.False(ResGlobalVars.A_ONP || ResGlobalVars.A_FILLING_CYL_UP || ResGlobalVars.A_CAPPING_CYL_DOWN || ResGlobalVars.A_PUSHER_CYL_IN);

			// The other direction of each cylinder.
			ResGlobalVars.OF_1 = ResGlobalVars.IF_1 = ResGlobalVars.CAP_UP = ResGlobalVars.OP_1 = false;
			ResGlobalVars.OC_1 = ResGlobalVars.IC_1 = true;
			Cycles(15500);
			Assert.True(ResGlobalVars.A_FILLING_CYL_UP && ResGlobalVars.A_CAPPING_CYL_DOWN && ResGlobalVars.A_PUSHER_CYL_IN && ResGlobalVars.A_ONP);
			Assert.False(ResGlobalVars.A_FILLING_CYL_DOWN || ResGlobalVars.A_CAPPING_CYL_UP || ResGlobalVars.A_PUSHER_CYL_OUT);
		}

		[Fact]
		public void FillTimeRaisesForEachNozzleUntilItsLevelIsReached()
		{
			ResGlobalVars.__R->TIMER_A_BOTTLE_FILLING = 200;
			ResGlobalVars.bAlarmUseFillLevelTimeAlarm = true;
			for (int n = 1; n <= 6; n++)
			{
				Set("OBE_" + n, true);
				Cycles(100);
				Assert.False(ResGlobalVars.A_FILLING_BOTTLES);
				Cycles(150);
				// 100 + 150 = 250 ms passes the 200 ms preset while 100 ms does not; the 50 ms
				// margin on each side absorbs sleep jitter.
				Assert.True(ResGlobalVars.A_FILLING_BOTTLES, "nozzle " + n);
				Set("IB_1_" + n, true);
				Cycles(0);
				Assert.False(ResGlobalVars.A_FILLING_BOTTLES, "nozzle " + n);
				// Both inputs are reset so each round starts with only its own nozzle active.
				Set("OBE_" + n, false);
				Set("IB_1_" + n, false);
			}
		}

		[Fact]
		public void BottlePressureAlarmsBothWays()
		{
			ResGlobalVars.__R->TIMER_A_BOTTLE_PRESSURE = 200;
			ResGlobalVars.NeverHappen = ResGlobalVars.FYLL_STEG_STARTAD = ResGlobalVars.OCO_1 = true;
			Cycles(100);
			Assert.False(ResGlobalVars.A_BOTTLES_PRESSURE);
			Cycles(150);
			Assert.True(ResGlobalVars.A_BOTTLES_PRESSURE);

			ResGlobalVars.IT_1 = true;
			Cycles(0);
			Assert.False(ResGlobalVars.A_BOTTLES_PRESSURE || ResGlobalVars.A_BOTTLES_PRESSURE_NOT);

			ResGlobalVars.FYLL_STEG_STARTAD = ResGlobalVars.OCO_1 = false;
			Cycles(0);
			// With IT_1 still set, leaving the fill step is expected to raise the opposite alarm
			// in one cycle, with no preset delay.
			Assert.True(ResGlobalVars.A_BOTTLES_PRESSURE_NOT);
		}

		[Fact]
		public void LevelSensorOutsideFillStepRaisesUnexpectedLevel()
		{
			for (int n = 1; n <= 6; n++)
			{
				ResGlobalVars.FYLL_STEG_STARTAD = false;
				Set("IB_1_" + n, true);
				Cycles(0);
				Assert.True(ResGlobalVars.A_FILLING_BOTTLES_NOT, "sensor " + n);
				ResGlobalVars.FYLL_STEG_STARTAD = true;
				Cycles(0);
				Assert.False(ResGlobalVars.A_FILLING_BOTTLES_NOT, "sensor " + n);
				Set("IB_1_" + n, false);
			}
		}

		[Fact]
		public void TenCapGapsRaiseEachFeedersAlarmAndCapsSeenClearIt()
		{
			// Each gap outside a capping step counts one, the first one long; a capping step ends it.
			for (int gap = 1; gap <= 10; gap++)
			{
				ResGlobalVars.KAP_STEG_STARTAD = false;
				// The first gap runs 4100 ms and the rest 2100 ms; all six A_NO_CAPS alarms are
				// expected only after the tenth gap.
				Cycles(gap == 1 ? 4100 : 2100);
				for (int n = 1; n <= 6; n++)
					Assert.True(Get("A_NO_CAPS" + n) == (gap == 10), "feeder " + n + " after gap " + gap);
				ResGlobalVars.KAP_STEG_STARTAD = true;
				Cycles(0);
			}

			// A cap seen counts each feeder down to 9; held 5 s, it clears the count, so one more gap leaves 1.
			for (int n = 1; n <= 6; n++)
				Set("INC_" + n, true);
			Cycles(0);
			for (int n = 1; n <= 6; n++)
				Assert.False(Get("A_NO_CAPS" + n), "feeder " + n + " after a cap");
			// 5100 ms is the 5 s hold from the comment above plus a margin.
			Cycles(5100);
			ResGlobalVars.KAP_STEG_STARTAD = false;
			for (int n = 1; n <= 6; n++)
				Set("INC_" + n, false);
			Cycles(2100);
			for (int n = 1; n <= 6; n++)
				Assert.False(Get("A_NO_CAPS" + n), "feeder " + n + " after the reset");
		}

		[Fact]
		public void SummaryFollowsEachAlarmInItsList()
		{
			ResGlobalVars.I_STOP = ResGlobalVars.IS_1 = ResGlobalVars.IS_2 = true;
			string[][] alarms =
			{
				new[] { "bAlarmUseEmergencyStop", "I_STOP" }, new[] { "bAlarmUseDoor1Alarm", "IS_1" }, new[] { "bAlarmUseDoor2Alarm", "IS_2" },
				new[] { "bAlarmUseAutoFuse", "I_AUTO" }, new[] { "A_BOTTLES_POS" }, new[] { "bAlarmUseFillLevelTimeAlarm", "OBE_1" },
				new[] { "NeverHappen", "FYLL_STEG_STARTAD", "OCO_1" }, new[] { "NeverHappen", "IT_1" },
			};
			foreach (string[] inputs in alarms)
			{
				// Toggling lets one list both raise and restore: I_STOP, IS_1 and IS_2 start true,
				// so flipping them raises their alarms, and the second toggle returns every input
				// to its prior value.
				foreach (string input in inputs)
					Set(input, !Get(input));
				Cycles(0);
				Assert.True(ResGlobalVars.SUMMALARM, inputs[0]);
				foreach (string input in inputs)
					Set(input, !Get(input));
				Cycles(0);
				Assert.False(ResGlobalVars.SUMMALARM, inputs[0]);
			}
		}

		[Fact]
		public void UnexpectedLevelReachesSummaryOnlyInAuto()
		{
			ResGlobalVars.IB_1_1 = true;
			Cycles(0);
			Assert.True(ResGlobalVars.A_FILLING_BOTTLES_NOT);
			// A_FILLING_BOTTLES_NOT alone is expected not to reach SUMMALARM until AUTO is also
			// true.
			Assert.False(ResGlobalVars.SUMMALARM);
			ResGlobalVars.AUTO = true;
			Cycles(0);
			Assert.True(ResGlobalVars.SUMMALARM);
		}
	}
}

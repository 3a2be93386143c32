/*
 * Runs one scan of alarm supervision for a filling and capping station. Each call to __Process
 * reads inputs and outputs from the shared ResGlobalVars, feeds them to on-delay timers and
 * up/down counters, and writes alarm flags back there. Cylinder alarms rise when a command, or its
 * absence, has lasted past a fixed limit while the matching sensor still shows the wrong state.
 * Fill and pressure limits come from the record behind ResGlobalVars.__R, and six cap chains count
 * idle stretches against cap-sensor pulses. The method ends by OR-ing every alarm into SUMMALARM,
 * so that step must stay last.
 */
namespace ProConOS_eCLR
{
	using System.Iec61131Lib;

	[PROGRAM]
	public class CappingStationProgram
	{
			[FUNCTION_BLOCK]
			public TON T_A_FILLING_CYL;

			[FUNCTION_BLOCK]
			public TON T_A_FILLING_CYL_UP;

			[FUNCTION_BLOCK]
			public TON T_A_FILLING_CYL_DOWN;

			[FUNCTION_BLOCK]
			public TON T_A_FILLING_CYL_DOWN_UP;

			public bool A_CAPPIN_CYL_DOWN;

			[FUNCTION_BLOCK]
			public TON T_A_CAPPING_CYL_DOWN_1;

			[FUNCTION_BLOCK]
			public TON T_A_CAPPING_CYL_UP;

			[FUNCTION_BLOCK]
			public TON T_A_CAPPING_CYL_DOWN;

			[FUNCTION_BLOCK]
			public TON T_A_PUSHER_CYL_OUT;

			[FUNCTION_BLOCK]
			public TON T_A_PUSHER_CYL_IN;

			[FUNCTION_BLOCK]
			public TON T_A_LOCKING_CYL;

			[FUNCTION_BLOCK]
			public TON T_A_FILLING_BOTTLE_1;

			[FUNCTION_BLOCK]
			public TON T_A_FILLING_BOTTLE_2;

			[FUNCTION_BLOCK]
			public TON T_A_BOTTLE_PRESURE;

			[FUNCTION_BLOCK]
			public TON T_A_BOTTLE_PRESSURE;

			[FUNCTION_BLOCK]
			public TON T_A_FILLING_BOTTLE_3;

			[FUNCTION_BLOCK]
			public TON T_A_FILLING_BOTTLE_4;

			[FUNCTION_BLOCK]
			public TON T_A_FILLING_BOTTLE_5;

			[FUNCTION_BLOCK]
			public TON T_A_FILLING_BOTTLE_6;

			[FUNCTION_BLOCK]
			public CTU CFC;

			[FUNCTION_BLOCK]
			public CTU CFC_1;

			/// <summary>
			/// Times how long INC_1 and KAP_STEG_STARTAD have both stayed false; each completed
			/// stretch adds one to CAPCOUNT1.
			/// </summary>
			[FUNCTION_BLOCK]
			public TON EFTER_CAP_FEED1_TON_1;

			[FUNCTION_BLOCK]
			public TON EFTER_CAP_FEED2_TON_1;

			[FUNCTION_BLOCK]
			public TON EFTER_CAP_FEED6_TON_1;

			[FUNCTION_BLOCK]
			public TON EFTER_CAP_FEED3_TON_1;

			[FUNCTION_BLOCK]
			public TON EFTER_CAP_FEED4_TON_1;

			[FUNCTION_BLOCK]
			public TON EFTER_CAP_FEED5_TON_1;

			/// <summary>
			/// Up/down counter for cap chain 1: idle stretches count it up, INC_1 pulses count it
			/// down, and a long INC_1 resets it.
			/// </summary>
			[FUNCTION_BLOCK]
			public CTUD CAPCOUNT1;

			[FUNCTION_BLOCK]
			public TON RESET_CC1;

			[FUNCTION_BLOCK]
			public CTUD CAPCOUNT2;

			[FUNCTION_BLOCK]
			public TON RESET_CC2;

			[FUNCTION_BLOCK]
			public CTUD CAPCOUNT3;

			[FUNCTION_BLOCK]
			public TON RESET_CC3;

			[FUNCTION_BLOCK]
			public CTUD CAPCOUNT4;

			[FUNCTION_BLOCK]
			public TON RESET_CC4;

			[FUNCTION_BLOCK]
			public CTUD CAPCOUNT5;

			[FUNCTION_BLOCK]
			public TON RESET_CC5;

			[FUNCTION_BLOCK]
			public CTUD CAPCOUNT6;

			[FUNCTION_BLOCK]
			public TON RESET_CC6;

			public __CSS __css;


		/// <summary>
		/// __Process drives each of these instances on every scan, so each function block declared
		/// above gets its __Init call here; a newly added timer or counter needs a matching line.
		/// </summary>
		public void __Init()
		{

				this.T_A_FILLING_CYL.__Init();
				this.T_A_FILLING_CYL_UP.__Init();
				this.T_A_FILLING_CYL_DOWN.__Init();
				this.T_A_FILLING_CYL_DOWN_UP.__Init();
				this.T_A_CAPPING_CYL_DOWN_1.__Init();
				this.T_A_CAPPING_CYL_UP.__Init();
				this.T_A_CAPPING_CYL_DOWN.__Init();
				this.T_A_PUSHER_CYL_OUT.__Init();
				this.T_A_PUSHER_CYL_IN.__Init();
				this.T_A_LOCKING_CYL.__Init();
				this.T_A_FILLING_BOTTLE_1.__Init();
				this.T_A_FILLING_BOTTLE_2.__Init();
				this.T_A_BOTTLE_PRESURE.__Init();
				this.T_A_BOTTLE_PRESSURE.__Init();
				this.T_A_FILLING_BOTTLE_3.__Init();
				this.T_A_FILLING_BOTTLE_4.__Init();
				this.T_A_FILLING_BOTTLE_5.__Init();
				this.T_A_FILLING_BOTTLE_6.__Init();
				this.CFC.__Init();
				this.CFC_1.__Init();
				this.EFTER_CAP_FEED1_TON_1.__Init();
				this.EFTER_CAP_FEED2_TON_1.__Init();
				this.EFTER_CAP_FEED6_TON_1.__Init();
				this.EFTER_CAP_FEED3_TON_1.__Init();
				this.EFTER_CAP_FEED4_TON_1.__Init();
				this.EFTER_CAP_FEED5_TON_1.__Init();
				this.CAPCOUNT1.__Init();
				this.RESET_CC1.__Init();
				this.CAPCOUNT2.__Init();
				this.RESET_CC2.__Init();
				this.CAPCOUNT3.__Init();
				this.RESET_CC3.__Init();
				this.CAPCOUNT4.__Init();
				this.RESET_CC4.__Init();
				this.CAPCOUNT5.__Init();
				this.RESET_CC5.__Init();
				this.CAPCOUNT6.__Init();
				this.RESET_CC6.__Init();

		}

		public void __RInit()
		{
		}

		public void rctor()
		{

		}


		/// <summary>
		/// Marked unsafe because the fill and pressure limits are read through the pointer
		/// ResGlobalVars.__R. Each block's PT and IN are set before its __Process call so it acts
		/// on this scan's values; moving an assignment after the call makes that block lag one
		/// scan.
		/// </summary>
		unsafe public void __Process()
		{
				
				// Raised while I_STOP reads false and the emergency-stop alarm is enabled;
				// clearing bAlarmUseEmergencyStop forces A_STOP false whatever the input.
				ResGlobalVars.A_STOP = (!(ResGlobalVars.I_STOP) & ResGlobalVars.bAlarmUseEmergencyStop);
				
				
				// Unlike the stop and door alarms, this one is true while I_AUTO is true, not
				// while it is false.
				ResGlobalVars.A_AUTO = (ResGlobalVars.I_AUTO & ResGlobalVars.bAlarmUseAutoFuse);
				
				
				ResGlobalVars.A_DOOR_1 = (!(ResGlobalVars.IS_1) & ResGlobalVars.bAlarmUseDoor1Alarm);
				
				
				ResGlobalVars.A_DOOR_2 = (!(ResGlobalVars.IS_2) & ResGlobalVars.bAlarmUseDoor2Alarm);
				
				
				// A TON's Q rises once IN has stayed true for PT and drops as soon as IN goes
				// false. With OF_1 on for 15000 and IF_1 still true, A_FILLING_CYL_DOWN is raised;
				// IF_1 going false or OF_1 dropping clears it at once.
				T_A_FILLING_CYL_DOWN.PT = 15000;
				T_A_FILLING_CYL_DOWN.IN = ResGlobalVars.OF_1;
				
				this.T_A_FILLING_CYL_DOWN.__Process();
				
				ResGlobalVars.A_FILLING_CYL_DOWN = (this.T_A_FILLING_CYL_DOWN.Q & ResGlobalVars.IF_1);
				
				
				// Mirror check for the released command: OF_1 off for 15000 while IF_1 is still
				// false raises A_FILLING_CYL_UP.
				T_A_FILLING_CYL_DOWN_UP.PT = 15000;
				T_A_FILLING_CYL_DOWN_UP.IN = !(ResGlobalVars.OF_1);
				
				this.T_A_FILLING_CYL_DOWN_UP.__Process();
				
				ResGlobalVars.A_FILLING_CYL_UP = (this.T_A_FILLING_CYL_DOWN_UP.Q & !(ResGlobalVars.IF_1));
				
				
				// Raised when OC_1 has been on for 15000 and IC_1 is still true.
				T_A_CAPPING_CYL_DOWN.PT = 15000;
				T_A_CAPPING_CYL_DOWN.IN = ResGlobalVars.OC_1;
				
				this.T_A_CAPPING_CYL_DOWN.__Process();
				
				ResGlobalVars.A_CAPPING_CYL_DOWN = (this.T_A_CAPPING_CYL_DOWN.Q & ResGlobalVars.IC_1);
				
				
				// The up check is driven by CAP_UP rather than by the inverse of OC_1, so it times
				// only while CAP_UP is set.
				T_A_CAPPING_CYL_UP.PT = 15000;
				T_A_CAPPING_CYL_UP.IN = ResGlobalVars.CAP_UP;
				
				this.T_A_CAPPING_CYL_UP.__Process();
				
				ResGlobalVars.A_CAPPING_CYL_UP = (this.T_A_CAPPING_CYL_UP.Q & !(ResGlobalVars.IC_1));
				
				
				// Out and in are judged by different sensors: IP_2 must come on while OP_1 is on,
				// and IP_1 while it is off.
				T_A_PUSHER_CYL_OUT.PT = 15000;
				T_A_PUSHER_CYL_OUT.IN = ResGlobalVars.OP_1;
				
				this.T_A_PUSHER_CYL_OUT.__Process();
				
				ResGlobalVars.A_PUSHER_CYL_OUT = (this.T_A_PUSHER_CYL_OUT.Q & !(ResGlobalVars.IP_2));
				
				
				T_A_PUSHER_CYL_IN.PT = 15000;
				T_A_PUSHER_CYL_IN.IN = !(ResGlobalVars.OP_1);
				
				this.T_A_PUSHER_CYL_IN.__Process();
				
				ResGlobalVars.A_PUSHER_CYL_IN = (this.T_A_PUSHER_CYL_IN.Q & !(ResGlobalVars.IP_1));
				
				
				// Uses a shorter limit of 10000; A_ONP is raised once INM_STEG_3 has held that
				// long and INP_1 is true.
				T_A_LOCKING_CYL.PT = 10000;
				T_A_LOCKING_CYL.IN = ResGlobalVars.INM_STEG_3;
				
				this.T_A_LOCKING_CYL.__Process();
				
				ResGlobalVars.A_ONP = (this.T_A_LOCKING_CYL.Q & ResGlobalVars.INP_1);
				
				
				// All six fill timers take the same limit from TIMER_A_BOTTLE_FILLING, read again
				// on every scan, so a changed value applies from the next call; each one times a
				// single valve output OBE_n.
				T_A_FILLING_BOTTLE_1.PT = ((*ResGlobalVars.__R).TIMER_A_BOTTLE_FILLING);
				T_A_FILLING_BOTTLE_1.IN = ResGlobalVars.OBE_1;
				
				this.T_A_FILLING_BOTTLE_1.__Process();
				
				
				T_A_FILLING_BOTTLE_2.PT = ((*ResGlobalVars.__R).TIMER_A_BOTTLE_FILLING);
				T_A_FILLING_BOTTLE_2.IN = ResGlobalVars.OBE_2;
				
				this.T_A_FILLING_BOTTLE_2.__Process();
				
				
				T_A_FILLING_BOTTLE_3.PT = ((*ResGlobalVars.__R).TIMER_A_BOTTLE_FILLING);
				T_A_FILLING_BOTTLE_3.IN = ResGlobalVars.OBE_3;
				
				this.T_A_FILLING_BOTTLE_3.__Process();
				
				
				T_A_FILLING_BOTTLE_4.PT = ((*ResGlobalVars.__R).TIMER_A_BOTTLE_FILLING);
				T_A_FILLING_BOTTLE_4.IN = ResGlobalVars.OBE_4;
				
				this.T_A_FILLING_BOTTLE_4.__Process();
				
				
				T_A_FILLING_BOTTLE_5.PT = ((*ResGlobalVars.__R).TIMER_A_BOTTLE_FILLING);
				T_A_FILLING_BOTTLE_5.IN = ResGlobalVars.OBE_5;
				
				this.T_A_FILLING_BOTTLE_5.__Process();
				
				
				T_A_FILLING_BOTTLE_6.PT = ((*ResGlobalVars.__R).TIMER_A_BOTTLE_FILLING);
				T_A_FILLING_BOTTLE_6.IN = ResGlobalVars.OBE_6;
				
				this.T_A_FILLING_BOTTLE_6.__Process();
				
				
				// Each nozzle faults when its valve output has been on past the limit and its
				// level sensor IB_1_n has not tripped; the six results are OR-ed step by step
				// into the combined fill fault.
				// The combined fill fault becomes A_FILLING_BOTTLES only while
				// bAlarmUseFillLevelTimeAlarm is set.
				ResGlobalVars.A_FILLING_BOTTLES = (ResGlobalVars.bAlarmUseFillLevelTimeAlarm & ((this.T_A_FILLING_BOTTLE_1.Q & !(ResGlobalVars.IB_1_1))
					| (this.T_A_FILLING_BOTTLE_2.Q & !(ResGlobalVars.IB_1_2))
					| (this.T_A_FILLING_BOTTLE_3.Q & !(ResGlobalVars.IB_1_3))
					| (this.T_A_FILLING_BOTTLE_4.Q & !(ResGlobalVars.IB_1_4))
					| (this.T_A_FILLING_BOTTLE_5.Q & !(ResGlobalVars.IB_1_5))
					| (this.T_A_FILLING_BOTTLE_6.Q & !(ResGlobalVars.IB_1_6))));
				
				
				// Times only while the fill step is started and OCO_1 is on at the same time;
				// either one dropping restarts the count.
				T_A_BOTTLE_PRESSURE.PT = ((*ResGlobalVars.__R).TIMER_A_BOTTLE_PRESSURE);
				T_A_BOTTLE_PRESSURE.IN = ResGlobalVars.FYLL_STEG_STARTAD & ResGlobalVars.OCO_1;
				
				this.T_A_BOTTLE_PRESSURE.__Process();
				
				// Both pressure alarms are ANDed with NeverHappen, so neither can be raised while
				// that flag is false.
				ResGlobalVars.A_BOTTLES_PRESSURE = (this.T_A_BOTTLE_PRESSURE.Q & !(ResGlobalVars.IT_1) & ResGlobalVars.NeverHappen);
				
				
				ResGlobalVars.A_BOTTLES_PRESSURE_NOT = (!(ResGlobalVars.FYLL_STEG_STARTAD) & !(ResGlobalVars.OCO_1) & ResGlobalVars.IT_1 & ResGlobalVars.NeverHappen);
				
				
				// True when no fill step is running and any one of the six level sensors reports.
				ResGlobalVars.A_FILLING_BOTTLES_NOT = (!(ResGlobalVars.FYLL_STEG_STARTAD) & (ResGlobalVars.IB_1_1 | ResGlobalVars.IB_1_2 | ResGlobalVars.IB_1_3 | ResGlobalVars.IB_1_4 | ResGlobalVars.IB_1_5 | ResGlobalVars.IB_1_6));
				
				
				// Cap chain 1, repeated for chains 2 to 6 below. Each unbroken 2000 stretch gives
				// one rising edge on CU, so CAPCOUNT1 gains one per stretch, not one per scan.
				EFTER_CAP_FEED1_TON_1.PT = 2000;
				EFTER_CAP_FEED1_TON_1.IN = (!(ResGlobalVars.INC_1) & !(ResGlobalVars.KAP_STEG_STARTAD));
				
				this.EFTER_CAP_FEED1_TON_1.__Process();
				
				CAPCOUNT1.CU = this.EFTER_CAP_FEED1_TON_1.Q;
				
				// INC_1 held true for 5000 resets the counter. This timer is processed before
				// CAPCOUNT1, so the reset takes effect in the same scan.
				RESET_CC1.PT = 5000;
				RESET_CC1.IN = ResGlobalVars.INC_1;
				
				this.RESET_CC1.__Process();
				
				CAPCOUNT1.RESET = this.RESET_CC1.Q;
				
				// Each rising edge of INC_1 takes one off the count, so cap pulses offset idle
				// stretches.
				CAPCOUNT1.CD = ResGlobalVars.INC_1;
				
				// QU is true while the count is at least PV. At 9, one more idle stretch makes 10
				// and raises A_NO_CAPS1; an INC_1 edge brings the count back to 9 and clears the
				// alarm.
				CAPCOUNT1.PV = ((short)10);
				
				this.CAPCOUNT1.__Process();
				
				ResGlobalVars.A_NO_CAPS1 = this.CAPCOUNT1.QU;
				
				
				// Chain 2 works like chain 1 and differs only in the INC, timer, counter and alarm
				// indices.
				EFTER_CAP_FEED2_TON_1.PT = 2000;
				EFTER_CAP_FEED2_TON_1.IN = (!(ResGlobalVars.INC_2) & !(ResGlobalVars.KAP_STEG_STARTAD));
				
				this.EFTER_CAP_FEED2_TON_1.__Process();
				
				CAPCOUNT2.CU = this.EFTER_CAP_FEED2_TON_1.Q;
				
				RESET_CC2.PT = 5000;
				RESET_CC2.IN = ResGlobalVars.INC_2;
				
				this.RESET_CC2.__Process();
				
				CAPCOUNT2.RESET = this.RESET_CC2.Q;
				
				CAPCOUNT2.CD = ResGlobalVars.INC_2;
				
				CAPCOUNT2.PV = ((short)10);
				
				this.CAPCOUNT2.__Process();
				
				ResGlobalVars.A_NO_CAPS2 = this.CAPCOUNT2.QU;
				
				
				EFTER_CAP_FEED3_TON_1.PT = 2000;
				EFTER_CAP_FEED3_TON_1.IN = (!(ResGlobalVars.INC_3) & !(ResGlobalVars.KAP_STEG_STARTAD));
				
				this.EFTER_CAP_FEED3_TON_1.__Process();
				
				CAPCOUNT3.CU = this.EFTER_CAP_FEED3_TON_1.Q;
				
				RESET_CC3.PT = 5000;
				RESET_CC3.IN = ResGlobalVars.INC_3;
				
				this.RESET_CC3.__Process();
				
				CAPCOUNT3.RESET = this.RESET_CC3.Q;
				
				CAPCOUNT3.CD = ResGlobalVars.INC_3;
				
				CAPCOUNT3.PV = ((short)10);
				
				this.CAPCOUNT3.__Process();
				
				ResGlobalVars.A_NO_CAPS3 = this.CAPCOUNT3.QU;
				
				
				EFTER_CAP_FEED4_TON_1.PT = 2000;
				EFTER_CAP_FEED4_TON_1.IN = (!(ResGlobalVars.INC_4) & !(ResGlobalVars.KAP_STEG_STARTAD));
				
				this.EFTER_CAP_FEED4_TON_1.__Process();
				
				CAPCOUNT4.CU = this.EFTER_CAP_FEED4_TON_1.Q;
				
				RESET_CC4.PT = 5000;
				RESET_CC4.IN = ResGlobalVars.INC_4;
				
				this.RESET_CC4.__Process();
				
				CAPCOUNT4.RESET = this.RESET_CC4.Q;
				
				CAPCOUNT4.CD = ResGlobalVars.INC_4;
				
				CAPCOUNT4.PV = ((short)10);
				
				this.CAPCOUNT4.__Process();
				
				ResGlobalVars.A_NO_CAPS4 = this.CAPCOUNT4.QU;
				
				
				EFTER_CAP_FEED5_TON_1.PT = 2000;
				EFTER_CAP_FEED5_TON_1.IN = (!(ResGlobalVars.INC_5) & !(ResGlobalVars.KAP_STEG_STARTAD));
				
				this.EFTER_CAP_FEED5_TON_1.__Process();
				
				CAPCOUNT5.CU = this.EFTER_CAP_FEED5_TON_1.Q;
				
				RESET_CC5.PT = 5000;
				RESET_CC5.IN = ResGlobalVars.INC_5;
				
				this.RESET_CC5.__Process();
				
				CAPCOUNT5.RESET = this.RESET_CC5.Q;
				
				CAPCOUNT5.CD = ResGlobalVars.INC_5;
				
				CAPCOUNT5.PV = ((short)10);
				
				this.CAPCOUNT5.__Process();
				
				ResGlobalVars.A_NO_CAPS5 = this.CAPCOUNT5.QU;
				
				
				// Chain 6 is the last; its alarm joins the other five in SUMMALARM below.
				EFTER_CAP_FEED6_TON_1.PT = 2000;
				EFTER_CAP_FEED6_TON_1.IN = (!(ResGlobalVars.INC_6) & !(ResGlobalVars.KAP_STEG_STARTAD));
				
				this.EFTER_CAP_FEED6_TON_1.__Process();
				
				CAPCOUNT6.CU = this.EFTER_CAP_FEED6_TON_1.Q;
				
				RESET_CC6.PT = 5000;
				RESET_CC6.IN = ResGlobalVars.INC_6;
				
				this.RESET_CC6.__Process();
				
				CAPCOUNT6.RESET = this.RESET_CC6.Q;
				
				CAPCOUNT6.CD = ResGlobalVars.INC_6;
				
				CAPCOUNT6.PV = ((short)10);
				
				this.CAPCOUNT6.__Process();
				
				ResGlobalVars.A_NO_CAPS6 = this.CAPCOUNT6.QU;
				
				
				// The summary also includes A_BOTTLES_POS, which this program never writes, so it
				// is read as set elsewhere in this cycle or left from an earlier one.
				// The unexpected-level alarm reaches the summary only in AUTO mode.
				// SUMMALARM is true while any single alarm is true and clears itself when all of
				// them do.
				ResGlobalVars.SUMMALARM = (ResGlobalVars.A_STOP | ResGlobalVars.A_DOOR_1 | ResGlobalVars.A_DOOR_2 | ResGlobalVars.A_AUTO | ResGlobalVars.A_BOTTLES_POS | ResGlobalVars.A_BOTTLES_PRESSURE | ResGlobalVars.A_CAPPING_CYL_DOWN | ResGlobalVars.A_CAPPING_CYL_UP
					| ResGlobalVars.A_FILLING_BOTTLES | ResGlobalVars.A_FILLING_CYL_DOWN | ResGlobalVars.A_FILLING_CYL_UP | ResGlobalVars.A_PUSHER_CYL_IN | ResGlobalVars.A_PUSHER_CYL_OUT | ResGlobalVars.A_BOTTLES_PRESSURE_NOT
					| (ResGlobalVars.A_FILLING_BOTTLES_NOT & ResGlobalVars.AUTO)
					| ResGlobalVars.A_NO_CAPS1 | ResGlobalVars.A_NO_CAPS2 | ResGlobalVars.A_NO_CAPS3 | ResGlobalVars.A_NO_CAPS4 | ResGlobalVars.A_NO_CAPS5 | ResGlobalVars.A_NO_CAPS6);
		}
	}
}

namespace ProConOS_eCLR
{
	using System.Runtime.InteropServices;

	/// <summary>
	/// The retained area: values kept across restarts of the resource, in milliseconds.
	/// </summary>
	public struct ResRetainedVars
	{
		public int TIMER_A_BOTTLE_FILLING;

		public int TIMER_A_BOTTLE_PRESSURE;
	}

	/// <summary>
	/// The resource's global variables: inputs and flags that the I/O and other programs set, and
	/// the alarms that CappingStationProgram writes.
	/// </summary>
	public static unsafe class ResGlobalVars
	{
			public static ResRetainedVars* __R = (ResRetainedVars*)NativeMemory.AllocZeroed((nuint)sizeof(ResRetainedVars));

			public static bool AUTO, A_BOTTLES_POS, CAP_UP, FYLL_STEG_STARTAD, KAP_STEG_STARTAD, NeverHappen;

			public static bool IB_1_1, IB_1_2, IB_1_3, IB_1_4, IB_1_5, IB_1_6;

			public static bool INC_1, INC_2, INC_3, INC_4, INC_5, INC_6;

			public static bool OBE_1, OBE_2, OBE_3, OBE_4, OBE_5, OBE_6;

			public static bool IC_1, IF_1, INM_STEG_3, INP_1, IP_1, IP_2, IS_1, IS_2, IT_1, I_AUTO, I_STOP;

			public static bool OCO_1, OC_1, OF_1, OP_1;

			public static bool bAlarmUseAutoFuse, bAlarmUseDoor1Alarm, bAlarmUseDoor2Alarm, bAlarmUseEmergencyStop, bAlarmUseFillLevelTimeAlarm;

			public static bool A_STOP, A_AUTO, A_DOOR_1, A_DOOR_2;

			public static bool A_FILLING_CYL_DOWN, A_FILLING_CYL_UP, A_CAPPING_CYL_DOWN, A_CAPPING_CYL_UP, A_PUSHER_CYL_OUT, A_PUSHER_CYL_IN, A_ONP;

			public static bool A_FILLING_BOTTLES, A_BOTTLES_PRESSURE, A_BOTTLES_PRESSURE_NOT, A_FILLING_BOTTLES_NOT;

			public static bool A_NO_CAPS1, A_NO_CAPS2, A_NO_CAPS3, A_NO_CAPS4, A_NO_CAPS5, A_NO_CAPS6;

			public static bool SUMMALARM;
	}
}

// Stand-in for the PLC runtime's standard library System.Iec61131Lib, which no registry serves:
// only the attributes and function blocks that CappingStationProgram uses, with IEC 61131-3
// behaviour. Timers run on the machine's clock in milliseconds, as on the PLC.
namespace System.Iec61131Lib
{
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class PROGRAM : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class FUNCTION_BLOCK : Attribute
	{
	}

	public struct __CSS
	{
	}

	/// <summary>On-delay timer: Q is true once IN has been true for PT ms, false as soon as IN is.</summary>
	public struct TON
	{
		public bool IN;
		public int PT;
		public bool Q;

		private bool running;
		private long start;

		public void __Init()
		{
			this = default;
		}

		public void __Process()
		{
			long now = Environment.TickCount64;
			if (IN && !running)
				start = now;
			running = IN;
			Q = IN && now - start >= PT;
		}
	}

	/// <summary>Up counter; the program only initialises its instances.</summary>
	public struct CTU
	{
		public void __Init()
		{
			this = default;
		}
	}

	/// <summary>Up-down counter: counts on the rising edges of CU and CD; QU is true while the count is at least PV.</summary>
	public struct CTUD
	{
		public bool CU;
		public bool CD;
		public bool RESET;
		public short PV;
		public bool QU;

		private short cv;
		private bool lastCu;
		private bool lastCd;

		public void __Init()
		{
			this = default;
		}

		public void __Process()
		{
			bool up = CU && !lastCu;
			bool down = CD && !lastCd;
			lastCu = CU;
			lastCd = CD;
			if (RESET)
				cv = 0;
			else if (up && !down && cv < short.MaxValue)
				cv++;
			else if (down && !up && cv > short.MinValue)
				cv--;
			QU = cv >= PV;
		}
	}
}

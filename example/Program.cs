// Stand-in for the PLC runtime: loads CappingStationProgram, calls __Init once and __Process every
// 10 ms, reads inputs from standard input before a cycle and prints the true alarms after it.
// Input lines: NAME=1 or NAME=0 for a global, TIMER_A_BOTTLE_FILLING=MS and
// TIMER_A_BOTTLE_PRESSURE=MS for the retained area, "wait MS" to let MS ms of cycles run.
namespace ProConOS_eCLR
{
	using System;
	using System.Diagnostics;
	using System.Linq;
	using System.Reflection;
	using System.Threading;

	public static class Runtime
	{
		static readonly object __gate = new object();

		static unsafe void Apply(string line)
		{
			string[] parts = line.Split('=');
			string name = parts[0].Trim();
			string value = parts.Length == 2 ? parts[1].Trim() : null;
			FieldInfo global = typeof(ResGlobalVars).GetField(name);
			if (parts.Length == 1 && name.StartsWith("wait ") && int.TryParse(name.Substring(5), out int wait))
				Thread.Sleep(wait);
			else if (name == "TIMER_A_BOTTLE_FILLING" && int.TryParse(value, out int filling))
				lock (__gate) ResGlobalVars.__R->TIMER_A_BOTTLE_FILLING = filling;
			else if (name == "TIMER_A_BOTTLE_PRESSURE" && int.TryParse(value, out int pressure))
				lock (__gate) ResGlobalVars.__R->TIMER_A_BOTTLE_PRESSURE = pressure;
			else if (global?.FieldType == typeof(bool) && (value == "1" || value == "0"))
				lock (__gate) global.SetValue(null, value == "1");
			else if (name.Length > 0)
				Console.Error.WriteLine("not understood: " + line);
		}

		public static void Main()
		{
			FieldInfo[] alarms = typeof(ResGlobalVars).GetFields().Where(f => f.Name.StartsWith("A_") || f.Name == "SUMMALARM").ToArray();
			CappingStationProgram program = new CappingStationProgram();
			program.__Init();
			Thread reader = new Thread(() => { string line; while ((line = Console.ReadLine()) != null) Apply(line); });
			reader.Start();
			Stopwatch clock = Stopwatch.StartNew();
			string shown = null;
			while (reader.IsAlive)
			{
				string now;
				lock (__gate)
				{
					program.__Process();
					now = string.Join(" ", alarms.Where(f => (bool)f.GetValue(null)).Select(f => f.Name));
				}
				if (now != shown)
					Console.WriteLine(clock.ElapsedMilliseconds + " ms: " + (now.Length > 0 ? now : "no alarm"));
				shown = now;
				Thread.Sleep(10);
			}
		}
	}
}

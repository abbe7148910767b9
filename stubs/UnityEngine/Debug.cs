// Stand-in for Unity's UnityEngine.Debug (Unity is not rebuilt here): writes to standard output.
using System;

namespace UnityEngine
{
	public static partial class Debug
	{
		public static void Log(object message) { Console.WriteLine(message ?? "Null"); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
		public static void LogException(Exception exception) { Console.WriteLine("Exception: " + exception); }
	}
}

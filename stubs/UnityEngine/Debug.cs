// Stand-in for the Unity engine's Debug: log lines go to a writer that the host or the tests choose (standard output by default).
using System;
using System.IO;

namespace UnityEngine
{
	public static class Debug
	{
		/// <summary>Where log lines go; null drops them.</summary>
		public static TextWriter output = Console.Out;

		static void Write(string level, object message) { output?.WriteLine(level + message); }

		public static void Log(object message) { Write("", message); }
		public static void LogWarning(object message) { Write("Warning: ", message); }
		public static void LogError(object message) { Write("Error: ", message); }
	}
}

// Stands in for UnityEngine.Debug: every message is a line on stdout (also kept in EngineHost.Log).
using System;

namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object message) { EngineHost.Print(Text(message)); }
		public static void LogWarning(object message) { EngineHost.Print("Warning: " + Text(message)); }
		public static void LogError(object message) { EngineHost.Print("Error: " + Text(message)); }
		public static void LogException(Exception exception) { EngineHost.Print("Exception: " + exception); }

		private static string Text(object message) { return message == null ? "Null" : message.ToString(); }
	}
}

// Stand-in for the Unity engine's Debug: log lines go to the console (errors and exceptions to stderr) and to
// Driver.LogReceived.
using System;

namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object message) { Write(LogType.Log, message); }
		public static void LogWarning(object message) { Write(LogType.Warning, message); }
		public static void LogError(object message) { Write(LogType.Error, message); }
		public static void LogError(object message, Object context) { Write(LogType.Error, message); }
		public static void LogException(Exception exception) { Write(LogType.Exception, exception); }

		static void Write(LogType type, object message)
		{
			string text = message == null ? "Null" : message.ToString();
			if (type == LogType.Error || type == LogType.Exception)
				Console.Error.WriteLine(type + ": " + text);
			else
				Console.WriteLine(type == LogType.Warning ? "Warning: " + text : text);
			Driver.RaiseLog(type, text);
		}
	}
}

// Stand-in for the Unity engine's UnityEngine.Debug (the engine is not available here).
// Writes to the console and raises Application.logMessageReceived on the calling thread.
using System;
using System.Diagnostics;

namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object message)
		{
			Write(LogType.Log, Text(message), "");
		}

		public static void LogWarning(object message)
		{
			Write(LogType.Warning, Text(message), "");
		}

		public static void LogError(object message)
		{
			Write(LogType.Error, Text(message), new StackTrace(1, true).ToString());
		}

		public static void LogException(Exception exception)
		{
			Write(LogType.Exception, exception.GetType().Name + ": " + exception.Message, exception.StackTrace ?? "");
		}

		static string Text(object message)
		{
			return message?.ToString() ?? "Null";
		}

		static void Write(LogType type, string condition, string stackTrace)
		{
			if (type == LogType.Log || type == LogType.Warning)
				Console.Out.WriteLine(condition);
			else
				Console.Error.WriteLine(condition);
			Application.CallLogCallback(condition, stackTrace, type);
		}
	}
}

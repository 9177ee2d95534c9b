using System.Collections.Generic;
using Connect.Logging;

namespace Connect.LoggingImpl.Loggers
{
	/// <summary>
	/// Writes entries to the Unity console by level. Entries that came from Unity's log are not
	/// written back.
	/// </summary>
	public class UnityLogger : ILogger
	{
		// Lines written to Debug and not yet seen by the Unity log hook, with their counts.
		static readonly Dictionary<string, int> pending = new Dictionary<string, int>();

		/// <summary>
		/// True (once per written line) when the message is one this logger wrote itself, so the
		/// Unity log hook does not feed it back into Log.
		/// </summary>
		public static bool EatLogMessage(string message)
		{
			lock (pending)
			{
				if (message == null || !pending.TryGetValue(message, out var count))
					return false;

				if (count == 1)
					pending.Remove(message);
				else
					pending[message] = count - 1;
				return true;
			}
		}

		public void Write(LogLevel level, string text, object data)
		{
			if (data is UnityLogData)
				return;

			var line = $"[{level}] {text}";
			lock (pending)
			{
				pending.TryGetValue(line, out var count);
				pending[line] = count + 1;
			}

			switch (level)
			{
			case LogLevel.Error:
				UnityEngine.Debug.LogError(line);
				break;
			case LogLevel.Warning:
				UnityEngine.Debug.LogWarning(line);
				break;
			default:
				UnityEngine.Debug.Log(line);
				break;
			}
		}
	}
}

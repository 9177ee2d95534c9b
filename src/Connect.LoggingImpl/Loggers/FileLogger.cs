/*
 * Appends each log entry as a line stamped with UTC time and level to a file named for the UTC
 * time the logger was created; a Unity stack trace, when present, follows on the next line.
 */
using System;
using System.IO;
using Connect.Logging;
using Connect.UnityBridge;

namespace Connect.LoggingImpl.Loggers
{
	/// <summary>
	/// Appends entries as lines to one file per run under persistent Logs/.
	/// </summary>
	public class FileLogger : ILogger
	{
		readonly StreamWriter writer;

		FileLogger()
		{
			var path = Storage.PersistentFilePath($"Logs/{DateTime.UtcNow:yyyy-MM-dd_HH-mm-ss}.log");
			writer = new StreamWriter(new FileStream(path, FileMode.Append, FileAccess.Write, FileShare.ReadWrite)) { AutoFlush = true };
		}

		public void Write(LogLevel level, string text, object data)
		{
			var line = $"{DateTime.UtcNow:yyyy-MM-dd HH:mm:ss.fff} [{level}] {text}";
			if (data is UnityLogData unity && !string.IsNullOrEmpty(unity.StackTrace))
				line += Environment.NewLine + unity.StackTrace;

			// The lock keeps lines from concurrent callers from interleaving.
			lock (writer)
				writer.WriteLine(line);
		}
	}
}

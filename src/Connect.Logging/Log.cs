using System;
using System.Text.RegularExpressions;

namespace Connect.Logging
{
	public static class Log
	{
		static readonly Regex Placeholder = new Regex(@"\{[^{}]+\}");

		public static LogLevel MinimumLogLevel = LogLevel.Warning;

		/// <summary>
		/// Every entry that passes the level filter goes to each of these, in order.
		/// </summary>
		public static ILogger[] Loggers = new ILogger[0];

		public static void Verbose(string template, params object[] args) => Write(LogLevel.Verbose, template, args);
		public static void Debug(string template, params object[] args) => Write(LogLevel.Debug, template, args);
		public static void Information(string template, params object[] args) => Write(LogLevel.Information, template, args);
		public static void Warning(string template, params object[] args) => Write(LogLevel.Warning, template, args);
		public static void Error(string template, params object[] args) => Write(LogLevel.Error, template, args);

		public static void Error(Exception exception) => LogInternal(LogLevel.Error, exception?.ToString(), exception);

		/// <summary>
		/// Passes a finished text on to every logger when its level is at least MinimumLogLevel.
		/// </summary>
		public static void LogInternal(LogLevel level, string text, object data)
		{
			if (level < MinimumLogLevel)
				return;

			foreach (var logger in Loggers)
				logger.Write(level, text, data);
		}

		static void Write(LogLevel level, string template, object[] args)
		{
			if (level < MinimumLogLevel)
				return;

			LogInternal(level, Fill(template, args), args);
		}

		/// <summary>
		/// Fills the {name} placeholders in order with the arguments. Placeholders beyond the
		/// arguments stay as written; a call without arguments keeps the text unchanged.
		/// </summary>
		static string Fill(string template, object[] args)
		{
			if (template == null || args == null || args.Length == 0)
				return template;

			var index = 0;
			return Placeholder.Replace(template, match => index < args.Length ? (args[index++]?.ToString() ?? "null") : match.Value);
		}
	}
}

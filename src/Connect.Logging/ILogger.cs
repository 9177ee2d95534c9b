namespace Connect.Logging
{
	/// <summary>
	/// A sink for log entries that passed Log's level filter.
	/// </summary>
	public interface ILogger
	{
		/// <param name="text">The finished message, placeholders already filled.</param>
		/// <param name="data">Extra data of the entry (the exception, the template's arguments or UnityLogData); may be null.</param>
		void Write(LogLevel level, string text, object data);
	}
}

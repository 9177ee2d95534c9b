namespace Connect.Logging
{
	/// <summary>
	/// Severity of a log entry, lowest first; Log passes on entries at or above Log.MinimumLogLevel.
	/// </summary>
	public enum LogLevel
	{
		Verbose,
		Debug,
		Information,
		Warning,
		Error
	}
}

using UnityEngine;

namespace Connect.LoggingImpl.Loggers
{
	/// <summary>
	/// Data of an entry that came from Unity's own log (Application.logMessageReceived).
	/// </summary>
	public class UnityLogData
	{
		public LogType LogType;
		public string StackTrace;
	}
}

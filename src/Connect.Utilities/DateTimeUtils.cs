using System;

namespace Connect.Utilities
{
	/// <summary>
	/// Unix timestamps in milliseconds since 1970-01-01 UTC.
	/// </summary>
	public static class DateTimeUtils
	{
		public static long ToUnixTimestamp(this DateTime time)
		{
			return new DateTimeOffset(time.ToUniversalTime()).ToUnixTimeMilliseconds();
		}

		/// <summary>The time as a UTC DateTime.</summary>
		public static DateTime FromUnixTimestamp(this long timestamp)
		{
			return DateTimeOffset.FromUnixTimeMilliseconds(timestamp).UtcDateTime;
		}
	}
}

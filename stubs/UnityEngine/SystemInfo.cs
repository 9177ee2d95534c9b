// Stand-in for the Unity engine's UnityEngine.SystemInfo and DeviceType (the engine is not available here).
// Values are settable; the defaults describe a mid-range Android phone.
using System;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
	public enum DeviceType
	{
		Handheld
	}

	public static class SystemInfo
	{
		/// <summary>Video memory in megabytes.</summary>
		public static int graphicsMemorySize { get; set; } = 1024;

		/// <summary>System memory in megabytes.</summary>
		public static int systemMemorySize { get; set; } = 3712;

		/// <summary>Default: a hex id derived from the machine name, so it stays the same between runs.</summary>
		public static string deviceUniqueIdentifier { get; set; } =
			Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(Environment.MachineName))).ToLowerInvariant();

		public static string deviceName { get; set; } = "Android Phone";
		public static DeviceType deviceType { get; set; } = DeviceType.Handheld;
		public static string deviceModel { get; set; } = "Generic Android Phone";
	}
}

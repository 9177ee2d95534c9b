/*
 * Reads device identity and platform details from Unity once, in the static constructor, and
 * exposes them as read-only properties.
 */
using UnityEngine;

namespace Connect.UnityBridge
{
	public static class Device
	{
		public static string Identifier { get; }
		public static string Name { get; }
		public static string Type { get; }
		public static string Model { get; }
		public static bool IsMobile { get; }

		/// <summary>
		/// Runs on first access to any member, so calling the empty Initialize is enough to trigger
		/// it.
		/// </summary>
		static Device()
		{
			Identifier = SystemInfo.deviceUniqueIdentifier;
			Name = SystemInfo.deviceName;
			Type = SystemInfo.deviceType.ToString();
			Model = SystemInfo.deviceModel;
			IsMobile = Application.isMobilePlatform;
		}

		/// <summary>
		/// Forces initialization of static fields.
		/// </summary>
		public static void Initialize()
		{
		}
	}
}

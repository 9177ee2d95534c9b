// Stand-in for the Unity engine's UnityEngine.Application (the engine is not available here).
// The host plays an Android device; the host or tests set the values before first use.
using System;
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		static string dataPathValue;
		static string persistentDataPathValue;

		public static bool isMobilePlatform { get; set; } = true;
		public static bool isConsolePlatform { get; set; }
		public static bool isEditor { get; set; }
		public static bool isPlaying { get; set; } = true;
		public static bool runInBackground { get; set; }
		public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;

		/// <summary>Folder of the app's data, without trailing slash (default: the program's folder).</summary>
		public static string dataPath
		{
			get { return dataPathValue ?? AppContext.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar, '/'); }
			set { dataPathValue = value; }
		}

		/// <summary>Folder of persistent data, without trailing slash (default: &lt;dataPath&gt;/persistent).</summary>
		public static string persistentDataPath
		{
			get { return persistentDataPathValue ?? dataPath + "/persistent"; }
			set { persistentDataPathValue = value; }
		}

		/// <summary>The last URL given to OpenURL (stand-in only: there is no browser to open).</summary>
		public static string LastOpenedURL { get; private set; }

		public static void OpenURL(string url)
		{
			LastOpenedURL = url;
		}

		/// <summary>Raised by Debug with (condition, stackTrace, type).</summary>
		public static event Action<string, string, LogType> logMessageReceived;

		internal static void CallLogCallback(string condition, string stackTrace, LogType type)
		{
			logMessageReceived?.Invoke(condition, stackTrace, type);
		}
	}
}

/*
 * Records whichever thread first touches this class; IsCurrent compares the calling thread against
 * it.
 */
using System.Threading;

namespace Connect.UnityBridge
{
	public static class MainThread
	{
		private static readonly Thread unityMainThread;

		static MainThread()
		{
			unityMainThread = Thread.CurrentThread;
		}

		/// <summary>
		/// Call this from the main thread first so that thread is the one captured.
		/// </summary>
		public static void Initialize()
		{
		}

		public static bool IsCurrent => Thread.CurrentThread == unityMainThread;
	}
}

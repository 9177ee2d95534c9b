// Stand-in for the Android native update plugin (the device is not available here): nothing is
// installed; the path of the APK it is asked to install is recorded and logged.
using Connect.Logging;

namespace Connect.NativePluginInteraction.Plugins
{
	public class AndroidUpdatePlugin
	{
		/// <summary>The APK path of the last InstallAPK call; null before one.</summary>
		public string RequestedAPKPath { get; private set; }

		public void InstallAPK(string path)
		{
			RequestedAPKPath = path;
			Log.Information("Install APK {path}", path);
		}
	}
}

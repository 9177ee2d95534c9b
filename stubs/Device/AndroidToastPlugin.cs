// Stand-in for the Android native toast plugin (the device is not available here): a toast becomes a
// log entry.
using Connect.Logging;

namespace Connect.NativePluginInteraction.Plugins
{
	public class AndroidToastPlugin
	{
		public void ShowToast(string text)
		{
			Log.Information("Toast: {text}", text);
		}
	}
}

// Stand-in for the Android native phone plugin (the device is not available here): the device's own
// phone number is a value the host or a test sets; null while the device does not tell it.
using UniRx;

namespace Connect.NativePluginInteraction.Plugins
{
	public class AndroidPhonePlugin
	{
		/// <summary>With its country code, e.g. "+4915112345678".</summary>
		public string PhoneNumber { get; set; }

		public IObservable<string> GetPhoneNumber()
		{
			return Observable.Return(PhoneNumber);
		}
	}
}

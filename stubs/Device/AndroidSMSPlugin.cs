// Stand-in for the Android native SMS plugin (the device is not available here): the SMS the device
// receives are whatever the host or a test sends into IncomingSMS.
using UniRx;

namespace Connect.NativePluginInteraction.Messages
{
	public class SMSMessage
	{
		/// <summary>The sender.</summary>
		public string Address { get; set; }
		public string Body { get; set; }
	}
}

namespace Connect.NativePluginInteraction.Plugins
{
	public class AndroidSMSPlugin
	{
		public Subject<Messages.SMSMessage> IncomingSMS { get; } = new Subject<Messages.SMSMessage>();
	}
}

/*
 * Signals requests to open the mobile keyboard, with initial text and an emoji setting, and
 * requests to close it.
 */
using UniRx;

namespace Connect.UnityBridge.Provider
{
	public struct MobileKeyboardOpenContext
	{
		public string InputText;
		public bool HideEmojis;
	}

	public interface IMobileKeyboardProvider
	{
		IObservable<MobileKeyboardOpenContext> OnKeyboardOpenRequest { get; }

		IObservable<Unit> OnKeyboardCloseRequest { get; }
	}
}

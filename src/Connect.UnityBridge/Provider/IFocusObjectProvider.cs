/*
 * Exposes the current focus and zoom state reactively, and accepts requests to change focus or
 * leave zoom mode.
 */
using UniRx;

namespace Connect.UnityBridge.Provider
{
	public interface IFocusObjectProvider
    {
		IReadOnlyReactiveProperty<FocusObject> CurrentFocusObject { get; }

		IReadOnlyReactiveProperty<bool> IsInZoomInMode { get; }

		void RequestFocus(FocusObject focusObject);

        void RequestLeaveZoomInMode();
    }
}

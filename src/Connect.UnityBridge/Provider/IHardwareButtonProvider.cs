/*
 * Emits a unit value each time the hardware back button is pressed.
 */
using UniRx;

namespace Connect.UnityBridge.Provider
{
	public interface IHardwareButtonProvider
	{
        IObservable<Unit> OnBackButtonPressed { get; }
	}
}

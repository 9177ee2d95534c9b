/*
 * Streams string messages received from native plugins as an observable.
 */
using UniRx;

namespace Connect.UnityBridge.Provider
{
	public interface INativePluginMessageProvider
	{
		IObservable<string> OnNativePluginMessageReceived { get; }
	}
}

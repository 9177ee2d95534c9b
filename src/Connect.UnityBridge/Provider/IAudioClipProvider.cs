/*
 * Supplies the default notification sound as an observable audio clip.
 */
using UniRx;
using UnityEngine;

namespace Connect.UnityBridge.Provider
{
	public interface IAudioClipProvider
	{
		IObservable<AudioClip> GetDefaultNotificationSound();
	}
}

/*
 * An asset provider that also supplies notification count sprites by shape and color.
 */
using UniRx;
using UnityEngine;

namespace Connect.UnityBridge.Provider
{
	public interface ISpritesAssetProvider : IAssetProvider
	{
		IObservable<Sprite> GetNotificationCountSprite(NotificationCountShape shape, NotificationCountColor color);
	}
}

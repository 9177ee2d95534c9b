/*
 * Supplies the notification count sprite for a shape and color; two shapes times three colors
 * gives six combinations.
 */
using UniRx;
using UnityEngine;

namespace Connect.UnityBridge.Provider
{
	public enum NotificationCountColor { Gray, Orange, Red }
	public enum NotificationCountShape { Round, Square }

	public interface INotificationCountSpriteProvider
	{
		IObservable<Sprite> GetNotificationCountSprite(NotificationCountShape shape, NotificationCountColor color);
	}
}

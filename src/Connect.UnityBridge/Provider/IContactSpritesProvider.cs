/*
 * Supplies contact icon sprites asynchronously: add, remove, request, and a happy face.
 */
using UniRx;
using UnityEngine;

namespace Connect.UnityBridge.Provider
{
	public interface IContactSpritesProvider
	{
		IObservable<Sprite> GetAddContactSprite();
		IObservable<Sprite> GetRemoveContactSprite();
		IObservable<Sprite> GetRequestContactSprite();
		IObservable<Sprite> GetHappyFaceSprite();
	}
}

/*
 * Supplies placeholder profile textures asynchronously, one for humans and one for the self
 * profile.
 */
using UniRx;
using UnityEngine;

namespace Connect.UnityBridge.Provider
{
    public interface IProfilePlaceholderProvider
    {
        IObservable<Texture2D> getProfilePlaceholder_Human();
        IObservable<Texture2D> getProfilePlaceholder_SelfProfile();
    }
}

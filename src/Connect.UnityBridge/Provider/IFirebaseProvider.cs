/*
 * Streams Firebase Messaging token strings and incoming messages as observables.
 */
using System;
using Firebase.Messaging;
using UniRx;

namespace Connect.UnityBridge.Provider
{
	public interface IFirebaseProvider
	{
		IObservable<string> OnTokenReceived { get; }
		IObservable<FirebaseMessage> OnMessageReceived { get; }
	}
}

/*
 * Turns Unity's application pause stream into one event per resume, carrying the UTC times of the
 * pause and of the following unpause.
 */
using System;
using Connect.Utilities.ExtensionMethods.Reactive;
using UniRx;

namespace Connect.UnityBridge
{
	public static class Lifecycle
	{
		public struct PauseTimings
		{
			public System.DateTime PauseTime;
			public System.DateTime UnpauseTime;
		}

		public static IObservable<PauseTimings> OnApplicationUnpause { get; }
		static Lifecycle()
		{
			var everyApplicationPause = UniRx.Observable.EveryApplicationPause();

			// These are the pause events, captured at the time the app pauses.
			var applicationPauses =
				everyApplicationPause
				.WhereTrue()
				.Select(_ => System.DateTime.UtcNow);

			var applicationUnpauses =
				everyApplicationPause
				.WhereFalse()
				.Select(_ => System.DateTime.UtcNow);

			// Zip pairs the nth pause with the nth unpause by order and emits only once both have
			// arrived.
			OnApplicationUnpause =
				applicationPauses.Zip(
					applicationUnpauses,
					(pauseTime, unpauseTime) => new PauseTimings
					{
						PauseTime = pauseTime,
						UnpauseTime = unpauseTime
					});
		}
	}
}

/*
 * Holds a clock time as fractional hour, minute and second, and publishes it every frame. Current
 * follows the system clock. Scaled maps Current through the shared _scale and _offset that
 * TimeState writes, wrapped into the 0 to 24 range.
 */
using System;
using Connect.Utilities.ExtensionMethods.Reactive;
using UniRx;
using UnityEngine;


namespace Connect.Clock {


	public struct TimeOfDay {

		public readonly float Hour;
		public readonly float Minute;
		public readonly float Second;

		public static readonly float Time;

		internal static float _scale = 1;
		internal static float _offset;

		public TimeOfDay(DateTime t) {

			// Each larger unit carries the smaller ones as a fraction, so 10:30:00 gives Minute 30
			// and Hour 10.5.
			Second = t.Second + t.Millisecond/1000f;
			Minute = t.Minute + Second / 60f;
			Hour = t.Hour + Minute / 60f;
		}

		public TimeOfDay(float hour) {

			Hour = hour;
			Minute = (Hour - Mathf.Floor(Hour)) * 60f;
			Second = (Minute - Mathf.Floor(Minute)) * 60f;
		}



		public static IReadOnlyReactiveProperty<TimeOfDay> Current { get; }= Observable.EveryUpdate().Select(t => new TimeOfDay(DateTime.Now) ).ToReactiveProperty(new TimeOfDay(DateTime.Now));

		/// <summary>
		/// _scale and _offset are read on every update, so a change shows on the next frame; hour
		/// 10 with scale 2 and offset 3 gives (20 + 3) % 24 = 23.
		/// </summary>
		public static IReadOnlyReactiveProperty<TimeOfDay> Scaled { get; } = Current
            .Select(tod => new TimeOfDay((tod.Hour * _scale + _offset) % 24f))
            .ToReactiveProperty(new TimeOfDay((((new TimeOfDay (DateTime.Now)).Hour * _scale + _offset) % 24f)));



        public static float CurrentScaledHour() {

			return Scaled.Value.Hour;
		}

		public static ReactiveProperty<bool> _isTimeCompletelyInitialized = new ReactiveProperty<bool>(false);
		public static IReactiveProperty<bool> IsTimeCompletelyInitialized => _isTimeCompletelyInitialized;
	}
}

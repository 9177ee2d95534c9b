// Stand-in for UniRx's frame- and time-based operators (UniRx and the Unity frame loop are not
// available here): they run on MainThreadDispatcher's frame loop, System.Reactive does the rest.
using System;
using Rx = System.Reactive.Linq.Observable;

namespace UniRx
{
	public static partial class Observable
	{
		/// <summary>
		/// The frame number, once every frame.
		/// </summary>
		public static IObservable<long> EveryUpdate() => MainThreadDispatcher.UpdateStream;

		/// <summary>
		/// One value in the next frame, then completion.
		/// </summary>
		public static IObservable<Unit> NextFrame() => AfterFrames(1);

		/// <summary>
		/// Sends each value frameCount frames after it arrived.
		/// </summary>
		public static IObservable<T> DelayFrame<T>(this IObservable<T> source, int frameCount)
			=> Rx.Delay(source, _ => AfterFrames(frameCount));

		/// <summary>
		/// Sends a value only once frameCount frames have passed without a newer one.
		/// </summary>
		public static IObservable<T> ThrottleFrame<T>(this IObservable<T> source, int frameCount)
			=> Rx.Throttle(source, _ => AfterFrames(frameCount));

		/// <summary>
		/// True when the app is paused, false when it resumes (see MainThreadDispatcher.OnApplicationPause).
		/// </summary>
		public static IObservable<bool> EveryApplicationPause() => MainThreadDispatcher.PauseStream;

		/// <summary>
		/// The operation, once it is done (checked every frame), then completion.
		/// </summary>
		public static IObservable<T> AsAsyncOperationObservable<T>(this T operation) where T : UnityEngine.AsyncOperation
			=> Rx.Defer(() => operation.isDone
				? Rx.Return(operation)
				: Rx.Select(Rx.Take(Rx.Where(MainThreadDispatcher.UpdateStream, _ => operation.isDone), 1), _ => operation));

		/// <summary>
		/// Hands the values, the error and the completion of source on in the frame loop.
		/// </summary>
		public static IObservable<T> ObserveOnMainThread<T>(this IObservable<T> source) => Rx.ObserveOn(source, MainThreadDispatcher.Scheduler);

		public static IObservable<long> Timer(TimeSpan dueTime) => Rx.Timer(dueTime, MainThreadDispatcher.Scheduler);

		public static IObservable<long> Timer(TimeSpan dueTime, TimeSpan period)
			=> Rx.Timer(dueTime, period, MainThreadDispatcher.Scheduler);

		/// <summary>
		/// First value at dueTime (at once if it has passed), then one every period from there.
		/// </summary>
		public static IObservable<long> Timer(DateTimeOffset dueTime, TimeSpan period)
			=> Rx.Defer(() => Timer(dueTime - MainThreadDispatcher.Scheduler.Now, period));

		private static IObservable<Unit> AfterFrames(int frames)
			=> Rx.Defer(() =>
			{
				var frame = MainThreadDispatcher.FrameAfter(frames);
				return Rx.Select(Rx.Take(Rx.Where(MainThreadDispatcher.UpdateStream, f => f >= frame), 1), _ => Unit.Default);
			});
	}
}

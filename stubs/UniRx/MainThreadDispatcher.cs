// Stand-in for UniRx's MainThreadDispatcher, the Unity frame loop (neither is available here): the host
// and tests call Pump once per frame. System.Reactive's IScheduler is what Rx timers run on.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Reactive.Concurrency;

namespace UniRx
{
	/// <summary>
	/// The frame loop. Each Pump is one frame on the calling thread: first the actions posted before
	/// it began, then the scheduled work that is due, then the EveryUpdate subscribers. Work posted or
	/// scheduled during a frame runs in the next one.
	/// </summary>
	public static class MainThreadDispatcher
	{
		private static readonly ConcurrentQueue<Action> Posted = new ConcurrentQueue<Action>();
		private static readonly FrameLoopScheduler FrameScheduler = new FrameLoopScheduler();
		private static readonly System.Reactive.Subjects.Subject<long> Updates = new System.Reactive.Subjects.Subject<long>();
		private static readonly System.Reactive.Subjects.Subject<bool> Pauses = new System.Reactive.Subjects.Subject<bool>();
		// The number of frames completed; during a Pump, the number of that frame.
		private static long frameCount;
		private static bool isPumping;

		/// <summary>
		/// Thread-safe; the action runs in the next Pump.
		/// </summary>
		public static void Post(Action action) => Posted.Enqueue(action);

		public static void Pump()
		{
			isPumping = true;
			try
			{
				var scheduledBefore = FrameScheduler.NextSequence;
				for (var count = Posted.Count; count > 0 && Posted.TryDequeue(out var action); count--)
					action();
				FrameScheduler.RunDue(scheduledBefore);
				Updates.OnNext(frameCount);
			}
			finally
			{
				frameCount++;
				isPumping = false;
			}
		}

		/// <summary>
		/// The host or a test reports the app being paused (true) or resumed (false); the
		/// EveryApplicationPause subscribers get it in the next Pump.
		/// </summary>
		public static void OnApplicationPause(bool paused) => Post(() => Pauses.OnNext(paused));

		/// <summary>
		/// Rx scheduler whose work runs inside Pump once its due time has come.
		/// </summary>
		internal static IScheduler Scheduler => FrameScheduler;

		internal static IObservable<long> UpdateStream => Updates;

		internal static IObservable<bool> PauseStream => Pauses;

		/// <summary>
		/// The frame number, frames from now: frame 1 is the next Pump (the one after the current
		/// one when called during a Pump).
		/// </summary>
		internal static long FrameAfter(int frames) => frameCount + frames - (isPumping ? 0 : 1);

		/// <summary>
		/// Keeps scheduled work in order of due time and hands it out to Pump.
		/// </summary>
		private sealed class FrameLoopScheduler : IScheduler
		{
			private readonly List<Item> items = new List<Item>();
			private long sequence;

			public DateTimeOffset Now => DateTimeOffset.UtcNow;

			public long NextSequence
			{
				get
				{
					lock (items) return sequence;
				}
			}

			public IDisposable Schedule<TState>(TState state, Func<IScheduler, TState, IDisposable> action)
				=> Schedule(state, Now, action);

			public IDisposable Schedule<TState>(TState state, TimeSpan dueTime, Func<IScheduler, TState, IDisposable> action)
				=> Schedule(state, Now + (dueTime < TimeSpan.Zero ? TimeSpan.Zero : dueTime), action);

			public IDisposable Schedule<TState>(TState state, DateTimeOffset dueTime, Func<IScheduler, TState, IDisposable> action)
			{
				lock (items)
				{
					var item = new Item(this, dueTime, sequence++, () => action(this, state));
					items.Add(item);
					return item;
				}
			}

			/// <summary>
			/// Runs the items that are due and were scheduled before the frame began, earliest first.
			/// Each is taken out just before it runs, so if one throws the rest stay for the next frame.
			/// </summary>
			public void RunDue(long scheduledBefore)
			{
				var now = Now;
				for (var item = TakeFirstDue(scheduledBefore, now); item != null; item = TakeFirstDue(scheduledBefore, now))
					item.Run();
			}

			// Items are kept in the order they were scheduled, so the first of equal due times wins.
			private Item TakeFirstDue(long scheduledBefore, DateTimeOffset now)
			{
				lock (items)
				{
					Item first = null;
					foreach (var item in items)
						if (item.Sequence < scheduledBefore && item.DueTime <= now && (first == null || item.DueTime < first.DueTime))
							first = item;
					items.Remove(first);
					return first;
				}
			}

			private void Remove(Item item)
			{
				lock (items) items.Remove(item);
			}

			private sealed class Item : IDisposable
			{
				private readonly FrameLoopScheduler owner;
				private readonly Func<IDisposable> work;
				private IDisposable result;
				private bool isCanceled;

				public Item(FrameLoopScheduler owner, DateTimeOffset dueTime, long sequence, Func<IDisposable> work)
				{
					this.owner = owner;
					DueTime = dueTime;
					Sequence = sequence;
					this.work = work;
				}

				public DateTimeOffset DueTime { get; }

				public long Sequence { get; }

				public void Run()
				{
					if (!isCanceled) result = work();
				}

				public void Dispose()
				{
					isCanceled = true;
					owner.Remove(this);
					result?.Dispose();
				}
			}
		}
	}
}

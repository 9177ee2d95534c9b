using System;
using System.Collections.Concurrent;
using System.Threading;
using UniRx;

namespace Connect.ThreadSupport
{
	/// <summary>
	/// One worker thread that runs queued jobs one at a time, in the order they were queued. Jobs
	/// queued before Start wait and run once it is called. A job's result or error reaches its
	/// subscribers on the frame loop.
	/// </summary>
	public static class BackgroundWorkerThread
	{
		static readonly BlockingCollection<Action> jobs = new BlockingCollection<Action>();
		static readonly object gate = new object();
		static Thread thread;

		/// <summary>
		/// Starts the worker; later calls do nothing.
		/// </summary>
		public static void Start()
		{
			lock (gate)
			{
				if (thread != null)
					return;

				thread = new Thread(() =>
				{
					foreach (var job in jobs.GetConsumingEnumerable())
						job();
				}) { IsBackground = true, Name = "BackgroundWorkerThread" };
				thread.Start();
			}
		}

		/// <summary>
		/// Queues the job at once, whether or not anyone subscribes. The observable replays the one
		/// value (or the error) to every subscriber, always on the frame loop.
		/// </summary>
		public static IObservable<T> Enqueue<T>(Func<T> job)
		{
			var result = new ReplaySubject<T>();
			jobs.Add(() =>
			{
				T value;
				try
				{
					value = job();
				}
				catch (Exception e)
				{
					MainThreadDispatcher.Post(() => result.OnError(e));
					return;
				}
				MainThreadDispatcher.Post(() =>
				{
					result.OnNext(value);
					result.OnCompleted();
				});
			});
			return result;
		}
	}
}

// Stand-in for UniRx's subjects (UniRx is not available here; System.Reactive's subjects do the work).
using System;

namespace UniRx
{
	public interface ISubject<T> : IObserver<T>, IObservable<T>
	{
	}

	/// <summary>
	/// Passes each value on to the current subscribers.
	/// </summary>
	public sealed class Subject<T> : ISubject<T>, IDisposable
	{
		private readonly System.Reactive.Subjects.Subject<T> inner = new System.Reactive.Subjects.Subject<T>();

		public void OnNext(T value) => inner.OnNext(value);

		public void OnError(Exception error) => inner.OnError(error);

		public void OnCompleted() => inner.OnCompleted();

		public IDisposable Subscribe(IObserver<T> observer) => inner.Subscribe(observer);

		public void Dispose() => inner.Dispose();
	}

	/// <summary>
	/// Passes each value on and replays the buffered ones (all, or the last bufferSize) to each new
	/// subscriber.
	/// </summary>
	public sealed class ReplaySubject<T> : ISubject<T>, IDisposable
	{
		private readonly System.Reactive.Subjects.ReplaySubject<T> inner;

		public ReplaySubject()
		{
			inner = new System.Reactive.Subjects.ReplaySubject<T>();
		}

		public ReplaySubject(int bufferSize)
		{
			inner = new System.Reactive.Subjects.ReplaySubject<T>(bufferSize);
		}

		public void OnNext(T value) => inner.OnNext(value);

		public void OnError(Exception error) => inner.OnError(error);

		public void OnCompleted() => inner.OnCompleted();

		public IDisposable Subscribe(IObserver<T> observer) => inner.Subscribe(observer);

		public void Dispose() => inner.Dispose();
	}
}

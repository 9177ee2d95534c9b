// Stand-in for UniRx's ReactiveProperty family (UniRx is not available here; System.Reactive does the
// reactive work).
using System;
using System.Collections.Generic;

namespace UniRx
{
	public interface IReadOnlyReactiveProperty<out T> : IObservable<T>
	{
		T Value { get; }
	}

	public interface IReactiveProperty<T> : IReadOnlyReactiveProperty<T>
	{
		new T Value { get; set; }
	}

	/// <summary>
	/// A value that can be watched: a new subscriber first gets the current value (if it has one),
	/// then every change. Setting a value equal to the current one notifies nobody. As an observer it
	/// takes the values of whatever it is subscribed to; completion of that source is ignored and an
	/// error is passed on to the subscribers.
	/// </summary>
	public class ReactiveProperty<T> : IReactiveProperty<T>, IObserver<T>, IDisposable
	{
		private static readonly IEqualityComparer<T> Comparer = EqualityComparer<T>.Default;

		private readonly object gate = new object();
		private IObserver<T>[] observers = new IObserver<T>[0];
		private readonly IDisposable sourceSubscription;
		private T value;
		private bool hasValue;
		private Exception error;
		private bool isDisposed;

		public ReactiveProperty() : this(default(T))
		{
		}

		public ReactiveProperty(T initialValue)
		{
			value = initialValue;
			hasValue = true;
		}

		/// <summary>
		/// Has no value until the source sends one.
		/// </summary>
		public ReactiveProperty(IObservable<T> source)
		{
			sourceSubscription = source.Subscribe(this);
		}

		public ReactiveProperty(IObservable<T> source, T initialValue) : this(initialValue)
		{
			sourceSubscription = source.Subscribe(this);
		}

		public T Value
		{
			get => value;
			set
			{
				if (hasValue && Comparer.Equals(this.value, value)) return;
				SetValueAndForceNotify(value);
			}
		}

		public void SetValueAndForceNotify(T newValue)
		{
			value = newValue;
			hasValue = true;
			foreach (var observer in observers) observer.OnNext(newValue);
		}

		public IDisposable Subscribe(IObserver<T> observer)
		{
			Exception failure;
			bool ended;
			lock (gate)
			{
				failure = error;
				ended = isDisposed;
				if (failure == null && !ended)
				{
					var grown = new IObserver<T>[observers.Length + 1];
					observers.CopyTo(grown, 0);
					grown[observers.Length] = observer;
					observers = grown;
				}
			}
			if (failure != null)
			{
				observer.OnError(failure);
				return Disposable.Empty;
			}
			if (ended)
			{
				observer.OnCompleted();
				return Disposable.Empty;
			}
			if (hasValue) observer.OnNext(value);
			return Disposable.Create(() => Unsubscribe(observer));
		}

		private void Unsubscribe(IObserver<T> observer)
		{
			lock (gate)
			{
				var index = Array.IndexOf(observers, observer);
				if (index < 0) return;
				var shrunk = new IObserver<T>[observers.Length - 1];
				Array.Copy(observers, 0, shrunk, 0, index);
				Array.Copy(observers, index + 1, shrunk, index, observers.Length - index - 1);
				observers = shrunk;
			}
		}

		void IObserver<T>.OnNext(T next) => Value = next;

		void IObserver<T>.OnError(Exception exception)
		{
			IObserver<T>[] current;
			lock (gate)
			{
				error = exception;
				current = observers;
				observers = new IObserver<T>[0];
			}
			foreach (var observer in current) observer.OnError(exception);
		}

		void IObserver<T>.OnCompleted()
		{
		}

		/// <summary>
		/// Completes the subscribers and stops following the source.
		/// </summary>
		public void Dispose()
		{
			IObserver<T>[] current;
			lock (gate)
			{
				if (isDisposed) return;
				isDisposed = true;
				current = observers;
				observers = new IObserver<T>[0];
			}
			sourceSubscription?.Dispose();
			foreach (var observer in current) observer.OnCompleted();
		}

		public override string ToString() => value == null ? "null" : value.ToString();
	}

	/// <summary>
	/// A ReactiveProperty that only its source sets.
	/// </summary>
	public class ReadOnlyReactiveProperty<T> : IReadOnlyReactiveProperty<T>, IDisposable
	{
		private readonly ReactiveProperty<T> inner;

		public ReadOnlyReactiveProperty(IObservable<T> source)
		{
			inner = new ReactiveProperty<T>(source);
		}

		public T Value => inner.Value;

		public IDisposable Subscribe(IObserver<T> observer) => inner.Subscribe(observer);

		public void Dispose() => inner.Dispose();
	}
}

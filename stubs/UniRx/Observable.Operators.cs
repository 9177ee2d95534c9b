// Stand-in for UniRx's own operators, which System.Reactive does not have (UniRx is not available
// here; they are built on System.Reactive).
using System;
using Rx = System.Reactive.Linq.Observable;

namespace UniRx
{
	public static partial class Observable
	{
		public static IObservable<Unit> ReturnUnit() => Rx.Return(Unit.Default);

		/// <summary>
		/// Starts selector's stream for every value and merges their values.
		/// </summary>
		public static IObservable<TResult> Then<T, TResult>(this IObservable<T> source, Func<T, IObservable<TResult>> selector)
			=> Rx.SelectMany(source, selector);

		/// <summary>
		/// Once the source completes, continues with selector's stream for its last value; a source
		/// that completes without a value just completes.
		/// </summary>
		public static IObservable<TResult> ContinueWith<T, TResult>(this IObservable<T> source, Func<T, IObservable<TResult>> selector)
			=> Rx.Create<TResult>(observer =>
			{
				var continuation = new System.Reactive.Disposables.SerialDisposable();
				var hasValue = false;
				var last = default(T);
				var subscription = source.Subscribe(
					value =>
					{
						hasValue = true;
						last = value;
					},
					observer.OnError,
					() =>
					{
						if (hasValue) continuation.Disposable = selector(last).Subscribe(observer);
						else observer.OnCompleted();
					});
				return new System.Reactive.Disposables.CompositeDisposable(subscription, continuation);
			});

		public static IObservable<TResult> ContinueWith<T, TResult>(this IObservable<T> source, IObservable<TResult> other)
			=> source.ContinueWith(_ => other);

		public static IObservable<T> DoOnCompleted<T>(this IObservable<T> source, Action onCompleted)
			=> Rx.Do(source, _ => { }, onCompleted);

		/// <summary>
		/// Runs onTerminate before the completion or error is passed on.
		/// </summary>
		public static IObservable<T> DoOnTerminate<T>(this IObservable<T> source, Action onTerminate)
			=> Rx.Do(source, _ => { }, _ => onTerminate(), onTerminate);

		/// <summary>
		/// Turns an error into completion.
		/// </summary>
		public static IObservable<T> CatchIgnore<T>(this IObservable<T> source)
			=> Rx.Catch(source, (Exception _) => Rx.Empty<T>());

		public static IObservable<T> CatchIgnore<T, TException>(this IObservable<T> source, Action<TException> errorAction)
			where TException : Exception
			=> Rx.Catch(source, (TException error) =>
			{
				errorAction(error);
				return Rx.Empty<T>();
			});

		/// <summary>
		/// A property that follows the source, without a value until the source sends one.
		/// </summary>
		public static ReactiveProperty<T> ToReactiveProperty<T>(this IObservable<T> source) => new ReactiveProperty<T>(source);

		public static ReactiveProperty<T> ToReactiveProperty<T>(this IObservable<T> source, T initialValue)
			=> new ReactiveProperty<T>(source, initialValue);

		public static ReadOnlyReactiveProperty<T> ToReadOnlyReactiveProperty<T>(this IObservable<T> source)
			=> new ReadOnlyReactiveProperty<T>(source);
	}
}

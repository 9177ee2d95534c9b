// Stand-in for UniRx's Observable operators (UniRx is not available here): each one hands the work to
// System.Reactive's operator of the same meaning.
using System;
using System.Collections.Generic;
using Rx = System.Reactive.Linq.Observable;

namespace UniRx
{
	public static partial class Observable
	{
		public static IObservable<T> Create<T>(Func<IObserver<T>, IDisposable> subscribe) => Rx.Create(subscribe);

		public static IObservable<T> Return<T>(T value) => Rx.Return(value);

		public static IObservable<T> Empty<T>() => Rx.Empty<T>();

		public static IObservable<T> Throw<T>(Exception error) => Rx.Throw<T>(error);

		public static IObservable<T> Defer<T>(Func<IObservable<T>> observableFactory) => Rx.Defer(observableFactory);

		/// <summary>
		/// Runs function on a thread-pool thread at once; its result, or its error, then completion.
		/// </summary>
		public static IObservable<T> Start<T>(Func<T> function) => Rx.Start(function, System.Reactive.Concurrency.TaskPoolScheduler.Default);

		public static IObservable<TResult> Select<T, TResult>(this IObservable<T> source, Func<T, TResult> selector)
			=> Rx.Select(source, selector);

		public static IObservable<T> Where<T>(this IObservable<T> source, Func<T, bool> predicate)
			=> Rx.Where(source, predicate);

		public static IObservable<TResult> SelectMany<T, TResult>(this IObservable<T> source, Func<T, IObservable<TResult>> selector)
			=> Rx.SelectMany(source, selector);

		public static IObservable<TResult> SelectMany<T, TResult>(this IObservable<T> source, Func<T, IEnumerable<TResult>> selector)
			=> Rx.SelectMany(source, selector);

		public static IObservable<T> Do<T>(this IObservable<T> source, Action<T> onNext) => Rx.Do(source, onNext);

		public static IObservable<T> Take<T>(this IObservable<T> source, int count) => Rx.Take(source, count);

		public static IObservable<T> Skip<T>(this IObservable<T> source, int count) => Rx.Skip(source, count);

		public static IObservable<T> DistinctUntilChanged<T>(this IObservable<T> source) => Rx.DistinctUntilChanged(source);

		/// <summary>
		/// The first value that matches, as a stream (an error if the source completes without one).
		/// </summary>
		public static IObservable<T> First<T>(this IObservable<T> source, Func<T, bool> predicate)
			=> Rx.FirstAsync(source, predicate);

		public static IObservable<T> DefaultIfEmpty<T>(this IObservable<T> source, T defaultValue)
			=> Rx.DefaultIfEmpty(source, defaultValue);

		/// <summary>
		/// The accumulated value, sent once the source completes.
		/// </summary>
		public static IObservable<TAccumulate> Aggregate<T, TAccumulate>(this IObservable<T> source, TAccumulate seed, Func<TAccumulate, T, TAccumulate> accumulator)
			=> Rx.Aggregate(source, seed, accumulator);

		public static IObservable<TAccumulate> Scan<T, TAccumulate>(this IObservable<T> source, TAccumulate seed, Func<TAccumulate, T, TAccumulate> accumulator)
			=> Rx.Scan(source, seed, accumulator);

		public static IObservable<T> Catch<T, TException>(this IObservable<T> source, Func<TException, IObservable<T>> handler)
			where TException : Exception
			=> Rx.Catch(source, handler);

		/// <summary>
		/// Follows the latest inner stream.
		/// </summary>
		public static IObservable<T> Switch<T>(this IObservable<IObservable<T>> sources) => Rx.Switch(sources);

		public static IObservable<T> Merge<T>(this IObservable<T> first, IObservable<T> second) => Rx.Merge(first, second);

		public static IObservable<TResult> CombineLatest<T1, T2, TResult>(this IObservable<T1> first, IObservable<T2> second, Func<T1, T2, TResult> selector)
			=> Rx.CombineLatest(first, second, selector);

		public static IObservable<TResult> CombineLatest<T1, T2, T3, T4, T5, TResult>(this IObservable<T1> first, IObservable<T2> second, IObservable<T3> third, IObservable<T4> fourth, IObservable<T5> fifth, Func<T1, T2, T3, T4, T5, TResult> selector)
			=> Rx.CombineLatest(first, second, third, fourth, fifth, selector);

		public static IObservable<TResult> Zip<T1, T2, TResult>(this IObservable<T1> first, IObservable<T2> second, Func<T1, T2, TResult> selector)
			=> Rx.Zip(first, second, selector);

		/// <summary>
		/// Lists of the nth values of all sources.
		/// </summary>
		public static IObservable<IList<T>> Zip<T>(IEnumerable<IObservable<T>> sources) => Rx.Zip(sources);
	}
}

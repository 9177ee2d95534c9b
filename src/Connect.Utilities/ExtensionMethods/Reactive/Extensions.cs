using System;
using System.Collections.Generic;
using System.Linq;
using UniRx;

namespace Connect.Utilities.ExtensionMethods.Reactive
{
	public static class Extensions
	{
		public static IObservable<bool> WhereTrue(this IObservable<bool> source)
		{
			return source.Where(x => x);
		}

		public static IObservable<bool> WhereFalse(this IObservable<bool> source)
		{
			return source.Where(x => !x);
		}

		/// <summary>The first true value, then completion.</summary>
		public static IObservable<bool> FirstTrue(this IObservable<bool> source)
		{
			return source.WhereTrue().Take(1);
		}

		/// <summary>True while the latest value of either source is true; emits only changes.</summary>
		public static IObservable<bool> Or(this IObservable<bool> source, IObservable<bool> other)
		{
			return source.CombineLatest(other, (a, b) => a || b).DistinctUntilChanged();
		}

		/// <summary>Each null value of source is replaced by what alternative() yields.</summary>
		public static IObservable<T> Or<T>(this IObservable<T> source, Func<IObservable<T>> alternative) where T : class
		{
			return source.SelectMany(x => x == null ? alternative() : Observable.Return(x));
		}

		/// <summary>An observable of this one value.</summary>
		public static IObservable<T> YieldObservable<T>(this T value)
		{
			return Observable.Return(value);
		}

		/// <summary>
		/// A ReplaySubject fed with the values and error of source. Its completion is not passed on,
		/// so the subject stays open for values added with OnNext.
		/// </summary>
		public static ReplaySubject<T> ToReplaySubject<T>(this IObservable<T> source)
		{
			var subject = new ReplaySubject<T>();
			source.Subscribe(subject.OnNext, subject.OnError);
			return subject;
		}

		/// <summary>Adds the disposable to container (e.g. a ViewModel) so it is disposed with it.</summary>
		public static T DisposeWith<T>(this T disposable, ICollection<IDisposable> container) where T : IDisposable
		{
			container.Add(disposable);
			return disposable;
		}

		/// <summary>Pairs each value with each value of the observable selector makes for it.</summary>
		public static IObservable<Tuple<T, TR>> SelectTuple<T, TR>(this IObservable<T> source, Func<T, IObservable<TR>> selector)
		{
			return source.SelectMany(x => selector(x).Select(r => Tuple.Create(x, r)));
		}

		public static IObservable<T> WhereNotNull<T>(this IObservable<T> source) where T : class
		{
			return source.Where(x => x != null);
		}

		public static IEnumerable<T> WhereNotNull<T>(this IEnumerable<T> source) where T : class
		{
			return source.Where(x => x != null);
		}

		/// <summary>The largest value so far, emitted on every value of source.</summary>
		public static IObservable<T> Max<T>(this IObservable<T> source)
		{
			return Observable.Create<T>(observer =>
			{
				var hasMax = false;
				var max = default(T);
				return source.Select(x =>
				{
					if (!hasMax || Comparer<T>.Default.Compare(x, max) > 0)
						max = x;
					hasMax = true;
					return max;
				}).Subscribe(observer);
			});
		}

		/// <summary>Runs action on every value, ignoring the value.</summary>
		public static IDisposable Subscribe<T>(this IObservable<T> source, Action action)
		{
			return source.Subscribe(_ => action());
		}

		/// <summary>Like ContinueWith(Func&lt;T, IObservable&gt;), without the value.</summary>
		public static IObservable<TR> ContinueWith<T, TR>(this IObservable<T> source, Func<IObservable<TR>> selector)
		{
			return source.ContinueWith(_ => selector());
		}
	}
}

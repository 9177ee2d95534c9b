using System;
using System.Collections.Generic;
using System.Linq;
using UniRx;

namespace Connect.Utilities
{
	public static class ObservableUtils
	{
		/// <summary>
		/// True while the latest value of every source is true; emits once all have a value and on
		/// every change after that.
		/// </summary>
		public static IObservable<bool> AllTrue(params IObservable<bool>[] sources)
		{
			return sources.Aggregate((all, next) => all.CombineLatest(next, (a, b) => a && b));
		}

		public static IObservable<bool> IsFalse(this IObservable<bool> source)
		{
			return source.Select(x => !x);
		}

		public static IObservable<bool> IsNotNullOrEmpty(this IObservable<string> source)
		{
			return source.Select(x => !string.IsNullOrEmpty(x));
		}

		public static IObservable<Unit> SelectUnit<T>(this IObservable<T> source)
		{
			return source.Select(_ => Unit.Default);
		}

		/// <summary>
		/// For each value of source, cases is run to pick the first Case equal to the value, and the
		/// result follows what that Case returns (a single value, or an observable until the next
		/// source value). A value no Case matches gives nothing until the next source value.
		/// </summary>
		public static IObservable<TOut> Switch<TIn, TOut>(this IObservable<TIn> source, Action<SwitchCases<TIn, TOut>> cases)
		{
			return source.Select(value =>
			{
				var switchCases = new SwitchCases<TIn, TOut>(value);
				cases(switchCases);
				return switchCases.Result ?? Observable.Empty<TOut>();
			}).Switch();
		}
	}

	public class SwitchCases<TIn, TOut>
	{
		private readonly TIn Value;
		internal IObservable<TOut> Result;

		internal SwitchCases(TIn value)
		{
			Value = value;
		}

		public Branch Case(TIn value)
		{
			var matches = Result == null && EqualityComparer<TIn>.Default.Equals(value, Value);
			return new Branch(this, matches);
		}

		public class Branch
		{
			private readonly SwitchCases<TIn, TOut> Cases;
			private readonly bool Matches;

			internal Branch(SwitchCases<TIn, TOut> cases, bool matches)
			{
				Cases = cases;
				Matches = matches;
			}

			public void Return(TOut value)
			{
				Return(Observable.Return(value));
			}

			public void Return(IObservable<TOut> values)
			{
				if (Matches)
					Cases.Result = values;
			}
		}
	}
}

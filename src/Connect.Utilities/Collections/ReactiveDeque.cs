using System;
using System.Collections;
using System.Collections.Generic;
using UniRx;

namespace Connect.Utilities.Collections
{
	/// <summary>An item added to a deque.</summary>
	public struct DequeAddEvent<T>
	{
		public T Value { get; }

		public DequeAddEvent(T value)
		{
			Value = value;
		}
	}

	/// <summary>A sequence, front to back, that reports the items added to it.</summary>
	public interface IReadOnlyReactiveDeque<T> : IReadOnlyCollection<T>
	{
		/// <summary>An event for every item already held, front to back, then one per item added.</summary>
		IObservable<DequeAddEvent<T>> ObserveAddAndReplay();
	}

	/// <summary>A list that grows at both ends and reports each added item.</summary>
	public class ReactiveDeque<T> : IReadOnlyReactiveDeque<T>
	{
		private readonly List<T> Items = new List<T>();
		private readonly Subject<DequeAddEvent<T>> Added = new Subject<DequeAddEvent<T>>();

		public int Count => Items.Count;

		public void AddFirst(T item)
		{
			Items.Insert(0, item);
			Added.OnNext(new DequeAddEvent<T>(item));
		}

		public void AddLast(T item)
		{
			Items.Add(item);
			Added.OnNext(new DequeAddEvent<T>(item));
		}

		public IObservable<DequeAddEvent<T>> ObserveAddAndReplay()
		{
			return Observable.Create<DequeAddEvent<T>>(observer =>
			{
				foreach (var item in Items.ToArray())
					observer.OnNext(new DequeAddEvent<T>(item));
				return Added.Subscribe(observer);
			});
		}

		public IEnumerator<T> GetEnumerator() => Items.GetEnumerator();

		IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
	}
}

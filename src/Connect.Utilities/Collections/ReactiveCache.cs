using System;
using System.Collections.Generic;
using UniRx;

namespace Connect.Utilities.Collections
{
	/// <summary>
	/// Keeps the values a lookup yields per key, so later lookups of the key share them instead of
	/// asking again. An entry not looked up for expiry is dropped; TimeSpan.Zero keeps entries for
	/// good. A lookup that fails is dropped at once, so the next one asks again.
	/// </summary>
	public class ReactiveCache<TKey, TValue>
	{
		private readonly TimeSpan Expiry;
		private readonly Dictionary<TKey, Entry> Entries = new Dictionary<TKey, Entry>();

		private class Entry
		{
			public IObservable<TValue> Values;
			public DateTime LastLookup;
		}

		public ReactiveCache(TimeSpan expiry)
		{
			Expiry = expiry;
		}

		/// <summary>
		/// The cached values of key, or those of lookup(), which is subscribed once, on the first
		/// subscription, and replayed to every subscriber.
		/// </summary>
		public IObservable<TValue> Lookup(TKey key, Func<IObservable<TValue>> lookup)
		{
			var now = DateTime.UtcNow;
			if (Entries.TryGetValue(key, out var entry) && (Expiry == TimeSpan.Zero || now - entry.LastLookup < Expiry))
			{
				entry.LastLookup = now;
				return entry.Values;
			}

			var newEntry = new Entry { LastLookup = now };
			var values = new ReplaySubject<TValue>();
			var started = false;
			newEntry.Values = Observable.Create<TValue>(observer =>
			{
				var subscription = values.Subscribe(observer);
				if (!started)
				{
					started = true;
					lookup().Subscribe(values.OnNext, error =>
					{
						if (Entries.TryGetValue(key, out var current) && current == newEntry)
							Entries.Remove(key);
						values.OnError(error);
					}, values.OnCompleted);
				}
				return subscription;
			});
			Entries[key] = newEntry;
			return newEntry.Values;
		}
	}
}

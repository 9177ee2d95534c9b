using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Connect.Utilities.ExtensionMethods
{
	public static class GeneralExtensions
	{
		public static void ForEach<T>(this IEnumerable<T> source, Action<T> action)
		{
			foreach (var item in source)
				action(item);
		}

		public static void ForEach<TKey, TValue>(this IEnumerable<KeyValuePair<TKey, TValue>> source, Action<TKey, TValue> action)
		{
			foreach (var pair in source)
				action(pair.Key, pair.Value);
		}

		/// <summary>Index of the first item the predicate accepts, or -1.</summary>
		public static int FindIndex<T>(this IEnumerable<T> source, Func<T, bool> predicate)
		{
			var index = 0;
			foreach (var item in source)
			{
				if (predicate(item))
					return index;
				index++;
			}
			return -1;
		}

		/// <summary>Index of the first item equal to value, or -1.</summary>
		public static int FindIndex<T>(this IEnumerable<T> source, T value)
		{
			return source.FindIndex(item => EqualityComparer<T>.Default.Equals(item, value));
		}

		/// <summary>
		/// Parses text written by ToString in the current culture back into T (enums by name).
		/// </summary>
		public static T ConvertTo<T>(this string text)
		{
			return (T)TypeDescriptor.GetConverter(typeof(T)).ConvertFromString(text);
		}
	}
}

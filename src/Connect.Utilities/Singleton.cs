using System;

namespace Connect.Utilities
{
	/// <summary>
	/// One instance of T per process, made on first access through T's parameterless constructor
	/// (non-public ones too). T may derive from Singleton&lt;T&gt; or be any other class.
	/// </summary>
	public abstract class Singleton<T> where T : class
	{
		private static readonly Lazy<T> instance =
			new Lazy<T>(() => (T)Activator.CreateInstance(typeof(T), nonPublic: true));

		public static T Instance => instance.Value;

		protected Singleton()
		{
		}
	}
}

// Stand-in for UniRx's disposables (UniRx is not available here; System.Reactive does the reactive work).
using System;

namespace UniRx
{
	public interface ICancelable : IDisposable
	{
		bool IsDisposed { get; }
	}

	public static class Disposable
	{
		public static readonly IDisposable Empty = new AnonymousDisposable(null);

		/// <summary>
		/// Runs dispose once, on the first Dispose call.
		/// </summary>
		public static IDisposable Create(Action dispose) => new AnonymousDisposable(dispose);

		private sealed class AnonymousDisposable : IDisposable
		{
			private Action dispose;

			public AnonymousDisposable(Action dispose)
			{
				this.dispose = dispose;
			}

			public void Dispose()
			{
				var action = System.Threading.Interlocked.Exchange(ref dispose, null);
				action?.Invoke();
			}
		}
	}

	/// <summary>
	/// Only records that it was disposed.
	/// </summary>
	public sealed class BooleanDisposable : ICancelable
	{
		public bool IsDisposed { get; private set; }

		public void Dispose()
		{
			IsDisposed = true;
		}
	}
}

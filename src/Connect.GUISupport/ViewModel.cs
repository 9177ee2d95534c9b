using System;
using System.Collections;
using System.Collections.Generic;

namespace Connect.GUISupport
{
	/// <summary>
	/// Base of all view models. Subscriptions added with DisposeWith(viewModel) end when the view
	/// model is disposed, which the ViewStack does when it replaces it.
	/// </summary>
	public abstract class ViewModel : ICollection<IDisposable>, IDisposable
	{
		private readonly List<IDisposable> _disposables = new List<IDisposable>();
		private bool _isDisposed;

		public virtual void Dispose()
		{
			if (_isDisposed) return;
			_isDisposed = true;
			foreach (var disposable in _disposables)
				disposable.Dispose();
			_disposables.Clear();
		}

		void ICollection<IDisposable>.Add(IDisposable item)
		{
			// Anything added after the view model was disposed is disposed at once.
			if (_isDisposed) item.Dispose();
			else _disposables.Add(item);
		}

		void ICollection<IDisposable>.Clear() => _disposables.Clear();
		bool ICollection<IDisposable>.Contains(IDisposable item) => _disposables.Contains(item);
		void ICollection<IDisposable>.CopyTo(IDisposable[] array, int arrayIndex) => _disposables.CopyTo(array, arrayIndex);
		bool ICollection<IDisposable>.Remove(IDisposable item) => _disposables.Remove(item);
		int ICollection<IDisposable>.Count => _disposables.Count;
		bool ICollection<IDisposable>.IsReadOnly => false;
		IEnumerator<IDisposable> IEnumerable<IDisposable>.GetEnumerator() => _disposables.GetEnumerator();
		IEnumerator IEnumerable.GetEnumerator() => _disposables.GetEnumerator();
	}
}

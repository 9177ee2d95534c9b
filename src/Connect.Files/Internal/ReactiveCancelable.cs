/*
 * One-shot cancel signal that callers can both poll and observe.
 */
using System;
using UniRx;

namespace Connect.Files.Internal
{

internal class ReactiveCancelable : IDisposable, IObservable<Unit>, ICancelable
{
    private bool disposed = false;
    private readonly ReplaySubject<Unit> subject = new ReplaySubject<Unit>(1);

    public void Dispose()
	{
		if (disposed) return;

		disposed = true;
		// Only the first Dispose emits. ReplaySubject of one means subscribers arriving later
		// still receive the cancel.
		subject.OnNext(Unit.Default);
	}

	public IDisposable Subscribe(IObserver<Unit> observer)
		=> subject.Subscribe(observer);

	public bool IsDisposed => disposed;
}

}

using System;
using UniRx;

namespace Connect.Utilities.Types
{
	/// <summary>
	/// A one-shot signal: the first Execute emits one value and completes; later Executes do
	/// nothing. Subscribers after that get the value and completion at once.
	/// </summary>
	public class Trigger : IObservable<Unit>
	{
		private readonly ReplaySubject<Unit> Signal = new ReplaySubject<Unit>();
		private bool Executed;

		public Trigger(bool executed)
		{
			if (executed)
				Execute();
		}

		public void Execute()
		{
			if (Executed) return;
			Executed = true;
			Signal.OnNext(Unit.Default);
			Signal.OnCompleted();
		}

		public IDisposable Subscribe(IObserver<Unit> observer) => Signal.Subscribe(observer);
	}
}

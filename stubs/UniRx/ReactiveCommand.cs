// Stand-in for UniRx's ReactiveCommand (UniRx is not available here; System.Reactive does the reactive
// work).
using System;

namespace UniRx
{
	/// <summary>
	/// A stream of executions: Execute passes its parameter to the subscribers, but only while
	/// CanExecute is true.
	/// </summary>
	public class ReactiveCommand<T> : IObservable<T>, IDisposable
	{
		private readonly Subject<T> executions = new Subject<T>();
		private readonly ReactiveProperty<bool> canExecute;
		private readonly IDisposable canExecuteSubscription;

		public ReactiveCommand() : this(null)
		{
		}

		/// <summary>
		/// CanExecute starts at initialValue and then follows canExecuteSource.
		/// </summary>
		public ReactiveCommand(IObservable<bool> canExecuteSource, bool initialValue = true)
		{
			canExecute = new ReactiveProperty<bool>(initialValue);
			if (canExecuteSource != null) canExecuteSubscription = canExecuteSource.Subscribe(canExecute);
		}

		public IReadOnlyReactiveProperty<bool> CanExecute => canExecute;

		/// <summary>
		/// Returns whether the command was executed.
		/// </summary>
		public bool Execute(T parameter)
		{
			if (!canExecute.Value) return false;
			executions.OnNext(parameter);
			return true;
		}

		public IDisposable Subscribe(IObserver<T> observer) => executions.Subscribe(observer);

		public void Dispose()
		{
			canExecuteSubscription?.Dispose();
			canExecute.Dispose();
			executions.OnCompleted();
		}
	}

	public class ReactiveCommand : ReactiveCommand<Unit>
	{
		public ReactiveCommand()
		{
		}

		public ReactiveCommand(IObservable<bool> canExecuteSource, bool initialValue = true) : base(canExecuteSource, initialValue)
		{
		}

		public bool Execute() => Execute(Unit.Default);
	}
}

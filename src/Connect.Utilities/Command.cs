using System;
using UniRx;

namespace Connect.Utilities
{
	/// <summary>
	/// ReactiveCommands that run an action on every execution.
	/// </summary>
	public static class Command
	{
		public static ReactiveCommand Create(Action action)
		{
			var command = new ReactiveCommand();
			command.Subscribe(_ => action());
			return command;
		}

		/// <summary>A command that can execute only if canExecute is true.</summary>
		public static ReactiveCommand Create(bool canExecute, Action action)
		{
			var command = new ReactiveCommand(null, canExecute);
			command.Subscribe(_ => action());
			return command;
		}

		public static ReactiveCommand<T> Create<T>(Action<T> action)
		{
			var command = new ReactiveCommand<T>();
			command.Subscribe(action);
			return command;
		}

		/// <summary>
		/// A command that can execute while canExecute last emitted true; each execution subscribes
		/// to a new observable from action.
		/// </summary>
		public static ReactiveCommand Create<T>(IObservable<bool> canExecute, Func<IObservable<T>> action)
		{
			var command = new ReactiveCommand(canExecute);
			command.Subscribe(_ => action().Subscribe());
			return command;
		}

		/// <summary>A command that runs its action once and then can no longer execute.</summary>
		public static ReactiveCommand CreateSingleUse(Action action)
		{
			var canExecute = new ReactiveProperty<bool>(true);
			var command = new ReactiveCommand(canExecute);
			command.Subscribe(_ =>
			{
				canExecute.Value = false;
				action();
			});
			return command;
		}

		/// <summary>A command that can never execute.</summary>
		public static ReactiveCommand CreateDisabled()
		{
			return new ReactiveCommand(null, false);
		}
	}
}

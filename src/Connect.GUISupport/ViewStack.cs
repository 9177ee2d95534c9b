using System;
using System.Collections.Generic;
using UniRx;

namespace Connect.GUISupport
{
	/// <summary>
	/// The view models shown in one place of the scene (e.g. "ScreenSpace"). The view renders
	/// CurrentViewModel, the top of the stack.
	/// </summary>
	public class ViewStack
	{
		private readonly List<ViewModel> _stack = new List<ViewModel>();
		private readonly ReactiveProperty<ViewModel> _currentViewModel = new ReactiveProperty<ViewModel>();

		public string Name { get; }

		public IReadOnlyReactiveProperty<ViewModel> CurrentViewModel => _currentViewModel;

		public ViewStack(string name)
		{
			Name = name;
		}

		/// <summary>
		/// A StackedViewModel is pushed on top; any other view model replaces the whole stack, and
		/// the replaced view models are disposed. Null changes nothing.
		/// </summary>
		public void Load(ViewModel viewModel)
		{
			if (viewModel == null) return;

			var replaced = new List<ViewModel>();
			if (!(viewModel is StackedViewModel))
			{
				replaced.AddRange(_stack);
				_stack.Clear();
			}
			_stack.Add(viewModel);
			_currentViewModel.Value = viewModel;
			DisposeAll(replaced);
		}

		/// <summary>
		/// Empties the stack (nothing is shown) and disposes what it held.
		/// </summary>
		public void Clear()
		{
			var replaced = new List<ViewModel>(_stack);
			_stack.Clear();
			_currentViewModel.Value = null;
			DisposeAll(replaced);
		}

		/// <summary>
		/// A command that builds a new view model and loads it on every execution.
		/// </summary>
		public ReactiveCommand CreateLoadCommand(Func<ViewModel> builder, IObservable<bool> canExecute = null)
		{
			var command = new ReactiveCommand(canExecute);
			command.Subscribe(_ => Load(builder()));
			return command;
		}

		private static void DisposeAll(List<ViewModel> viewModels)
		{
			// Top first, the reverse of the order they were loaded in.
			for (var i = viewModels.Count - 1; i >= 0; i--)
				viewModels[i].Dispose();
		}
	}
}

using UniRx;

namespace Connect.GUISupport.FormElements
{
	/// <summary>
	/// Base of the form elements view models expose; the view shows and enables them by these values.
	/// </summary>
	public abstract class FormElement
	{
		public ReactiveProperty<bool> IsVisible { get; } = new ReactiveProperty<bool>(true);
		public ReactiveProperty<bool> IsEnabled { get; } = new ReactiveProperty<bool>(true);

		public void Show() => IsVisible.Value = true;
		public void Hide() => IsVisible.Value = false;
	}
}

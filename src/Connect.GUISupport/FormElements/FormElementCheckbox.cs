using UniRx;

namespace Connect.GUISupport.FormElements
{
	/// <summary>
	/// A checkbox editing the given property itself, so toggling it changes the bound value.
	/// </summary>
	public class FormElementCheckbox : FormElement
	{
		public ReactiveProperty<bool> IsChecked { get; }

		public FormElementCheckbox(ReactiveProperty<bool> isChecked)
		{
			IsChecked = isChecked;
		}
	}
}

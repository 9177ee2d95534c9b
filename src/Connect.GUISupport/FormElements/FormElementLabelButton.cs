using UniRx;

namespace Connect.GUISupport.FormElements
{
	/// <summary>
	/// A button showing a text label.
	/// </summary>
	public class FormElementLabelButton : FormElementButton
	{
		public ReactiveProperty<string> Text { get; }

		public FormElementLabelButton(string text)
		{
			Text = new ReactiveProperty<string>(text);
		}
	}
}

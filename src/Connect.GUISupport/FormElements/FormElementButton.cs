using UniRx;

namespace Connect.GUISupport.FormElements
{
	public class FormElementButton : FormElement
	{
		/// <summary>Executed on click; it can execute only while the button is enabled.</summary>
		public ReactiveCommand ClickCommand { get; }
		public ReactiveProperty<string> Content { get; } = new ReactiveProperty<string>();

		public FormElementButton()
		{
			ClickCommand = new ReactiveCommand(IsEnabled);
		}
	}
}

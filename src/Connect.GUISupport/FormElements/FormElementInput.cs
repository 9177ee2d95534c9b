using UniRx;

namespace Connect.GUISupport.FormElements
{
	/// <summary>
	/// A text field; Text is two-way: the view writes what is typed, code may set it.
	/// </summary>
	public class FormElementInput : FormElement
	{
		public ReactiveProperty<string> Text { get; }
		public string Placeholder { get; }

		public FormElementInput(string text, string placeholder = "")
			: this(new ReactiveProperty<string>(text), placeholder)
		{
		}

		/// <summary>Edits the given property itself, e.g. a setting.</summary>
		public FormElementInput(ReactiveProperty<string> text, string placeholder = "")
		{
			Text = text;
			Placeholder = placeholder;
		}
	}
}

using UniRx;

namespace Connect.GUISupport.FormElements
{
	/// <summary>
	/// A progress bar; Value is the normalized progress (0..1).
	/// </summary>
	public class FormElementProgressBar : FormElement
	{
		public IReadOnlyReactiveProperty<float> Value { get; }

		public FormElementProgressBar()
			: this(new ReactiveProperty<float>(0f))
		{
		}

		public FormElementProgressBar(IReadOnlyReactiveProperty<float> value)
		{
			Value = value;
		}
	}
}

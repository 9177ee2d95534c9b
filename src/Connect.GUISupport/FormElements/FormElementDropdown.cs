using System;
using Connect.Translation;
using UniRx;

namespace Connect.GUISupport.FormElements
{
	/// <summary>
	/// A choice among option texts. SelectedOption is the index of the chosen option, Content its text.
	/// </summary>
	public class FormElementDropdown : FormElement
	{
		public IReadOnlyReactiveProperty<string[]> Options { get; }
		public ReactiveProperty<int> SelectedOption { get; }

		/// <summary>The text of the selected option; null while the index is not an option.</summary>
		public IReadOnlyReactiveProperty<string> Content { get; }

		public FormElementDropdown(string[] options, int selectedOption)
			: this(new ReactiveProperty<string[]>(options), new ReactiveProperty<int>(selectedOption))
		{
		}

		/// <summary>Options may change (e.g. with the language); selectedOption is edited itself.</summary>
		public FormElementDropdown(IReadOnlyReactiveProperty<string[]> options, ReactiveProperty<int> selectedOption)
		{
			Options = options;
			SelectedOption = selectedOption;
			Content = options
				.CombineLatest(selectedOption, (o, i) => o != null && i >= 0 && i < o.Length ? o[i] : null)
				.ToReadOnlyReactiveProperty();
		}

		/// <summary>
		/// One option per enum value in declaration order, texts from the keys
		/// "FormElementDropdownEnum.&lt;value&gt;"; the selection and the property follow each other.
		/// </summary>
		public static FormElementDropdown FromEnum<TEnum>(ReactiveProperty<TEnum> property) where TEnum : struct, Enum
		{
			var values = Enum.GetValues<TEnum>();
			var texts = Array.ConvertAll(values, v => Translator.tr($"FormElementDropdownEnum.{v}"));
			var dropdown = new FormElementDropdown(texts, Array.IndexOf(values, property.Value));
			property.Subscribe(v => dropdown.SelectedOption.Value = Array.IndexOf(values, v));
			dropdown.SelectedOption.Where(i => i >= 0 && i < values.Length).Subscribe(i => property.Value = values[i]);
			return dropdown;
		}
	}
}

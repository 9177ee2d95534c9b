namespace Connect.Translation
{
	/// <summary>
	/// The texts of the selected language. Call Translator.OnLanguageChanged after switching.
	/// </summary>
	public interface ITranslationProvider
	{
		string[] SupportedLanguages { get; }

		/// <summary>The text for the key in the current language, null when there is none.</summary>
		string Translate(string key);
	}
}

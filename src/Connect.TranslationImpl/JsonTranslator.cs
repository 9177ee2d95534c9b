using System;
using System.Collections.Generic;
using Connect.DependencyInjection;
using Connect.Settings;
using Connect.Translation;
using Connect.UnityBridge;
using Newtonsoft.Json;
using UniRx;

namespace Connect.TranslationImpl
{
	/// <summary>
	/// Texts from Resources/Translations/&lt;Language&gt;.json (one flat object: key -> text) for the
	/// language AppSettings.SelectedLanguage holds.
	/// </summary>
	public class JsonTranslator : ITranslationProvider
	{
		private static readonly string[] Languages = { "English", "Deutsch" };

		private Dictionary<string, string> _texts = new Dictionary<string, string>();

		public string[] SupportedLanguages => Languages;

		public static void Initialize()
		{
			if (Translator.Provider is JsonTranslator) return;

			var translator = new JsonTranslator();
			Translator.Provider = translator;
			// Emits the current language at once, then every change.
			Injector.Resolve<AppSettings>().SelectedLanguage.Subscribe(translator.Load);
		}

		private void Load(string language)
		{
			// A language without a file (e.g. from an edited config.yaml) gets the first one.
			if (Array.IndexOf(Languages, language) < 0) language = Languages[0];
			_texts = JsonConvert.DeserializeObject<Dictionary<string, string>>(Assets.ReadAssetText($"Translations/{language}"));
			Translator.OnLanguageChanged();
		}

		public string Translate(string key)
		{
			string text;
			return _texts.TryGetValue(key, out text) ? text : null;
		}
	}
}

using UniRx;

namespace Connect.Translation
{
	public static class Translator
	{
		private static ITranslationProvider _provider;

		// Counts language switches; rtr/tr2 values are looked up again on every change.
		private static readonly ReactiveProperty<int> LanguageVersion = new ReactiveProperty<int>(0);

		public static ITranslationProvider Provider
		{
			get { return _provider; }
			set
			{
				_provider = value;
				OnLanguageChanged();
			}
		}

		/// <summary>
		/// The text for the key, or the key itself when there is no text; args fill {0}, {1}, ...
		/// </summary>
		public static string tr(string key, params object[] args)
		{
			var text = _provider?.Translate(key) ?? key;
			return args.Length == 0 ? text : string.Format(text, args);
		}

		/// <summary>
		/// The text for an opaque key (R.R51 is looked up as "R.R51"), following the selected language.
		/// </summary>
		public static IReadOnlyReactiveProperty<string> tr2(R key) => rtr("R." + key);

		/// <summary>
		/// The text for the key now, and again each time the selected language changes.
		/// </summary>
		public static IReadOnlyReactiveProperty<string> rtr(string key)
		{
			return LanguageVersion.Select(_ => tr(key)).ToReadOnlyReactiveProperty();
		}

		public static void OnLanguageChanged()
		{
			LanguageVersion.Value++;
		}
	}
}

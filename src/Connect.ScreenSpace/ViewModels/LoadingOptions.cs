/*
 * Builds the model behind a startup options screen as a list of option modules, each pairing a
 * form element bound to an application setting with observable description, recommendation and
 * warning-icon state. The nested Builder is filled by Zenject field injection and then asked to
 * Build, which calls one setting method per option. Each setting method wires subscriptions that
 * rewrite the recommendation and icon-visibility properties Build also hands to the module, so the
 * row follows the setting as it changes. Build picks the module list by platform and build type
 * and passes it to the LoadingOptions constructor. Changing the language rebuilds the whole model
 * and loads it onto the view stack, since most texts are translated once at build time.
 */
using Connect.GUISupport;
using Connect.GUISupport.FormElements;
using Connect.Logging;
using Connect.Persistence.Entities;
using Connect.Settings;
using Connect.Translation;
using Connect.UnityBridge;
using Connect.Utilities;
using Connect.Utilities.ExtensionMethods;
using System.Collections.Generic;
using System.Linq;
using UniRx;
using Zenject;

namespace Connect.ScreenSpace.ViewModels
{
	/// <summary>
	/// Holds the header texts and the ordered, loosely typed list of option modules produced by
	/// Builder.
	/// </summary>
	public class LoadingOptions : StackedViewModel
	{
		/// <summary>
		/// Groups what one checkbox row needs: a description, the checkbox, a recommendation text
		/// and an icon whose ID and visibility are observables, so a row can change its hint and
		/// warning icon while the screen is open.
		/// </summary>
		public class OptionsScreenCheckboxModule
		{
			private string iconImageID;
			private object isIconVisible;
			private object recommendationLocalizedText;

			public IObservable<string> DescriptionLocalizedText { get; }
			public FormElementCheckbox Checkbox { get; }
			public IObservable<string> RecommendationLocalizedText { get; }
			public IObservable<string> IconImageID { get; }
			public IObservable<bool> IsIconVisible { get; }

			public OptionsScreenCheckboxModule(IObservable<string> descriptionLocalizedText, FormElementCheckbox checkbox, IObservable<string> recommendationLocalizedText, IObservable<string> iconImageID, IObservable<bool> isIconVisible)
			{
				DescriptionLocalizedText = descriptionLocalizedText;
				Checkbox = checkbox;
				RecommendationLocalizedText = recommendationLocalizedText;
				IconImageID = iconImageID;
				IsIconVisible = isIconVisible;
			}

			public OptionsScreenCheckboxModule(ReactiveProperty<string> descriptionLocalizedText, FormElementCheckbox checkbox, string iconImageID, object isIconVisible, object recommendationLocalizedText)
			{
				DescriptionLocalizedText = descriptionLocalizedText;
				Checkbox = checkbox;
				this.iconImageID = iconImageID;
				this.isIconVisible = isIconVisible;
				this.recommendationLocalizedText = recommendationLocalizedText;
			}
		}

		/// <summary>
		/// Dropdown counterpart of the checkbox module; Build uses it for language, texture
		/// quality, log level and both load level options.
		/// </summary>
		public class OptionsScreenDropdownModule
		{
			public IObservable<string> DescriptionLocalizedText { get; }
			public FormElementDropdown Dropdown { get; }
			public IObservable<string> RecommendationLocalizedText { get; }
			public IObservable<string> IconImageID { get; }
			public IObservable<bool> IsIconVisible { get; }

			public OptionsScreenDropdownModule(IObservable<string> descriptionLocalizedText, FormElementDropdown dropdown, IObservable<string> recommendationLocalizedText, IObservable<string> iconImageID, IObservable<bool> isIconVisible)
			{
				DescriptionLocalizedText = descriptionLocalizedText;
				Dropdown = dropdown;
				RecommendationLocalizedText = recommendationLocalizedText;
				IconImageID = iconImageID;
				IsIconVisible = isIconVisible;
			}
		}

		/// <summary>
		/// Text-input counterpart of the checkbox module, built by Build for the newsletter mail
		/// address.
		/// </summary>
		public class OptionsScreenInputModule
		{
			private string iconImageID;
			private object isIconVisible;
			private object recommendationLocalizedText;

			public IObservable<string> DescriptionLocalizedText { get; }
			public FormElementInput Input { get; }
			public IObservable<string> RecommendationLocalizedText { get; }
			public IObservable<string> IconImageID { get; }
			public IObservable<bool> IsIconVisible { get; }

			public OptionsScreenInputModule(IObservable<string> descriptionLocalizedText, FormElementInput input, IObservable<string> recommendationLocalizedText, IObservable<string> iconImageID, IObservable<bool> isIconVisible)
			{
				DescriptionLocalizedText = descriptionLocalizedText;
				Input = input;
				RecommendationLocalizedText = recommendationLocalizedText;
				IconImageID = iconImageID;
				IsIconVisible = isIconVisible;
			}

			public OptionsScreenInputModule(ReactiveProperty<string> descriptionLocalizedText, FormElementInput input, string iconImageID, object isIconVisible, object recommendationLocalizedText)
			{
				DescriptionLocalizedText = descriptionLocalizedText;
				Input = input;
				this.iconImageID = iconImageID;
				this.isIconVisible = isIconVisible;
				this.recommendationLocalizedText = recommendationLocalizedText;
			}
		}

		public FormElementCheckbox PatchOnlyWithWiFi { get; }
		public FormElementCheckbox NewsletterRegistration { get; }
		public FormElementInput NewsletterMailAddress { get; }
		public FormElementCheckbox Reflections { get; }
		public FormElementCheckbox PlanarReflections { get; }
		public FormElementDropdown TextureQuality { get; }
		public FormElementDropdown LogLevel { get; }
		public FormElementDropdown Language { get; }
		public FormElementDropdown SaveBatteryMode { get; }
		public FormElementDropdown ConnectHomeDropdown { get; }
		public FormElementDropdown ConnectMediaDropdown { get; }
		public IObservable<string> HeaderLocalizedText { get; }
		public IObservable<string> RecommendationsHeaderLocalizedText { get; }

		public IReadOnlyReactiveProperty<string> LanguageText { get; } = Translator.tr2(R.R51);
		public IReadOnlyReactiveProperty<string> PatchOnlyWithWifiText { get; } = Translator.tr2(R.R52);
		public IReadOnlyReactiveProperty<string> ReflectionsText { get; } = Translator.tr2(R.R53);
		public IReadOnlyReactiveProperty<string> PlanarReflectionsText { get; } = Translator.tr2(R.R53);
		public IReadOnlyReactiveProperty<string> TextureQualityText { get; } = Translator.tr2(R.R54);
		public IReadOnlyReactiveProperty<string> SaveBatteryModeText { get; } = Translator.tr2(R.R54);
		public IReadOnlyReactiveProperty<string> LogLevelText { get; } = Translator.tr2(R.R55);
		public IReadOnlyReactiveProperty<string> OptionsHeaderText { get; } = Translator.tr2(R.R50);
		public IList<object> OptionModules { get; }

		/// <summary>
		/// Stores the given list as is, so its order is the row order Build chose for the options.
		/// </summary>
		public LoadingOptions(IObservable<string> headerLocalizedText, IObservable<string> recommendationsHeaderLocalizedText, IList<object> optionModules)
		{
			HeaderLocalizedText = headerLocalizedText;
			RecommendationsHeaderLocalizedText = recommendationsHeaderLocalizedText;
			OptionModules = optionModules;
		}
		/// <summary>
		/// Assembles a LoadingOptions from AppSettings; its two fields are set by Zenject, so Build
		/// must only be called on an injected instance.
		/// </summary>
		internal class Builder
		{
			[Inject]
			private AppSettings AppSettings;
			[Inject]
			private ScreenSpaceViewStack ScreenSpaceViewStack;

			/// <summary>
			/// Each option follows one pattern: a recommendation property and an icon-visibility
			/// property are created here, handed to the setting method that keeps them current, and
			/// then passed on as the module's observables, so both sides share the same instances.
			/// Descriptions are translated once with Translator.tr and wrapped in constant
			/// properties, which is why a language change needs a full rebuild.
			/// </summary>
			public LoadingOptions Build()
			{
				IObservable<string> headerLocalizedText = new ReactiveProperty<string>(Translator.tr("Startup.SettingsMenu.Header"));
				IObservable<string> recommendationsHeaderLocalizedText = new ReactiveProperty<string>(Translator.tr("Startup.SettingsMenu.RecommendationHeader"));

				// Written by the subscription inside PatchOnlyWithWiFiSetting; the module built
				// below reads these same instances.
				ReactiveProperty<string> wiFiRecommendation = new ReactiveProperty<string>();
				ReactiveProperty<bool> isPatchOnlyWithWiFiIconVisible = new ReactiveProperty<bool>();

				IObservable<string> patchOnlyWithWiFiDescriptionLocalizedText = new ReactiveProperty<string>(Translator.tr("Startup.SettingsMenu.PatchOnlyWithWiFiDescription"));
				FormElementCheckbox patchOnlyWithWiFiSetting = PatchOnlyWithWiFiSetting(wiFiRecommendation, isPatchOnlyWithWiFiIconVisible);
				IObservable<string> patchWithWiFiIconImageID = new ReactiveProperty<string>("Sprites.OptionsScreenIcons.Warning");
				// The icon visibility for this row is the property PatchOnlyWithWiFiSetting
				// writes, not a fixed value.
				IObservable<bool> patchWithWiFiIconImageVisible = isPatchOnlyWithWiFiIconVisible;
				OptionsScreenCheckboxModule patchOnlyWithWifiModule = new OptionsScreenCheckboxModule(patchOnlyWithWiFiDescriptionLocalizedText, patchOnlyWithWiFiSetting, wiFiRecommendation, patchWithWiFiIconImageID, patchWithWiFiIconImageVisible);

				ReactiveProperty<string> newsletterRegistrationRecommendation = new ReactiveProperty<string>();

				IObservable<string> newsletterRegistrationDescriptionLocalizedText = new ReactiveProperty<string>(Translator.tr("Startup.SettingsMenu.NewsletterRegistrationDescription"));
				FormElementCheckbox newsletterRegistrationSetting = NewsletterRegistrationSetting(newsletterRegistrationRecommendation);
				IObservable<string> newsletterRegistrationIconImageID = new ReactiveProperty<string>("Sprites.OptionsScreenIcons.Warning");
				// Options without a live warning get a fixed false visibility, so their icon never
				// shows.
				IObservable<bool> newsletterRegistrationIconImageVisible = new ReactiveProperty<bool>(false);
				OptionsScreenCheckboxModule newsletterRegistrationModule = new OptionsScreenCheckboxModule(newsletterRegistrationDescriptionLocalizedText, newsletterRegistrationSetting, newsletterRegistrationRecommendation, newsletterRegistrationIconImageID, newsletterRegistrationIconImageVisible);

				ReactiveProperty<string> newsletterMailAddressRecommendation = new ReactiveProperty<string>();

				IObservable<string> newsletterMailAddressDescriptionLocalizedText = new ReactiveProperty<string>(Translator.tr("Startup.SettingsMenu.NewsletterMailAddressDescription"));
				FormElementInput newsletterMailAddressSetting = NewsletterMailAddressSetting(newsletterMailAddressRecommendation);
				IObservable<string> newsletterMailAddressIconImageID = new ReactiveProperty<string>("Sprites.OptionsScreenIcons.Warning");
				IObservable<bool> newsletterMailAddressIconImageVisible = new ReactiveProperty<bool>(false);
				OptionsScreenInputModule newsletterMailAddressModule = new OptionsScreenInputModule(newsletterMailAddressDescriptionLocalizedText, newsletterMailAddressSetting, newsletterMailAddressRecommendation, newsletterMailAddressIconImageID, newsletterMailAddressIconImageVisible);

				ReactiveProperty<string> batterySaveModeRecommendation = new ReactiveProperty<string>();

				IObservable<string> batterySaveModeDescriptionLocalizedText = new ReactiveProperty<string>(Translator.tr("Startup.SettingsMenu.SaveBatteryModeDescription"));
				FormElementCheckbox saveBatteryModeSetting = SaveBatteryModeSetting(batterySaveModeRecommendation);
				IObservable<string> saveBatteryModeIconImageID = new ReactiveProperty<string>("Sprites.OptionsScreenIcons.Warning");
				IObservable<bool> saveBatteryModeIconImageVisible = new ReactiveProperty<bool>(false);
				OptionsScreenCheckboxModule saveBatteryModeModule = new OptionsScreenCheckboxModule(batterySaveModeDescriptionLocalizedText, saveBatteryModeSetting, batterySaveModeRecommendation, saveBatteryModeIconImageID, saveBatteryModeIconImageVisible);

				ReactiveProperty<string> reflectionsRecommendation = new ReactiveProperty<string>();
				ReactiveProperty<bool> isReflectionIconVisible = new ReactiveProperty<bool>();

				IObservable<string> reflectionsDescriptionLocalizedText = new ReactiveProperty<string>(Translator.tr("Startup.SettingsMenu.ReflectionsDescription"));
				FormElementCheckbox reflectionsSetting = ReflectionsSetting(reflectionsRecommendation, isReflectionIconVisible);
				IObservable<string> reflectionsIconImageID = new ReactiveProperty<string>("Sprites.OptionsScreenIcons.Warning");
				IObservable<bool> reflectionsIconImageVisible = isReflectionIconVisible;
				OptionsScreenCheckboxModule reflectionsModule = new OptionsScreenCheckboxModule(reflectionsDescriptionLocalizedText, reflectionsSetting, reflectionsRecommendation, reflectionsIconImageID, reflectionsIconImageVisible);

				ReactiveProperty<string> planarReflectionsRecommendation = new ReactiveProperty<string>();
				ReactiveProperty<bool> isPlanarReflectionIconVisible = new ReactiveProperty<bool>();

				IObservable<string> planarReflectionsDescriptionLocalizedText = new ReactiveProperty<string>(Translator.tr("Startup.SettingsMenu.PlanarReflectionsDescription"));
				FormElementCheckbox planarReflectionsSetting = PlanarReflectionsSetting(planarReflectionsRecommendation, isPlanarReflectionIconVisible);
				IObservable<string> planarReflectionsIconImageID = new ReactiveProperty<string>("Sprites.OptionsScreenIcons.Warning");
				IObservable<bool> planarReflectionsIconImageVisible = isPlanarReflectionIconVisible;
				OptionsScreenCheckboxModule planarReflectionsModule = new OptionsScreenCheckboxModule(planarReflectionsDescriptionLocalizedText, planarReflectionsSetting, planarReflectionsRecommendation, planarReflectionsIconImageID, planarReflectionsIconImageVisible);

				ReactiveProperty<string> textureQualityRecommendationText = new ReactiveProperty<string>();
				ReactiveProperty<bool> isTextureQualityIconVisible = new ReactiveProperty<bool>();

				IObservable<string> textureQualityDescriptionLocalizedText = new ReactiveProperty<string>(Translator.tr("Startup.SettingsMenu.TextureQualityDescription"));
				FormElementDropdown textureQualitySetting = TextureQualitySetting(textureQualityRecommendationText, isTextureQualityIconVisible);
				IObservable<string> textureQualityIconImageID = new ReactiveProperty<string>("Sprites.OptionsScreenIcons.Warning");
				IObservable<bool> textureQualityIconImageVisible = isTextureQualityIconVisible;
				OptionsScreenDropdownModule textureQualityModule = new OptionsScreenDropdownModule(textureQualityDescriptionLocalizedText, textureQualitySetting, textureQualityRecommendationText, textureQualityIconImageID, textureQualityIconImageVisible);

				IObservable<string> logLevelDescriptionLocalizedText = new ReactiveProperty<string>(Translator.tr("Startup.SettingsMenu.LogLevelDescription"));
				FormElementDropdown logLevelSetting = LogLevelSetting();
				IObservable<string> logLevelIconImageID = new ReactiveProperty<string>("Sprites.OptionsScreenIcons.Warning");
				IObservable<bool> logLevelIconImageVisible = new ReactiveProperty<bool>(false);
				// Log level and language have no recommendation, so each gets a constant empty
				// text.
				OptionsScreenDropdownModule logLevelModule = new OptionsScreenDropdownModule(logLevelDescriptionLocalizedText, logLevelSetting, new ReactiveProperty<string>(string.Empty), logLevelIconImageID, logLevelIconImageVisible);

				IObservable<string> languageDescriptionLocalizedText = new ReactiveProperty<string>(Translator.tr("Startup.SettingsMenu.LanguageDescription"));
				FormElementDropdown languageSetting = LanguageSetting();
				IObservable<string> languageIconImageID = new ReactiveProperty<string>("Sprites.OptionsScreenIcons.Warning");
				IObservable<bool> languageIconImageVisible = new ReactiveProperty<bool>(false);
				OptionsScreenDropdownModule languageModule = new OptionsScreenDropdownModule(languageDescriptionLocalizedText, languageSetting, new ReactiveProperty<string>(string.Empty), languageIconImageID, languageIconImageVisible);

				// Both load level dropdowns receive both icon and text pairs; LoadLevelSetting
				// picks the pair that matches the setting it is given.
				ReactiveProperty<bool> isLoadLevelHomeIconVisible = new ReactiveProperty<bool>();
				ReactiveProperty<bool> isLoadLevelMediaIconVisible = new ReactiveProperty<bool>();

				// Seeded with the recommended value's translation; the subscription in
				// LoadLevelSetting replaces it at once, since a UniRx ReactiveProperty passes its
				// current value to each new subscriber.
				ReactiveProperty<string> loadLevelHomeRecommendationText = new ReactiveProperty<string>(Translator.tr($"FormElementDropdownEnum.{AppSettings.RecommendedEnableLoadLevelHome.Value}"));
				ReactiveProperty<string> loadLevelMediaRecommendationText = new ReactiveProperty<string>(Translator.tr($"FormElementDropdownEnum.{AppSettings.RecommendedEnableLoadLevelMedia.Value}"));

				IObservable<string> loadLevelHomeDescriptionLocalizedText = new ReactiveProperty<string>(Translator.tr("Startup.SettingsMenu.LoadLevelHomeDescription"));
				// Because the reference check in LoadLevelSetting takes the home branch here, this
				// call updates only the home pair even though the media pair is passed too.
				FormElementDropdown loadLevelHomeSetting = LoadLevelSetting(AppSettings.LoadLevelHome, isLoadLevelHomeIconVisible, loadLevelHomeRecommendationText, isLoadLevelMediaIconVisible, loadLevelMediaRecommendationText);
				IObservable<string> loadLevelHomeIconImageID = new ReactiveProperty<string>("Sprites.OptionsScreenIcons.Warning");
				IObservable<bool> loadLevelHomeIconImageVisible = isLoadLevelHomeIconVisible;
				OptionsScreenDropdownModule loadLevelHomeModule = new OptionsScreenDropdownModule(loadLevelHomeDescriptionLocalizedText, loadLevelHomeSetting, loadLevelHomeRecommendationText, loadLevelHomeIconImageID, loadLevelHomeIconImageVisible);

				IObservable<string> loadLevelMediaDescriptionLocalizedText = new ReactiveProperty<string>(Translator.tr("Startup.SettingsMenu.LoadLevelMediaDescription"));
				FormElementDropdown loadLevelMediaSetting = LoadLevelSetting(AppSettings.LoadLevelMedia, isLoadLevelHomeIconVisible, loadLevelHomeRecommendationText, isLoadLevelMediaIconVisible, loadLevelMediaRecommendationText);
				IObservable<string> loadLevelMediaIconImageID = new ReactiveProperty<string>("Sprites.OptionsScreenIcons.Warning");
				IObservable<bool> loadLevelMediaIconImageVisible = isLoadLevelMediaIconVisible;
				OptionsScreenDropdownModule loadLevelMediaModule = new OptionsScreenDropdownModule(loadLevelMediaDescriptionLocalizedText, loadLevelMediaSetting, loadLevelMediaRecommendationText, loadLevelMediaIconImageID, loadLevelMediaIconImageVisible);

				// Default row order; the mobile list below replaces it entirely rather than adding
				// to it.
				IList<object> optionModules = new List<object>
				{
					languageModule,
					newsletterRegistrationModule,
					textureQualityModule,
					reflectionsModule,
					planarReflectionsModule,
					loadLevelHomeModule,
					loadLevelMediaModule
				};

				// On mobile the Wi-Fi download option is shown and planar reflections is left out;
				// the other rows keep their order.
				if (Device.IsMobile)
				{
					optionModules = new List<object>
					{
						languageModule,
						patchOnlyWithWifiModule,
						newsletterRegistrationModule,
						textureQualityModule,
						reflectionsModule,
						loadLevelHomeModule,
						loadLevelMediaModule
					};
				}

				// Builds that are not release builds also get the log level dropdown, appended as
				// the last row.
				if (!Context.BuildConfiguration.IsReleaseBuild) optionModules.Add(logLevelModule);
				return new LoadingOptions(headerLocalizedText, recommendationsHeaderLocalizedText, optionModules);
			}

			/// <summary>
			/// Returns a dropdown over the enum values of setting and, when setting is the home or
			/// the media load level property, subscribes to keep that property's icon and
			/// recommendation text current. The check compares references, so any other property
			/// gets a dropdown with no subscription.
			/// </summary>
			FormElementDropdown LoadLevelSetting(ReactiveProperty<LoadLevelLoadType> setting, ReactiveProperty<bool> isLoadLevelHomeIconVisible, ReactiveProperty<string> loadLevelHomeRecommendationText, ReactiveProperty<bool> isLoadLevelMediaIconVisible, ReactiveProperty<string> loadLevelMediaRecommendationText)
			{
				if (setting == AppSettings.LoadLevelHome) setting.Subscribe(value =>
				{
					// The warning appears only when the chosen level is above the recommended one,
					// comparing the enum's underlying values; with 2 chosen and 1 recommended the
					// icon shows, with 0 chosen it stays hidden while the text below still names
					// the recommendation.
					isLoadLevelHomeIconVisible.Value = AppSettings.LoadLevelHome.Value > AppSettings.RecommendedEnableLoadLevelHome.Value;
					// Any difference from the recommendation, higher or lower, shows the
					// recommended value's translated name; a match clears the text.
					loadLevelHomeRecommendationText.Value = AppSettings.LoadLevelHome.Value != AppSettings.RecommendedEnableLoadLevelHome.Value
						? Translator.tr($"FormElementDropdownEnum.{AppSettings.RecommendedEnableLoadLevelHome.Value}")
						: string.Empty;
				});
				else if (setting == AppSettings.LoadLevelMedia) setting.Subscribe(value =>
				{
					isLoadLevelMediaIconVisible.Value = AppSettings.LoadLevelMedia.Value > AppSettings.RecommendedEnableLoadLevelMedia.Value;
					loadLevelMediaRecommendationText.Value = AppSettings.LoadLevelMedia.Value != AppSettings.RecommendedEnableLoadLevelMedia.Value
						? Translator.tr($"FormElementDropdownEnum.{AppSettings.RecommendedEnableLoadLevelMedia.Value}")
						: string.Empty;
				});
				return FormElementDropdown.FromEnum(setting);
			}
			/// <summary>
			/// Builds the texture quality dropdown from four translated option labels and keeps its
			/// recommendation text and warning icon in step with AppSettings.TextureQuality.
			/// </summary>
			FormElementDropdown TextureQualitySetting(ReactiveProperty<string> textureQualityRecommendationText, ReactiveProperty<bool> isTextureQualityIconVisible)
			{
				R[] enumOptions =
				{
					 R.R33, R.R34, R.R35, R.R36
				};
				// Zip combines the four translated labels into one array each time all four have
				// produced a value, so the dropdown receives its options as a single property.
				ReactiveProperty<string[]> options = Observable.Zip(enumOptions.Select(r => Translator.tr2(r))).Select(list => list.ToArray()).ToReactiveProperty();
				AppSettings.TextureQuality.Subscribe(value =>
				{
					// The recommended quality is used as an index into enumOptions, so it must lie
					// between 0 and 3; the chosen entry is formatted into a translation key.
					textureQualityRecommendationText.Value = Translator.tr(AppSettings.TextureQuality.Value != AppSettings.RecommendedTextureQuality.Value
						? $"R.{enumOptions[AppSettings.RecommendedTextureQuality.Value]}"
						: string.Empty);
					// Unlike the load levels, the warning here shows when the chosen quality is
					// below the recommended one, e.g. chosen 1 against recommended 2.
					isTextureQualityIconVisible.Value = AppSettings.TextureQuality.Value < AppSettings.RecommendedTextureQuality.Value;
				});

				return new FormElementDropdown(options, AppSettings.TextureQuality);
			}
			/// <summary>
			/// Offers every LogLevel value by name and, when the selection changes, both persists
			/// the chosen level in the global configuration and applies it to Log.MinimumLogLevel
			/// right away.
			/// </summary>
			static FormElementDropdown LogLevelSetting()
			{
				var logLevels = EnumUtils.AsArray<LogLevel>();
				// Preselects the level currently in force by finding its position in the enum
				// array.
				var selectedIndex = logLevels.FindIndex(ll => ll == Log.MinimumLogLevel);
				FormElementDropdown logLevelOptions = new FormElementDropdown(logLevels.Select(ll => ll.ToString()).ToArray(), selectedIndex);
				// SelectedOption is an index into logLevels and is mapped back to the enum value
				// before it is stored.
				logLevelOptions.SelectedOption.Select(i => logLevels[i]).Subscribe(ll =>
				{
					Singleton<Configuration.GlobalConfiguration>.Instance.LogLevel.Set(ll);
					Log.MinimumLogLevel = ll;
				});
				return logLevelOptions;
			}
			/// <summary>
			/// Offers the languages the translation provider supports, preselecting the saved one;
			/// on a change it saves the language, turns automatic selection off and loads a freshly
			/// built options model.
			/// </summary>
			FormElementDropdown LanguageSetting()
			{
				string[] options = Translator.Provider.SupportedLanguages;
				// The saved language is looked up by value in the provider's list to get the index
				// the dropdown starts on.
				var selectedIndex = options.FindIndex(AppSettings.SelectedLanguage.Value);
				FormElementDropdown languageOptions = new FormElementDropdown(options, selectedIndex);
				// Skip(1) drops the first value Content produces, so building and subscribing is
				// not treated as a user change; if Content emits its current value on
				// subscription, dropping the skip would make each rebuild trigger another rebuild.
				languageOptions.Content.Skip(1).Subscribe(lang =>
				{
					AppSettings.SelectedLanguage.Value = lang;
					AppSettings.IsLanguageAutoSelect.Value = false;
					// Build runs again so every text translated once at build time comes out in
					// the new language, and the result is loaded onto the view stack.
					ScreenSpaceViewStack.Load(Build());
				});
				return languageOptions;
			}

			/// <summary>
			/// Binds the checkbox straight to DownloadOnlyWithWIFI; while it is off, the row shows
			/// the Wi-Fi recommendation and the warning icon, and while it is on the icon is
			/// hidden.
			/// </summary>
			FormElementCheckbox PatchOnlyWithWiFiSetting(ReactiveProperty<string> wiFiRecommendation, ReactiveProperty<bool> isPatchOnlyWithWiFiIconVisible)
			{
				AppSettings.DownloadOnlyWithWIFI.Subscribe(value =>
				{
					wiFiRecommendation.Value = Translator.tr(AppSettings.DownloadOnlyWithWIFI.Value ? "" : "Startup.SettingsMenu.WiFiRecommendation");
					isPatchOnlyWithWiFiIconVisible.Value = !AppSettings.DownloadOnlyWithWIFI.Value;
				});
				return new FormElementCheckbox(AppSettings.DownloadOnlyWithWIFI);
			}
			/// <summary>
			/// Newsletter, mail address and battery options set a fixed recommendation once; it
			/// does not depend on the setting's value.
			/// </summary>
			FormElementCheckbox NewsletterRegistrationSetting(ReactiveProperty<string> newsletterRegistrationRecommendation)
			{
				newsletterRegistrationRecommendation.Value = Translator.tr("Startup.SettingsMenu.NewsletterRegistrationRecommendation");
				return new FormElementCheckbox(AppSettings.NewsletterRegistration);
			}
			FormElementInput NewsletterMailAddressSetting(ReactiveProperty<string> newsletterMailAddressRecommendation)
			{
				newsletterMailAddressRecommendation.Value = Translator.tr("Startup.SettingsMenu.NewsletterMailAddressRecommendation");
				return new FormElementInput(AppSettings.NewsletterMailAddress);
			}
			FormElementCheckbox SaveBatteryModeSetting(ReactiveProperty<string> batterySaveModeRecommendation)
			{
				batterySaveModeRecommendation.Value = Translator.tr("Startup.SettingsMenu.SaveBatteryModeRecommendation");
				return new FormElementCheckbox(AppSettings.SaveBatteryModeSettings);
			}
			/// <summary>
			/// UseReflections is read and written through Get and Set, so it is wrapped in a local
			/// ReactiveProperty that the checkbox binds to instead.
			/// </summary>
			FormElementCheckbox ReflectionsSetting(ReactiveProperty<string> reflectionsRecommendation, ReactiveProperty<bool> isReflectionIconVisible)
			{
				ReactiveProperty<bool> useReflectionsSetting = new ReactiveProperty<bool>(AppSettings.UseReflections.Get());
				// Registered first so each change is written back before the next subscription
				// reads it through Get; the ReactiveProperty also passes its initial value here,
				// which writes the current setting back once at build time.
				useReflectionsSetting.Subscribe(AppSettings.UseReflections.Set);
				// Recomputes the hint on every value, including the initial one, so the row is
				// correct as soon as it is built.
				useReflectionsSetting.Subscribe(_ =>
				{
					// When the setting differs from the recommendation, the text names the
					// recommended value as Yes or No; when they match it is cleared.
					reflectionsRecommendation.Value = AppSettings.UseReflections.Get() != AppSettings.RecommendedUseReflections.Value
						? Translator.tr(AppSettings.RecommendedUseReflections.Value ? "Global.Yes" : "Global.No")
						: string.Empty;
					// The icon shows only when the setting differs from a recommendation of false,
					// i.e. reflections are on while off is recommended; being off while on is
					// recommended shows only the text.
					isReflectionIconVisible.Value = AppSettings.UseReflections.Get() != AppSettings.RecommendedUseReflections.Value && !AppSettings.RecommendedUseReflections.Value;
				});
				return new FormElementCheckbox(useReflectionsSetting);
			}
			/// <summary>
			/// Binds the checkbox to UsePlanarReflections and recomputes its recommendation text
			/// and warning icon on each emitted value.
			/// </summary>
			FormElementCheckbox PlanarReflectionsSetting(ReactiveProperty<string> planarReflectionsRecommendation, ReactiveProperty<bool> isPlanarReflectionIconVisible)
			{
				AppSettings.UsePlanarReflections.Subscribe(value =>
				{
					// The text depends only on whether planar reflections are off: then it names
					// the recommended value as Yes or No, and when they are on it is cleared.
					planarReflectionsRecommendation.Value = !AppSettings.UsePlanarReflections.Value
						? Translator.tr(AppSettings.RecommendedUsePlanarReflections.Value ? "Global.Yes" : "Global.No")
						: string.Empty;
					// The icon shows only for planar reflections turned on while the
					// recommendation is off.
					if (AppSettings.UsePlanarReflections.Value && !AppSettings.RecommendedUsePlanarReflections.Value) isPlanarReflectionIconVisible.Value = true;
					else isPlanarReflectionIconVisible.Value = false;
				});
				return new FormElementCheckbox(AppSettings.UsePlanarReflections);
			}
		}
	}
}

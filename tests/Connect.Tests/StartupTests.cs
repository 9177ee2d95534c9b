/*
 * Exercises the app's start, its screen-space stack and the loading screens, on top of the one
 * process-wide start that StartupFixture performs. Tests resolve the stack and settings on the
 * frame-loop thread and restart the stack with StartScreenSpace. They then pump frames until a
 * screen or setting reaches the expected state. Settings a test changes are captured with Saved
 * and put back in finally blocks, since one settings object and one database serve every test.
 * Stored reads values back from the database, so assertions cover persistence and not only the
 * in-memory property.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Connect.Configuration;
using Connect.DependencyInjection;
using Connect.GUISupport;
using Connect.Persistence.Types;
using Connect.ScreenSpace;
using Connect.ScreenSpace.ViewModels;
using Connect.Settings;
using Connect.Startup;
using Connect.Startup.ViewModels;
using Connect.UnityBridge;
using Connect.UnityBridge.Provider;
using ConnectServer;
using UniRx;
using UnityEngine;
using Xunit;
using LoadLevelLoadType = Connect.Persistence.Entities.LoadLevelLoadType;
using Module = Connect.ScreenSpace.ViewModels.LoadingOptions.OptionsScreenDropdownModule;
using CheckboxModule = Connect.ScreenSpace.ViewModels.LoadingOptions.OptionsScreenCheckboxModule;

namespace Connect.Tests
{
	/// <summary>The start (Connect.Startup), the screen-space stack and its screens (Connect.ScreenSpace), the asset loader (Connect.AssetLoader).</summary>
	public class StartupTests
	{
		const BindingFlags Private = BindingFlags.Instance | BindingFlags.NonPublic;
		readonly ScreenSpaceViewStack stack;
		readonly AppSettings settings;

		/// <summary>
		/// Only the first call starts the app; waiting for SettingsAreLoaded keeps tests from
		/// reading settings before they are loaded.
		/// </summary>
		public StartupTests()
		{
			StartupFixture.Start();
			stack = TestLoop.Run(Injector.Resolve<ScreenSpaceViewStack>);
			settings = TestLoop.Run(Injector.Resolve<AppSettings>);
			TestLoop.PumpUntil(() => settings.SettingsAreLoaded.Value);
		}

		/// <summary>
		/// Pumps frames until the database read completes; Single throws if the key has no row or
		/// several.
		/// </summary>
		static string Stored(string key) => TestLoop.Await(Database.Read(db => db.Settings.Single(s => s.Key == key).Value));
		static T Now<T>(IObservable<T> value) => ((IReadOnlyReactiveProperty<T>)value).Value;
		static void Run(Action action) => TestLoop.Run(action);

		/// <summary>The setting's value now; the action puts it back.</summary>
		static Action Saved<T>(IReactiveProperty<T> setting)
		{
			// Captured at once; the returned action sets a reactive property, so callers run it on
			// the frame loop.
			var value = setting.Value;
			return () => setting.Value = value;
		}

		ViewModel Current => stack.CurrentViewModel.Value;

		/// <summary>The stack as a new start injects it (a new query builder and waiting context), then its Init.</summary>
		void StartScreenSpace(bool firstStart) => Run(() =>
		{
			// The flag is set before Init runs, and a fresh waiting context and query builder
			// replace those an earlier start left, as a new start injects them.
			settings.IsFirstStartOnlyUseForModulesDecision.Value = firstStart;
			Injector.RegisterInstance<IWaitingContext>(new WaitingContext());
			typeof(ScreenSpaceViewStack).GetField("OptionalModuleLoadingQueryBuilder", Private).SetValue(stack, new OptionalModuleLoadingQuery.Builder());
			typeof(ScreenSpaceViewStack).GetMethod("Init", Private).Invoke(stack, null);
		});

		LoadingScreen StartToLoadingScreen()
		{
			StartScreenSpace(false);
			// Init's screens are expected within three frames; a query still current fails the
			// assertion.
			TestLoop.Pump(3);
			return Assert.IsType<LoadingScreen>(Current);
		}

		[Fact]
		public void Start_FetchesNewerSplash_SendsToken_CreatesDatabase_LogsToFile()
		{
			// The fixture backdated the device's splash, so the start must replace it with the
			// server's file; polling stops once the bytes match, or fails after ten seconds.
			var served = File.ReadAllBytes(Path.Combine(ConnectServerApp.WebRoot, "static/Resources/SplashScreen/splashscreen_English_mobile.jpg"));
			TestLoop.PumpUntil(() => File.ReadAllBytes(StartupFixture.SplashPath).SequenceEqual(served));
			TestLoop.PumpUntil(() => ServerFixture.Server.State.LastFirebaseToken == StartupFixture.FirebaseToken);
			Assert.True(File.Exists(Storage.PersistentFilePath("Database/connect.db")));

			// Logged through Unity's Debug, not the app's logger, so the check covers the engine's
			// log reaching the log files.
			Run(() => UnityEngine.Debug.LogWarning("StartupTests: said by the engine"));
			TestLoop.Pump(3);
			var lines = Directory.GetFiles(Storage.PersistentFilePath("Logs")).SelectMany(file =>
			{
				// ReadWrite sharing allows opening a file that the app's logger may still hold
				// open.
				using (var reader = new StreamReader(new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
					return reader.ReadToEnd().Split('\n');
			});
			Assert.Single(lines, line => line.TrimEnd().EndsWith("[Warning] StartupTests: said by the engine"));
		}

		[Fact]
		public void FirstStart_MediaThenHomeQuery_ThenLoadingScreen_LaterStartsSkipThem_NeverOnlyNotifies()
		{
			// Yes on the media query only leads on to the home query; the first-start flag stays
			// set until both are answered.
			StartScreenSpace(true);
			var media = Assert.IsType<OptionalModuleLoadingQuery>(Current);
			Assert.Equal("Load the media module?", media.DescriptionLocalizedText);
			Run(() => media.YesButton.Button.Execute());
			var home = Assert.IsType<OptionalModuleLoadingQuery>(Current);
			Assert.Equal("Load the home module?", home.DescriptionLocalizedText);
			Assert.True(settings.IsFirstStartOnlyUseForModulesDecision.Value);
			Run(() => home.NoButton.Button.Execute());
			Assert.IsType<LoadingScreen>(Current);
			// Yes is stored as ALWAYS, No as NEVER, and the flag as False.
			Assert.Equal(("ALWAYS", "NEVER", "False"), (Stored("LoadLevelMedia"), Stored("LoadLevelHome"), Stored("IsFirstStartOnlyUseForModulesDecision")));

			var shown = new List<ViewModel>();
			using (TestLoop.Run(() => stack.CurrentViewModel.Subscribe(shown.Add)))
				StartToLoadingScreen();
			// A later start shows no query; NotSame shows the stack moved to a new screen rather
			// than keeping the earlier one.
			Assert.DoesNotContain(shown, vm => vm is OptionalModuleLoadingQuery);
			Assert.NotSame(shown.First(), shown.Last());

			var restore = Saved(settings.RecommendedEnableLoadLevelMedia);
			try {
				// Media recommended NEVER turns the first query into a notice whose buttons both
				// read OK, with only Yes executable; confirming it keeps media at NEVER, and No on
				// the next query reaches the loading screen.
				Run(() => settings.RecommendedEnableLoadLevelMedia.Value = LoadLevelLoadType.NEVER);
				StartScreenSpace(true);
				var notice = Assert.IsType<OptionalModuleLoadingQuery>(Current);
				Assert.Equal(("Optional modules are not loaded. You can change this in the settings.", "OK", "OK", false),
					(notice.DescriptionLocalizedText, notice.YesButton.Text, notice.NoButton.Text, notice.NoButton.Button.CanExecute.Value));
				Run(() => notice.YesButton.Button.Execute());
				Assert.Equal(LoadLevelLoadType.NEVER, settings.LoadLevelMedia.Value);
				Run(() => ((OptionalModuleLoadingQuery)Current).NoButton.Button.Execute());
				Assert.IsType<LoadingScreen>(Current);
			} finally {
				Run(restore);
			}
		}

		[Fact]
		public void LoadingScreen_WaitsForWifi_MobileDataDownloads_ThenLoadingText_FailureText()
		{
			// Each 3000-byte bundle exists on the server but not on the device, so both must be
			// downloaded.
			var bundles = new[] { "startup-test-basic", "startup-test-media" };
			foreach (var name in bundles) {
				File.WriteAllBytes(Path.Combine(ConnectServerApp.WebRoot, "static/AssetBundles", name), new byte[3000]);
				File.Delete(Storage.PersistentFilePath("AssetBundles/" + name));
			}
			var assets = StartupFixture.Assets;
			var restore = new[] { Saved(settings.DownloadOnlyWithWIFI), Saved(settings.PatchingFailedBefore), Saved(settings.LoadLevelMedia) };
			try {
				assets.Bundles[LoadLevel.Basic] = new[] { bundles[0] };
				assets.Bundles[LoadLevel.Media] = new[] { bundles[1] };
				// LoadingProgress defers to whatever Progress holds when subscribed, so the
				// loading screen built below takes this new subject.
				assets.Progress = new Subject<PrefabLoadingProgress>();
				Run(() => {
					settings.DownloadOnlyWithWIFI.Value = true;
					settings.LoadLevelMedia.Value = LoadLevelLoadType.ALWAYS;
				});
				// Wi-Fi-only downloads with only carrier data reachable make the screen wait with
				// the force button shown; ten more frames confirm nothing is fetched meanwhile.
				Application.internetReachability = NetworkReachability.ReachableViaCarrierDataNetwork;
				var screen = StartToLoadingScreen();
				var texts = new List<string>();
				Run(() => screen.ProgressText.Subscribe(texts.Add));
				TestLoop.PumpUntil(() => screen.ProgressText.Value == "R.WaitingForWIFI" && screen.ForcePatchButton.IsVisible.Value);
				TestLoop.Pump(10);
				Assert.False(File.Exists(Storage.PersistentFilePath("AssetBundles/" + bundles[0])));

				Run(() => screen.ForcePatchButton.ClickCommand.Execute());
				TestLoop.PumpUntil(() => screen.ProgressText.Value == "");
				Assert.All(bundles, name => Assert.Equal(3000, new FileInfo(Storage.PersistentFilePath("AssetBundles/" + name)).Length));
				// Both bundles, 6000 bytes together, are expected as a 5 kB total, with a count
				// from 1 to 5 as the download advances.
				Assert.Contains(texts, text => Regex.IsMatch(text, @"^R\.DownloadingAssets \.\. [1-5]/5 kB \([\d.]+ MB/s\)$"));
				Assert.False(screen.ForcePatchButton.IsVisible.Value);

				Run(() => assets.Progress.OnNext(new PrefabLoadingProgress { NextPrefabToLoad = "Lamp" }));
				Assert.Equal("R.Loading", screen.ProgressText.Value);

				// A start with a bundle missing from the server ends in the failure text and
				// counts PatchingFailedBefore up from 0 to 1.
				Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
				Run(() => settings.PatchingFailedBefore.Value = 0);
				assets.Bundles[LoadLevel.Basic] = new[] { "startup-test-not-on-server" };
				StartScreenSpace(false);
				TestLoop.PumpUntil(() => (Current as LoadingScreen)?.ProgressText.Value == "R.FailedToDownloadAssets");
				Assert.Equal(1f, settings.PatchingFailedBefore.Value);
			} finally {
				Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
				assets.Bundles.Clear();
				Run(() => Array.ForEach(restore, put => put()));
			}
		}

		[Fact]
		public void LoadingOptions_FromCommand_MobileRows_StoredWithRecommendation_LanguageReloads_LogLevelNotInRelease()
		{
			// Reflections live in the graphics configuration behind Get and Set, so Saved cannot
			// capture them; they are restored by hand in finally.
			var graphics = GlobalConfiguration.Instance.Graphics;
			var reflections = settings.UseReflections.Get();
			var restore = new[] { Saved(settings.DownloadOnlyWithWIFI), Saved(settings.NewsletterRegistration), Saved(settings.RecommendedUseReflections), Saved(settings.TextureQuality),
				Saved(settings.RecommendedTextureQuality), Saved(settings.LoadLevelHome), Saved(settings.RecommendedEnableLoadLevelHome) };
			try {
				// The recommendations the screen is built with.
				Run(() => {
					settings.RecommendedUseReflections.Value = false;
					settings.RecommendedTextureQuality.Value = 2;
					settings.RecommendedEnableLoadLevelHome.Value = LoadLevelLoadType.Normal;
				});
				var screen = StartToLoadingScreen();
				Run(() => screen.OpenOptionsCommand.Execute());
				// The row order fixes the indices Check uses: 1 Wi-Fi, 2 newsletter, 3 texture
				// quality, 4 reflections, 5 home module.
				var m = Assert.IsType<LoadingOptions>(Current).OptionModules;
				Assert.True(GlobalConfiguration.Instance.HasEverOpenedLoadingOptions.Get());
				Assert.Equal(new[] { "Language", "Download only with Wi-Fi", "Newsletter", "Texture quality", "Reflections", "Load the home module", "Load the media module", "Log level" },
					m.Select(module => Now(module is Module d ? d.DescriptionLocalizedText : ((CheckboxModule)module).DescriptionLocalizedText)));

				// Sets a row's control, then reads its recommendation text, warning icon and the stored setting.
				void Check<T>(int row, T value, string text, bool icon, Func<object> stored, object expected)
				{
					// A dropdown's control is its selected index (int) and a checkbox's its
					// checked state (bool); T must match for the cast to work.
					var (control, recommendation, warning) = m[row] is Module d ? ((object)d.Dropdown.SelectedOption, d.RecommendationLocalizedText, d.IsIconVisible)
						: (((CheckboxModule)m[row]).Checkbox.IsChecked, ((CheckboxModule)m[row]).RecommendationLocalizedText, ((CheckboxModule)m[row]).IsIconVisible);
					Run(() => ((ReactiveProperty<T>)control).Value = value);
					Assert.Equal((text, icon, expected), (Now(recommendation), Now(warning), stored()));
				}
				// Text and icon appear when a choice departs from the recommendation and clear
				// when it matches; a checked newsletter shows Yes without the icon.
				Check(1, false, "Yes", true, () => Stored("PatchOnlyWithWiFi"), "False");
				Check(1, true, "", false, () => Stored("PatchOnlyWithWiFi"), "True");
				Check(2, true, "Yes", false, () => Stored("NewsletterRegistration"), "True");
				Check(4, true, "No", true, () => graphics.RealtimeReflections.Get(), true);
				Check(4, false, "", false, () => graphics.RealtimeReflections.Get(), false);
				// Texture quality recommended 2: both 3 and 0 show R.R35 but only 0 warns, and the
				// index goes to MasterTextureLimit unchanged; home option 4 stores ALWAYS, option
				// 2 stores Normal.
				Check(3, 3, "R.R35", false, () => graphics.MasterTextureLimit.Get(), 3);
				Check(3, 0, "R.R35", true, () => graphics.MasterTextureLimit.Get(), 0);
				Check(5, 4, "Normal", true, () => Stored("LoadLevelHome"), "ALWAYS");
				Check(5, 2, "", false, () => Stored("LoadLevelHome"), "Normal");

				var language = ((Module)m[0]).Dropdown;
				// Picking Deutsch rebuilds the options screen in German and turns auto-select off;
				// the following line sets English with auto-select back.
				Run(() => language.SelectedOption.Value = Array.IndexOf(language.Options.Value, "Deutsch"));
				var german = Assert.IsType<LoadingOptions>(Current);
				Assert.Equal(("Deutsch", false, "Einstellungen"), (settings.SelectedLanguage.Value, settings.IsLanguageAutoSelect.Value, Now(german.HeaderLocalizedText)));
				Run(() => (settings.SelectedLanguage.Value, settings.IsLanguageAutoSelect.Value) = ("English", true));

				// A release build leaves out the log level row, so seven remain.
				Context.BuildConfiguration = new BuildConfiguration { AppName = "Connect", AppVersion = 7, IsReleaseBuild = true };
				screen = StartToLoadingScreen();
				Run(() => screen.OpenOptionsCommand.Execute());
				Assert.Equal(7, ((LoadingOptions)Current).OptionModules.Count);
			} finally {
				Context.BuildConfiguration = StartupFixture.BuildConfiguration;
				Run(() => {
					Array.ForEach(restore, put => put());
					settings.UseReflections.Set(reflections);
				});
			}
		}

		[Fact]
		public void Memo_DisabledFallbacks_Memo2ButtonsCloseClearsStack()
		{
			var memo = new Memo("Title", new object[] { new Memo.Element.SingleLineText("Hello"), new Memo.Element.Divider() }, new ReactiveCommand());
			Assert.False(memo.GoBackCommand.CanExecute.Value || memo.QuestionMarkCommand.CanExecute.Value);

			// Closing a two-button memo loaded on the stack leaves no screen current.
			var dialog = TestLoop.Run(() => Injector.Resolve<Memo2Buttons.Builder>().Build("Title", null, new ReactiveCommand(), "One", "first", new ReactiveCommand(), "Two", "second"));
			Run(() => stack.Load(dialog));
			Run(() => dialog.CloseCommand.Execute());
			Assert.Null(Current);
		}
	}
}

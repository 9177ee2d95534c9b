/*
 * Tests AppSettings, the Database job queue and settings bound to config.yaml. AppSettings starts
 * with defaults and reads stored values asynchronously, raising SettingsAreLoaded when done;
 * Loaded pumps until then. Database calls queue jobs on the background worker started in the
 * static constructor and deliver results as observables on the frame loop, which Read turns into
 * values with TestLoop.Await. Tests restore old values in finally blocks or store GUID-based
 * values so that reruns and other tests are not disturbed.
 */
using System;
using System.Linq;
using System.Threading;
using Connect.Configuration;
using Connect.DependencyInjection;
using Connect.GUISupport;
using Connect.Persistence.Contexts;
using Connect.Persistence.Entities;
using Connect.Persistence.Types;
using Connect.Settings;
using Connect.ThreadSupport;
using UniRx;
using UnityEngine;
using Xunit;

namespace Connect.Tests
{
	/// <summary>
	/// All tests share one database, so each reads what is there before changing it, or uses values
	/// no other test stores.
	/// </summary>
	public class SettingsTests
	{
		// As StartupScript does; jobs queued before this wait for it.
		static SettingsTests() => BackgroundWorkerThread.Start();

		/// <summary>
		/// Waits until the stored values have been applied, and returns the same instance so calls
		/// can be chained.
		/// </summary>
		static AppSettings Loaded(AppSettings settings)
		{
			TestLoop.PumpUntil(() => settings.SettingsAreLoaded.Value);
			return settings;
		}

		/// <summary>
		/// Queues a query on the worker and blocks on the frame loop until its result arrives.
		/// </summary>
		static T Read<T>(Func<DatabaseContext, T> read) => TestLoop.Await(Database.Read(read));

		/// <summary>
		/// Returns the stored string for a key, or null when there is no row. SingleOrDefault
		/// throws if more than one row has the key.
		/// </summary>
		static string Stored(string key) => Read(db => db.Settings.SingleOrDefault(s => s.Key == key))?.Value;

		/// <summary>
		/// A separate GlobalConfiguration built through its non-public constructor, so the
		/// assertions see what a fresh load finds rather than the singleton's in-memory values.
		/// </summary>
		static GlobalConfiguration ConfigFile() => (GlobalConfiguration)Activator.CreateInstance(typeof(GlobalConfiguration), nonPublic: true);

		[Fact]
		public void FreshAppSettings_GivesDefaultsAtOnce_ThenLoadsStoredValues()
		{
			// The value is unique and saved before construction, so only loading can bring it in.
			var skybox = "sky-" + Guid.NewGuid();
			Database.Save(new Setting { Key = "ChosenSkybox", Value = skybox });

			var settings = new AppSettings();
			// The constructor returns at once with defaults, for example "360photos" for the
			// skybox, before anything is loaded.
			Assert.False(settings.SettingsAreLoaded.Value);
			Assert.Equal("360photos", settings.ChosenSkybox.Value);

			string skyboxWhenLoaded = null;
			// Subscribing before loading captures the value at the moment the flag turns true,
			// which shows stored values are applied before SettingsAreLoaded fires.
			settings.SettingsAreLoaded.Where(x => x).Subscribe(_ => skyboxWhenLoaded = settings.ChosenSkybox.Value);
			Loaded(settings);
			Assert.Equal(skybox, skyboxWhenLoaded);
		}

		[Fact]
		public void ChangedSettings_AreStored_AndReadBackByANewAppSettings_ButNotBeforeLoading()
		{
			var settings = Loaded(Injector.Resolve<AppSettings>());
			var old = (settings.DownloadOnlyWithWIFI.Value, settings.TimeScale.Value, settings.CommandMute1.Value, settings.LastOnline.Value, settings.LoadLevelHome.Value);
			var oldVideo = (settings.SavedYouTubeFavorites.Value, settings.TimeBeforeCloseVideoControlPanelWhenExitPanel.Value, settings.OverwriteSwitchingWithLongPressSettings.Value);
			// Each new value is chosen to differ from the old one. Bools are flipped and numbers
			// raised, the other of two keys or enum values is picked, and the year switches: an
			// old year of 2021 gives 2022, and any other gives 2021.
			var favorites = Guid.NewGuid().ToString("N") + ":0;";
			var wifi = !old.Item1;
			var timeScale = old.Item2 + 0.25f;
			var key = old.Item3 == KeyCode.F4 ? KeyCode.End : KeyCode.F4;
			var lastOnline = new DateTime(old.Item4.Year == 2021 ? 2022 : 2021, 3, 4, 5, 6, 7);
			var home = old.Item5 == LoadLevelLoadType.ALWAYS ? LoadLevelLoadType.NEVER : LoadLevelLoadType.ALWAYS;
			try {
				settings.DownloadOnlyWithWIFI.Value = wifi;
				settings.TimeScale.Value = timeScale;
				settings.CommandMute1.Value = key;
				settings.LastOnline.Value = lastOnline;
				settings.LoadLevelHome.Value = home;
				settings.SavedYouTubeFavorites.Value = favorites;
				settings.TimeBeforeCloseVideoControlPanelWhenExitPanel.Value = oldVideo.Item2 + 1;
				settings.OverwriteSwitchingWithLongPressSettings.Value = !oldVideo.Item3;

				// A fresh instance loading from the database must see every change, which shows
				// that assignments on a loaded instance are written.
				var again = Loaded(new AppSettings());
				Assert.Equal(wifi, again.DownloadOnlyWithWIFI.Value);
				Assert.Equal(timeScale, again.TimeScale.Value);
				Assert.Equal(key, again.CommandMute1.Value);
				Assert.Equal(lastOnline, again.LastOnline.Value);
				Assert.Equal(home, again.LoadLevelHome.Value);
				Assert.Equal((favorites, oldVideo.Item2 + 1, !oldVideo.Item3), (again.SavedYouTubeFavorites.Value, again.TimeBeforeCloseVideoControlPanelWhenExitPanel.Value, again.OverwriteSwitchingWithLongPressSettings.Value));
				// The stored key is the old one, not the property name.
				Assert.Equal(wifi.ToString(), Stored("PatchOnlyWithWiFi"));
			} finally {
				(settings.DownloadOnlyWithWIFI.Value, settings.TimeScale.Value, settings.CommandMute1.Value, settings.LastOnline.Value, settings.LoadLevelHome.Value) = old;
				(settings.SavedYouTubeFavorites.Value, settings.TimeBeforeCloseVideoControlPanelWhenExitPanel.Value, settings.OverwriteSwitchingWithLongPressSettings.Value) = oldVideo;
			}

			// A value set before the stored ones are read is not written.
			var mail = Guid.NewGuid() + "@example.org";
			var early = new AppSettings();
			early.NewsletterMailAddress.Value = mail;
			Loaded(early);
			// The database row may be absent, and any value other than this unique address passes.
			Assert.NotEqual(mail, Stored("NewsletterMailAddress"));
		}

		[Fact]
		public void ConfigurationBoundSettings_WriteThroughToConfigYaml_NotToTheDatabase()
		{
			// These settings are bound to GlobalConfiguration entries. Changes must reach a
			// freshly created configuration, and the database must hold no row under either the
			// setting names or the configuration names.
			var settings = Loaded(Injector.Resolve<AppSettings>());
			var planar = settings.UsePlanarReflections.Value;
			var quality = settings.TextureQuality.Value;
			var language = settings.SelectedLanguage.Value;
			var reflections = settings.UseReflections.Get();
			try {
				settings.UsePlanarReflections.Value = !planar;
				settings.TextureQuality.Value = quality + 1;
				settings.SelectedLanguage.Value = language == "Deutsch" ? "English" : "Deutsch";
				settings.UseReflections.Set(!reflections);

				// UseReflections is the configuration entry itself, so setting it changes the
				// global configuration directly.
				Assert.Same(GlobalConfiguration.Instance.Graphics.RealtimeReflections, settings.UseReflections);
				var file = ConfigFile();
				Assert.Equal(!planar, file.Graphics.PlanarReflections.Get());
				Assert.Equal(quality + 1, file.Graphics.MasterTextureLimit.Get());
				Assert.Equal(settings.SelectedLanguage.Value, file.SelectedLanguage.Get());
				Assert.Equal(!reflections, file.Graphics.RealtimeReflections.Get());

				var keys = new[] { "UsePlanarReflections", "PlanarReflections", "TextureQuality", "MasterTextureLimit", "SelectedLanguage", "UseReflections", "RealtimeReflections" };
				Assert.False(Read(db => db.Settings.Any(s => keys.Contains(s.Key))));
			} finally {
				settings.UsePlanarReflections.Value = planar;
				settings.TextureQuality.Value = quality;
				settings.SelectedLanguage.Value = language;
				settings.UseReflections.Set(reflections);
			}
		}

		[Fact]
		public void RecommendedLoadLevels_FollowGraphicsAndSystemMemory_AndAStoredValueWins()
		{
			var graphics = SystemInfo.graphicsMemorySize;
			var system = SystemInfo.systemMemorySize;
			var mobile = UnityEngine.Application.isMobilePlatform;
			const LoadLevelLoadType normal = LoadLevelLoadType.Normal, recommended = LoadLevelLoadType.Recommended;
			try {
				// Each case reads the recommendations from a new AppSettings without loading, so
				// they are detected at construction. As the cases show, a phone with 2048 of
				// graphics memory and 2000 of system memory gets Recommended media but Normal
				// home, while 3000 of system memory gives Recommended for both.
				var cases = new (bool mobile, int graphics, int system, LoadLevelLoadType media, LoadLevelLoadType home)[] {
					(true, 2048, 2000, recommended, normal),
					(true, 1024, 3000, recommended, recommended),
					(true, 1000, 8000, normal, normal),        // a phone needs 1024 of graphics memory,
					(false, 512, 8000, recommended, recommended), // a desktop 512
					(false, 4096, 999, normal, normal),
				};
				foreach (var c in cases) {
					UnityEngine.Application.isMobilePlatform = c.mobile;
					SystemInfo.graphicsMemorySize = c.graphics;
					SystemInfo.systemMemorySize = c.system;
					var settings = new AppSettings();
					Assert.Equal((c.media, c.home), (settings.RecommendedEnableLoadLevelMedia.Value, settings.RecommendedEnableLoadLevelHome.Value));
				}

				// The last case detected Normal; a stored value replaces it once loaded.
				Database.Save(new Setting { Key = "RecommendedEnableLoadLevelHome", Value = "NEVER" });
				var stored = new AppSettings();
				// Before loading, the detected Normal holds; after loading, the stored NEVER
				// replaces it. The finally block deletes the row so later runs detect again.
				Assert.Equal(normal, stored.RecommendedEnableLoadLevelHome.Value);
				Assert.Equal(LoadLevelLoadType.NEVER, Loaded(stored).RecommendedEnableLoadLevelHome.Value);
			} finally {
				UnityEngine.Application.isMobilePlatform = mobile;
				SystemInfo.graphicsMemorySize = graphics;
				SystemInfo.systemMemorySize = system;
				Database.Alter(db => db.Settings.RemoveRange(db.Settings.Where(s => s.Key == "RecommendedEnableLoadLevelHome")));
			}
		}

		[Fact]
		public void Database_RunsJobsInOrderOnTheWorker_AndDeliversResultsAndErrorsOnTheFrameLoop()
		{
			var id = Guid.NewGuid();
			Database.Save(new FileToUpload { ID = id, URL = new URL("file:///tmp/first.png") });
			// Both saves use one ID, and the read below must see second.png, so the later save
			// replaced the earlier one.
			Database.Save(new FileToUpload { ID = id, URL = new URL("file:///tmp/second.png") }); // same ID: overwrites

			FileToUpload saved = null;
			Thread deliveredOn = null;
			Exception error = null;
			// The jobs are queued in order: capture the worker thread, read, remove, read again.
			// Because the worker runs them in that order, the first read finds the row, and the
			// second read's Single fails on the empty result with an error delivered through
			// onError.
			var worker = Database.Read(db => Thread.CurrentThread);
			Database.Read(db => db.FilesToUpload.Single(x => x.ID == id)).Subscribe(x => { saved = x; deliveredOn = Thread.CurrentThread; });
			Database.Remove<FileToUpload>(id);
			Database.Read(db => db.FilesToUpload.Single(x => x.ID == id)).Subscribe(_ => { }, e => error = e);
			// The failing read is the last job queued, so once its error arrives the earlier
			// results have been delivered too.
			TestLoop.PumpUntil(() => error != null);

			Assert.Equal(new URL("file:///tmp/second.png"), saved.URL);
			// Results arrive on the frame-loop thread, while the jobs themselves ran on the thread
			// named BackgroundWorkerThread.
			Assert.Same(TestLoop.Thread, deliveredOn);
			Assert.IsType<InvalidOperationException>(error); // removed before the second read ran
			Assert.Equal("BackgroundWorkerThread", TestLoop.Await(worker).Name);
		}
	}
}

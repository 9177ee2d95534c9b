/*
 * Checks the app's foundation pieces. It covers configuration read from config.yaml with defaults
 * and write-through, graphics recommendations chosen by video memory size, and storage path
 * helpers and Resources assets. It also covers pause and resume pairing, main-thread detection,
 * log placeholder filling and level filtering, and the injector's resolution rules. WithConfig
 * replaces config.yaml for one action and restores it afterwards. NewConfiguration builds a fresh
 * instance each time, so every instance reads the file anew. Global values changed by a test, such
 * as the video memory size, are put back in finally blocks.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Connect.Configuration;
using Connect.DependencyInjection;
using Connect.Logging;
using Connect.LoggingImpl.Loggers;
using Connect.UnityBridge;
using UniRx;
using Xunit;
using Zenject;

namespace Connect.Tests
{
	public class FoundationTests
	{
		/// <summary>Runs the action with config.yaml holding the given text (absent for null), then puts the old file back.</summary>
		static void WithConfig(string yaml, Action action)
		{
			var path = Storage.PersistentFilePath("config.yaml");
			// null when no file existed, so the finally block deletes the test file instead of
			// writing empty text.
			var old = File.Exists(path) ? File.ReadAllText(path) : null;
			try {
				if (yaml == null) File.Delete(path); else File.WriteAllText(path, yaml);
				action();
			} finally {
				if (old == null) File.Delete(path); else File.WriteAllText(path, old);
			}
		}

		/// <summary>
		/// nonPublic: true lets Activator call the non-public parameterless constructor, giving an
		/// instance apart from GlobalConfiguration.Instance that reads the current file.
		/// </summary>
		static GlobalConfiguration NewConfiguration() => (GlobalConfiguration)Activator.CreateInstance(typeof(GlobalConfiguration), nonPublic: true);

		[Fact]
		public void GlobalConfiguration_ReadsKeyPaths_FallsBackToDefaults_AndWritesThrough()
		{
			// Nested keys test key paths; Seq Port holds a value that cannot be read as a number,
			// and ElasticSearch is left out entirely.
			WithConfig("ConnectServer:\n  Protocol: http\n  URL: localhost\n  Port: 5080\nGraphics:\n  MasterTextureLimit: 2\nLogLevel: Error\nSeq:\n  Port: not-a-number\n", () => {
				var cfg = NewConfiguration();
				// The port is read as a string, so the raw text "5080" comes back.
				Assert.Equal("5080", cfg.ConnectServer.Port.Get());
				Assert.Equal(2, cfg.Graphics.MasterTextureLimit.Get());
				Assert.Equal(LogLevel.Error, cfg.LogLevel.Get());
				Assert.Equal("server02.sample-host.example", cfg.ElasticSearch.URL.Get()); // missing key
				Assert.Equal(5341, cfg.Seq.Port.Get());                                     // unparsable value
				// Protocol, URL, Port and the path combine as http + :// + localhost + :5080 +
				// /api/ping.
				Assert.Equal("http://localhost:5080/api/ping", cfg.ConnectServer.MakeURL("api/ping"));

				// Set writes through to the file, so the new instance below reads 6000 and Debug,
				// and keys that were not set keep their file values.
				cfg.Seq.Port.Set(6000);
				cfg.LogLevel.Set(LogLevel.Debug);
				Assert.Equal(6000, cfg.Seq.Port.Get());

				var again = NewConfiguration();
				Assert.Equal(6000, again.Seq.Port.Get());
				Assert.Equal(LogLevel.Debug, again.LogLevel.Get());
				Assert.Equal("5080", again.ConnectServer.Port.Get());
			});
		}

		[Fact]
		public void GlobalConfiguration_RecommendsGraphicsByVideoMemoryTier_OnMobile()
		{
			// Saved and restored in finally, because the tests below overwrite the size with fixed
			// values.
			var memory = UnityEngine.SystemInfo.graphicsMemorySize;
			try {
				// Verbose capture also catches the Error line that reports the memory size.
				using (var log = new LogCapture(LogLevel.Verbose))
					WithConfig(null, () => {
						// 1500 MB would be "very demanding" on a desktop; a mobile device falls to the 1200 tier.
						UnityEngine.SystemInfo.graphicsMemorySize = 1500;
						var g = NewConfiguration().Graphics;
						Assert.Equal(0, g.MasterTextureLimit.Get());
						Assert.True(g.RealtimeReflections.Get());
						Assert.False(g.PlanarReflections.Get());
						Assert.Equal(1, g.RecommendedPlanarReflectionsUpdateNthFrame.Get());
						Assert.Contains(log.Lines, l => l.Level == LogLevel.Error && l.Text == "graphicsMemorySize: 1500");

						// 750 MB gives the next lower recommendation: texture limit 2 and no
						// realtime reflections.
						UnityEngine.SystemInfo.graphicsMemorySize = 750;
						g = NewConfiguration().Graphics;
						Assert.Equal(2, g.RecommendedMasterTextureLimit.Get());
						Assert.False(g.RecommendedRealtimeReflections.Get());
					});
			} finally {
				UnityEngine.SystemInfo.graphicsMemorySize = memory;
			}
		}

		[Fact]
		public void UnityBridge_StoragePaths_AndResourcesAssets()
		{
			// The helper joins with "/" and creates the parent directory as a side effect.
			var persistent = Storage.PersistentFilePath("FoundationTests/a/b.txt");
			Assert.Equal(TestEnv.PersistentPath + "/FoundationTests/a/b.txt", persistent);
			Assert.True(Directory.Exists(Path.Combine(TestEnv.PersistentPath, "FoundationTests", "a")));
			// Data files live under DataPath/Connect/Resources, and their directory is created
			// too.
			var data = Storage.DataFilePath("FoundationTests/c.bin");
			Assert.Equal(TestEnv.DataPath + "/Connect/Resources/FoundationTests/c.bin", data);
			Assert.True(Directory.Exists(Path.Combine(TestEnv.DataPath, "Connect", "Resources", "FoundationTests")));

			// Assets are looked up under DataPath/Resources by a key that has no extension.
			var resource = Path.Combine(TestEnv.DataPath, "Resources", "FoundationTests", "greeting.txt");
			Directory.CreateDirectory(Path.GetDirectoryName(resource));
			// Non-ASCII text shows that ReadAssetText decodes UTF-8 and ReadAssetBytes returns the
			// UTF-8 bytes unchanged.
			File.WriteAllText(resource, "Grüße\nline two");
			Assert.Equal("Grüße\nline two", Assets.ReadAssetText("FoundationTests/greeting"));
			Assert.Equal(Encoding.UTF8.GetBytes("Grüße\nline two"), Assets.ReadAssetBytes("FoundationTests/greeting"));
		}

		[Fact]
		public void UnityBridge_UnpausePairsPauseWithResume_AndMainThreadIsTheFrameLoop()
		{
			var unpauses = new List<Lifecycle.PauseTimings>();
			using (Lifecycle.OnApplicationUnpause.Subscribe(unpauses.Add)) {
				// Pausing alone emits nothing; a value comes only when the matching resume
				// arrives.
				TestLoop.Run(() => MainThreadDispatcher.OnApplicationPause(true));
				TestLoop.Pump(2);
				Assert.Empty(unpauses);
				TestLoop.Run(() => MainThreadDispatcher.OnApplicationPause(false));
				TestLoop.PumpUntil(() => unpauses.Count > 0);
				// Extra frames make sure the single pause-resume pair is not reported twice.
				TestLoop.Pump(2);
			}
			Assert.Single(unpauses);
			Assert.NotEqual(default, unpauses[0].PauseTime);
			Assert.True(unpauses[0].PauseTime < unpauses[0].UnpauseTime, "paused before resumed");

			// True on the loop's thread and false on a thread-pool thread.
			Assert.True(TestLoop.Run(() => MainThread.IsCurrent));
			Assert.False(Task.Run(() => MainThread.IsCurrent).Result);
		}

		[Fact]
		public void Log_FillsPlaceholdersInOrder_AndFiltersByLevel()
		{
			// The default capture level drops both Debug calls below.
			using (var log = new LogCapture()) {
				Log.Information("Client started on {model} {type} (DebugBuild = {isDebugBuild})", "Pixel", "Handheld", true);
				// One argument for two placeholders: {first} is filled and {second} is kept as
				// text.
				Log.Warning("{first} and {second}", 1);
				Log.Error("braces {kept} without arguments");
				Log.Debug("dropped {x}", 1);
				var error = new InvalidOperationException("boom");
				// Logged at Error level, with the exception itself kept as Data and its message in
				// the text.
				Log.Error(error);
				Log.LogInternal(LogLevel.Debug, "dropped too", null);

				Assert.Equal(new[] {
					"Client started on Pixel Handheld (DebugBuild = True)",
					"1 and {second}",
					"braces {kept} without arguments",
				}, log.Lines.Take(3).Select(l => l.Text));
				// Information, Warning, Error and the exception; the Debug calls add nothing.
				Assert.Equal(4, log.Lines.Count);
				Assert.Equal(LogLevel.Error, log.Lines[3].Level);
				Assert.Same(error, log.Lines[3].Data);
				Assert.Contains("boom", log.Lines[3].Text);
			}
		}

		// Types for the injector's rules.
		public interface IUnmapped { }
		/// <summary>
		/// The only implementation of IUnmapped, used to show that an interface resolves only after
		/// an instance is registered.
		/// </summary>
		public class Registered : IUnmapped { }
		/// <summary>
		/// Only a private constructor, which the injector still uses.
		/// </summary>
		public class Plain { Plain() { } }
		/// <summary>
		/// CycleA and CycleB inject each other through fields, which resolves only if the instance
		/// is shared before its fields are filled.
		/// </summary>
		public class CycleA { [Inject] public CycleB B; }
		public class CycleB { [Inject] public CycleA A; }
		public class Base { [Inject] protected Plain FromBase; }
		/// <summary>
		/// Combines injection into a base-class field, a private field, a property with a private
		/// setter, an optional field and an [Inject] method.
		/// </summary>
		public class Injected : Base
		{
			[Inject] CycleA a;
			[Inject] public CycleB B { get; private set; }
			[InjectOptional] IUnmapped optional;
			public readonly List<string> Calls = new List<string>();

			[Inject]
			void Init(Plain plain, CycleB b)
			{
				// Records whether all fields were set before Init ran, whether the optional one
				// stayed null, and whether its parameters are the same instances as the fields.
				Calls.Add($"fields set: {a != null && B != null && FromBase != null}, optional null: {optional == null}, same: {plain == FromBase && b == B}");
			}
		}

		[Fact]
		public void Injector_OneInstancePerType_CyclesFieldsMethodsOptional_AndInterfaces()
		{
			var injected = Injector.Resolve<Injected>();
			// One instance per type: resolving again returns the same object.
			Assert.Same(injected, Injector.Resolve<Injected>());
			// A single entry means Init ran exactly once.
			Assert.Equal(new[] { "fields set: True, optional null: True, same: True" }, injected.Calls);
			Assert.Same(Injector.Resolve<Plain>(), Injector.Resolve<Plain>()); // non-public constructor
			var a = Injector.Resolve<CycleA>();
			// The cycle closes on the same instance.
			Assert.Same(a, a.B.A);
			Assert.Same(a.B, injected.B);

			// Test types are not in a Connect module assembly: an interface maps only to a registered instance.
			Assert.Null(Injector.TryResolve<IUnmapped>());
			Assert.Throws<InvalidOperationException>(() => Injector.Resolve<IUnmapped>());
			var registered = new Registered();
			// After registering, both the interface and the concrete type resolve to the
			// registered instance.
			Injector.RegisterInstance<IUnmapped>(registered);
			Assert.Same(registered, Injector.Resolve<IUnmapped>());
			Assert.Same(registered, Injector.Resolve<Registered>());

			// Interfaces of the module assemblies map to their implementations there.
			var loggers = Injector.ResolveAll<ILogger>();
			Assert.Contains(loggers, l => l is FileLogger);
			Assert.Contains(loggers, l => l is UnityLogger);
			// The UnityLogger from ResolveAll is the same object that Resolve returns.
			Assert.Same(Injector.Resolve<UnityLogger>(), loggers.OfType<UnityLogger>().Single());
		}
	}
}

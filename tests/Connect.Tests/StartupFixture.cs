using System;
using System.Collections.Generic;
using System.IO;
using Connect.Startup;
using Connect.UnityBridge;
using Connect.UnityBridge.Provider;
using Firebase.Messaging;
using UniRx;

namespace Connect.Tests
{
	/// <summary>
	/// The host's part for the whole test run, done once (StartupScript.Initialize is process-wide):
	/// Initialize with test providers, then Start, against the server stand-in. Call Start() from a
	/// test's constructor or body, not from a static initializer.
	/// </summary>
	public static class StartupFixture
	{
		public const string FirebaseToken = "startup-fixture-token";
		public static readonly AssetBundleProvider Assets = new AssetBundleProvider();
		public static readonly BuildConfiguration BuildConfiguration = new BuildConfiguration { AppName = "Connect", AppVersion = 7, GitBranch = "tests", IsDebugBuild = true };

		/// <summary>The splash image the device holds before the start: the built-in one, older than the server's.</summary>
		public static string SplashPath => Storage.PersistentFilePath("Resources/splashscreen.png");

		static readonly Lazy<bool> started = new Lazy<bool>(() =>
		{
			_ = ServerFixture.Server;
			File.Copy(Path.Combine(TestEnv.DataPath, "Resources/DefaultTextures/splashscreen_English_mobile.jpg"), SplashPath, true);
			File.SetLastWriteTimeUtc(SplashPath, new DateTime(2000, 1, 1));
			TestLoop.Run(() =>
			{
				StartupScript.Initialize(new InitializationContext
				{
					BuildConfiguration = BuildConfiguration,
					UnityBridgeProviders = new UnityBridgeProviders { FirebaseProvider = new FirebaseProvider(), LoadLevelAssetBundleProvider = Assets }
				});
				StartupScript.Start();
			});
			return true;
		});

		public static void Start() => _ = started.Value;

		class FirebaseProvider : IFirebaseProvider
		{
			public IObservable<string> OnTokenReceived => Observable.Return(FirebaseToken);
			public IObservable<FirebaseMessage> OnMessageReceived { get; } = new Subject<FirebaseMessage>();
		}

		/// <summary>
		/// The host's asset bundle loading: tests set the bundles of each level (none by default) and
		/// send the loading progress into Progress (replaceable; each subscription takes the current one).
		/// </summary>
		public class AssetBundleProvider : ILoadLevelAssetBundleProvider
		{
			public readonly Dictionary<LoadLevel, string[]> Bundles = new Dictionary<LoadLevel, string[]>();
			public Subject<PrefabLoadingProgress> Progress = new Subject<PrefabLoadingProgress>();

			public IDisposable PauseAssetLoading() => Disposable.Empty;
			public IObservable<bool> IsAssetLoadingPaused => Observable.Return(false);
			public IObservable<PrefabLoadingProgress> LoadingProgress => Observable.Defer(() => Progress);
			public string[] GetAssetBundles(LoadLevel loadLevel) => Bundles.TryGetValue(loadLevel, out var names) ? names : new string[0];
		}
	}
}

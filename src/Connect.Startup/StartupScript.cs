/*
 * Boots the client in a fixed order: Initialize wires logging, JSON defaults, device, storage and
 * thread support, registers the Unity-side providers with the injector, prepares the database,
 * translations, background worker and certificate pinning, then hooks Firebase tokens, exception
 * logging and the splash-screen download. Start runs afterwards and calls Initialize on every
 * IInitializePreLogin the injector returns. The nested contract resolver becomes the default for
 * JsonConvert calls, and UnityBridgeProviders carries the providers that InitializationContext
 * supplies.
 */
using System;
using System.IO;
using System.Linq;
using Connect.Common;
using Connect.Common.Interfaces;
using Connect.Configuration;
using Connect.DependencyInjection;
using Connect.Logging;
using Connect.LoggingImpl.Loggers;
using Connect.Networking;
using Connect.Persistence;
using Connect.Persistence.Types;
using Connect.ServerProxy._Generated.WebServices;
using Connect.Startup.ViewModels;
using Connect.ThreadSupport;
using Connect.TranslationImpl;
using Connect.UnityBridge;
using Connect.UnityBridge.Provider;
using Connect.Utilities;
using Connect.Utilities.ExtensionMethods;
using Connect.Utilities.ExtensionMethods.Reactive;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Serialization;
using UniRx;
using ILogger = Connect.Logging.ILogger;

namespace Connect.Startup
{
	public static class StartupScript
	{
		public static void Initialize(InitializationContext context)
		{
			// Stored in Context because the startup log line further down reads the debug flag
			// back from there.
			Context.BuildConfiguration = context.BuildConfiguration;

			Log.MinimumLogLevel = Singleton<GlobalConfiguration>.Instance.LogLevel.Get();
			// Release builds log only to file; other builds also echo to the Unity console.
			if (context.BuildConfiguration.IsReleaseBuild)
				Log.Loggers = new ILogger[] { Singleton<FileLogger>.Instance };
			else
				Log.Loggers = new ILogger[] { Singleton<UnityLogger>.Instance, Singleton<FileLogger>.Instance };

			// A factory, so each default serialization gets fresh settings: enums as strings, the
			// resolver below, and reference loops skipped instead of throwing.
			JsonConvert.DefaultSettings = () => new JsonSerializerSettings
			{
				Converters = { new StringEnumConverter() },
				ContractResolver = new JsonContractResolver(),
				ReferenceLoopHandling = ReferenceLoopHandling.Ignore
			};

			Device.Initialize();
			Storage.Initialize();
			MainThread.Initialize();

			Observable.Timer(TimeSpan.Zero).Subscribe();
			NetworkStatus.IsServerReachable.Take(1).Subscribe();
			// Must precede the Injector.Resolve<IFirebaseProvider> call below, which depends on
			// this registration.
			context.UnityBridgeProviders.RegisterWithInjector();

			Database.Alter(db => { }); // initially Alter the database, might do migrations

			JsonTranslator.Initialize();

			BackgroundWorkerThread.Start();

			TLSHelper.SetupCertificatePinning();

			{
				var firebaseProvider = Injector.Resolve<IFirebaseProvider>();
				var sessionWebService = Injector.Resolve<SessionWebService>();
				// Every token the provider reports is chained into a session refresh on the
				// server.
				firebaseProvider.OnTokenReceived.Then(s => sessionWebService.RefreshFirebaseToken(s)).Subscribe();
			}

			// Keeps desktop builds running when the window loses focus.
			UnityEngine.Application.runInBackground = !Device.IsMobile;

			Log.Information("Client started on {model} {type} (DebugBuild = {isDebugBuild})", Device.Model, Device.Type, Context.BuildConfiguration.IsDebugBuild);

			AppDomain.CurrentDomain.UnhandledException += (sender, args) =>
			{
				Log.Error("Unhandled Exception: {ex}", args.ExceptionObject);
			};

			Log.Verbose("Registering Exception Handler");

			// Forwards Unity's own log output into the app log, except while not playing and for
			// messages UnityLogger.EatLogMessage claims.
			UnityEngine.Application.logMessageReceived += (logString, stackTrace, logType) =>
			{
				if (!UnityEngine.Application.isPlaying)
					return;

				if (UnityLogger.EatLogMessage(logString))
					return;

				LogLevel logLevel;
				// Error, Assert and Exception map to Error, Warning to Warning, plain Log to
				// Verbose; any other LogType throws.
				switch (logType) {
				case UnityEngine.LogType.Error:
				case UnityEngine.LogType.Assert:
				case UnityEngine.LogType.Exception: {
					logLevel = LogLevel.Error;
					break;
				}
				case UnityEngine.LogType.Warning: {
					logLevel = LogLevel.Warning;
					break;
				}
				case UnityEngine.LogType.Log: {
					logLevel = LogLevel.Verbose;
					break;
				}
				default: {
					throw new ArgumentOutOfRangeException(nameof(logType), logType, null);
				}
				}

				Observable.NextFrame().Subscribe(_ =>
				{
					// we delay this so the MainThread -> BackgroundThread dispatch has a chance to set up the MyThread.Define...()
					// otherwise we can't log them since our logging requires those to know a ThreadContext
					Log.LogInternal(logLevel, logString, new UnityLogData { LogType = logType, StackTrace = stackTrace });
				});
			};

			// The result is discarded here; Start resolves them again and calls Initialize on
			// each.
			Injector.ResolveAll<IInitializePreLogin>();

			// Setup Splashscreen
			{
				var texturePath = SplashScreen.BackgroundTexturePath;
				// A missing local file counts as DateTime.MinValue, so any real server date
				// triggers a download.
				var localTime = File.Exists(texturePath) ? new FileInfo(texturePath).LastWriteTimeUtc : DateTime.MinValue;
				var language = Singleton<GlobalConfiguration>.Instance.SelectedLanguage.Get();
				// Only German is kept; every other language falls back to English.
				if (language != "Deutsch")
					language = "English";
				var platform = "pc";
				if (UnityEngine.Application.isMobilePlatform)
					platform = "mobile";
				// For example an English mobile client asks for
				// static/Resources/SplashScreen/splashscreen_English_mobile.jpg.
				var url = Singleton<GlobalConfiguration>.Instance.ConnectServer.MakeURL($"static/Resources/SplashScreen/splashscreen_{language}_{platform}.jpg");

				// A failed date lookup yields DateTime.MinValue, which is never later than
				// localTime, so errors skip the download; otherwise the file is fetched only when
				// the server copy is newer.
				FileDownload.GetLastModifiedTime(url)
							.Catch((Exception ex) => Extensions.YieldObservable(DateTime.MinValue))
							.Where(cloudTime => cloudTime > localTime)
							.Then(_ => FileDownload.Start(url, texturePath))
							.Subscribe();
			}
		}

		/// <summary>
		/// Expects Initialize to have run first, since that fills the injector and sets up logging
		/// and storage.
		/// </summary>
		public static void Start()
		{
			Injector.ResolveAll<IInitializePreLogin>().ForEach(x => x.Initialize());
		}

		public class JsonContractResolver : DefaultContractResolver
		{
			protected override System.Collections.Generic.IList<JsonProperty> CreateProperties(Type type, MemberSerialization memberSerialization)
			{
				// Types from UnityEngine namespaces serialize with no properties; a null namespace
				// counts as not Unity.
				if (type.Namespace?.StartsWith("UnityEngine") ?? false) {
					return new System.Collections.Generic.List<JsonProperty>();
				}

				var properties = base.CreateProperties(type, memberSerialization);

				// Matched by simple name, so any type called FileDTO loses its Content property in
				// JSON.
				if (type.Name == "FileDTO") {
					properties = properties.Where(x => x.PropertyName != "Content").ToList();
				}

				return properties;
			}
		}
	}

	public class UnityBridgeProviders
	{
		public IAudioClipProvider AudioClipProvider;
		public IContactColorsProvider ContactColorsProvider;
		public IContactSpritesProvider ContactSpritesProvider;
		public IFirebaseProvider FirebaseProvider;
		public IFocusObjectProvider FocusObjectProvider;
		public IGameSpritesProvider GameSpritesProvider;
		public IHardwareButtonProvider HardwareButtonProvider;
		public ILoadLevelAssetBundleProvider LoadLevelAssetBundleProvider;
		public IMobileKeyboardProvider MobileKeyboardProvider;
		public INativePluginMessageProvider NativePluginMessageProvider;
		public INetworkSpriteProvider NetworkSpriteProvider;
		public INotificationCountSpriteProvider NotificationCountSpriteProvider;
		public IProfilePlaceholderProvider ProfilePlaceholderProvider;

		/// <summary>
		/// Each field is registered as it stands, so every provider should be set before Initialize
		/// calls this.
		/// </summary>
		internal void RegisterWithInjector()
		{
			Injector.RegisterInstance(AudioClipProvider);
			Injector.RegisterInstance(ContactColorsProvider);
			Injector.RegisterInstance(ContactSpritesProvider);
			Injector.RegisterInstance(FirebaseProvider);
			Injector.RegisterInstance(FocusObjectProvider);
			Injector.RegisterInstance(GameSpritesProvider);
			Injector.RegisterInstance(HardwareButtonProvider);
			Injector.RegisterInstance(LoadLevelAssetBundleProvider);
			Injector.RegisterInstance(MobileKeyboardProvider);
			Injector.RegisterInstance(NativePluginMessageProvider);
			Injector.RegisterInstance(NetworkSpriteProvider);
			Injector.RegisterInstance(NotificationCountSpriteProvider);
			Injector.RegisterInstance(ProfilePlaceholderProvider);
		}
	}
}

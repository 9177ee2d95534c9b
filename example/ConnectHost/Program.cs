// The example host: does Unity's part for the Connect client (DESIGN.md section 4). It plays an
// Android device, sets the engine stand-in's paths, hands the app its providers and device plugins,
// starts it, resolves what the scene would inject and runs the frame loop; the console is the view.
// Usage: ConnectHost <server port>  (or CONNECT_SERVER_PORT); persistent data in CONNECT_HOST_DATA,
// by default <local application data>/ConnectHost; the device's own number in CONNECT_DEVICE_NUMBER.
using System;
using System.IO;
using System.Threading;
using Connect.Configuration;
using Connect.DependencyInjection;
using Connect.GUISupport;
using Connect.NativePluginInteraction.Messages;
using Connect.NativePluginInteraction.Plugins;
using Connect.ScreenSpace;
using Connect.Startup;
using Connect.UnityBridge;
using UniRx;
using UnityEngine;

namespace ConnectHost
{
	static class Program
	{
		static void Main(string[] args)
		{
			var port = args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable("CONNECT_SERVER_PORT");
			if (string.IsNullOrEmpty(port)) {
				Console.WriteLine("Usage: ConnectHost <port of the Connect server stand-in on localhost>");
				return;
			}
			var persistent = Environment.GetEnvironmentVariable("CONNECT_HOST_DATA")
				?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "ConnectHost");
			Directory.CreateDirectory(persistent);
			Application.dataPath = AppContext.BaseDirectory.TrimEnd('/', '\\');
			Application.persistentDataPath = persistent;
			Console.WriteLine($"Persistent data: {persistent}");

			// config.yaml in the persistent folder points the app at the server stand-in, stickers too.
			var server = GlobalConfiguration.Instance.ConnectServer;
			server.Protocol.Set("http");
			server.URL.Set("localhost");
			server.Port.Set(port);
			GlobalConfiguration.Instance.StickerServer.Set(server.MakeURL("static/"));

			// The device plugins, as the Android build registers them.
			var sms = new AndroidSMSPlugin();
			Injector.RegisterInstance(new AndroidUpdatePlugin());
			Injector.RegisterInstance(sms);
			Injector.RegisterInstance(new AndroidPhonePlugin { PhoneNumber = Environment.GetEnvironmentVariable("CONNECT_DEVICE_NUMBER") });
			Injector.RegisterInstance(new AndroidToastPlugin());
			Injector.RegisterInstance<Connect.MediaGallery.IMediaGalleryService>(new AndroidGalleryPlugin());

			var providers = new HostProviders();
			var loadLevels = new LoadLevelProvider();
			StartupScript.Initialize(new InitializationContext
			{
				BuildConfiguration = new BuildConfiguration { AppName = "Connect", AppVersion = 1, GitBranch = "example", IsDebugBuild = true, IsReleaseBuild = false },
				UnityBridgeProviders = new UnityBridgeProviders
				{
					AudioClipProvider = providers,
					ContactColorsProvider = providers,
					ContactSpritesProvider = providers,
					FirebaseProvider = providers,
					FocusObjectProvider = providers,
					GameSpritesProvider = providers,
					HardwareButtonProvider = providers,
					LoadLevelAssetBundleProvider = loadLevels,
					MobileKeyboardProvider = providers,
					NativePluginMessageProvider = providers,
					NetworkSpriteProvider = providers,
					NotificationCountSpriteProvider = providers,
					ProfilePlaceholderProvider = providers,
				}
			});

			StartupScript.Start();

			// What the scene injects: its view stacks, shown by the console.
			var view = new ConsoleView(new ViewStack[]
			{
				Injector.Resolve<ScreenSpaceViewStack>(),
				Injector.Resolve<Connect.Notebook.NotebookViewStack>(),
				Injector.Resolve<Connect.Clock.ClockViewStack>(),
			});
			Injector.Resolve<Connect.Clock.TimeState>();

			var quit = false;
			new Thread(() =>
			{
				for (var line = Console.ReadLine(); line != null && line.Trim() != "quit"; line = Console.ReadLine()) {
					var typed = line;
					// "sms <sender> <text>" is an SMS the device receives; any other line goes to the view.
					var words = typed.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
					if (words.Length == 3 && words[0] == "sms")
						MainThreadDispatcher.Post(() => sms.IncomingSMS.OnNext(new SMSMessage { Address = words[1], Body = words[2] }));
					else
						MainThreadDispatcher.Post(() => view.Input(typed));
				}
				quit = true;
			}) { IsBackground = true }.Start();
			view.Input("help");

			// The frame loop, about 60 frames a second.
			var clock = System.Diagnostics.Stopwatch.StartNew();
			while (!quit) {
				var frameStart = clock.Elapsed;
				try {
					MainThreadDispatcher.Pump();
					loadLevels.Update();
					view.Update();
				} catch (Exception e) {
					Debug.LogException(e);
				}
				var rest = TimeSpan.FromSeconds(1.0 / 60) - (clock.Elapsed - frameStart);
				if (rest > TimeSpan.Zero)
					Thread.Sleep(rest);
			}
		}
	}
}

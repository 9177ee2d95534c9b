/*
 * Tests the auto updater through the injector, with the APK downloaded from the test server.
 * Internal updater types are reached by name through reflection. Two IAppUpdateListener types are
 * emitted at run time so the initializer has listeners to notify, each call landing in the static
 * told list. The download test switches reachability between carrier data and LAN to steer the
 * Wi-Fi-only rule, and restores the settings and files it touches in finally blocks.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using Connect.AutoUpdater;
using Connect.AutoUpdater.ViewModels;
using Connect.Common.Interfaces;
using Connect.DependencyInjection;
using Connect.Logging;
using Connect.NativePluginInteraction.Plugins;
using Connect.Networking;
using Connect.Settings;
using Connect.ThreadSupport;
using Connect.UnityBridge;
using Connect.UnityBridge.Provider;
using ConnectServer;
using UniRx;
using UnityEngine;
using Xunit;

namespace Connect.Tests
{
	/// <summary>The auto updater (Connect.AutoUpdater) as the program joins it, downloading from the server stand-in.</summary>
	public class UpdaterTests
	{
		/// <summary>
		/// Static because emitted listeners reach it only through the static Tell; each test that
		/// reads it clears it first.
		/// </summary>
		static readonly List<(int Listener, int Previous, int Current)> told = new List<(int, int, int)>();

		/// <summary>Called by the listeners below.</summary>
		public static void Tell(int listener, int previous, int current) => told.Add((listener, previous, current));

		/// <summary>
		/// The app holds no IAppUpdateListener, and the injector finds them only in assemblies named
		/// Connect.Module*: two listeners are emitted into such an assembly, each reporting to Tell.
		/// </summary>
		static UpdaterTests()
		{
			// Run access only: the assembly lives in memory and is never saved.
			var module = AssemblyBuilder.DefineDynamicAssembly(new AssemblyName("Connect.Module.UpdaterTestListeners"), AssemblyBuilderAccess.Run)
				.DefineDynamicModule("Listeners");
			for (var i = 0; i < 2; i++) {
				var type = module.DefineType("Listener" + i, TypeAttributes.Public | TypeAttributes.Class);
				type.AddInterfaceImplementation(typeof(IAppUpdateListener));
				// Public, virtual and new-slot is how an implicit interface implementation is
				// emitted; Final seals it.
				var method = type.DefineMethod(nameof(IAppUpdateListener.OnAppUpdated),
					MethodAttributes.Public | MethodAttributes.Virtual | MethodAttributes.Final | MethodAttributes.HideBySig | MethodAttributes.NewSlot,
					typeof(void), new[] { typeof(int), typeof(int) });
				var il = method.GetILGenerator();
				// Argument 0 is the instance, so the call passes the listener's index i, then the
				// two ints: Listener1 called with (6, 7) calls Tell(1, 6, 7).
				il.Emit(OpCodes.Ldc_I4, i);
				il.Emit(OpCodes.Ldarg_1);
				il.Emit(OpCodes.Ldarg_2);
				il.Emit(OpCodes.Call, typeof(UpdaterTests).GetMethod(nameof(Tell)));
				il.Emit(OpCodes.Ret);
				type.DefineDefaultConstructor(MethodAttributes.Public);
				type.CreateType();
			}
		}

		public UpdaterTests()
		{
			StartupFixture.Start();
		}

		static string UpdaterPath(string name) => Storage.PersistentFilePath("Updater/" + name);
		/// <summary>
		/// With the fixture's configuration this is Updater/Connect.apk, and the version is 7.
		/// </summary>
		static string APKPath => UpdaterPath(Context.BuildConfiguration.AppName + ".apk");
		static int Version => Context.BuildConfiguration.AppVersion;

		/// <summary>An internal type of the auto updater, as the injector gives it.</summary>
		static T Resolve<T>(string typeName)
		{
			// throwOnError makes a wrong name fail at once; Type.EmptyTypes selects the
			// parameterless Resolve overload, which is closed over the found type and invoked on
			// the frame loop.
			var type = typeof(IAutoUpdaterService).Assembly.GetType(typeName, true);
			var resolve = typeof(Injector).GetMethod(nameof(Injector.Resolve), Type.EmptyTypes).MakeGenericMethod(type);
			return TestLoop.Run(() => (T)resolve.Invoke(null, null));
		}

		[Fact]
		public void Initialize_TellsEveryListenerAfterAnUpdate_OnlyThen()
		{
			var initializer = Resolve<IInitializePreLogin>("Connect.AutoUpdater.Internal.Initializer");
			File.Delete(UpdaterPath("previousVersion"));
			told.Clear();

			TestLoop.Run(initializer.Initialize);
			Assert.Empty(told);

			// A stored older version marks a completed update: both listeners get (previous,
			// current), here (6, 7), in no fixed order, hence the sort; the marker and the
			// installed APK are then removed.
			File.WriteAllText(UpdaterPath("previousVersion"), (Version - 1).ToString());
			File.WriteAllText(APKPath, "installed");
			TestLoop.Run(initializer.Initialize);

			Assert.Equal(new[] { (0, Version - 1, Version), (1, Version - 1, Version) }, told.OrderBy(t => t.Listener));
			Assert.False(File.Exists(UpdaterPath("previousVersion")));
			Assert.False(File.Exists(APKPath));
		}

		[Fact]
		public void UpdateScreen_WaitsForWifi_FollowsTheDownload_BacksUpInstalls_CancelSuspendsAndStopsTheDownload_FailedDownloadInstallsNothing()
		{
			var settings = TestLoop.Run(Injector.Resolve<AppSettings>);
			TestLoop.PumpUntil(() => settings.SettingsAreLoaded.Value);
			var plugin = TestLoop.Run(Injector.Resolve<AndroidUpdatePlugin>);
			var updates = new List<UpdateType>();
			TestLoop.Run(() => Injector.Resolve<IAutoUpdaterService>().Update.Subscribe(updates.Add));
			Assert.Equal(UpdateType.None, updates.First());

			var served = Path.Combine(ConnectServerApp.WebRoot, "static", Context.BuildConfiguration.AppName + ".apk");
			var apk = File.ReadAllBytes(served);
			// Removing the updater folder keeps any earlier APK, marker or backup out of the
			// assertions.
			if (Directory.Exists(UpdaterPath("")))
				Directory.Delete(UpdaterPath(""), true);

			var onlyWifi = settings.DownloadOnlyWithWIFI.Value;
			try {
				TestLoop.Run(() => settings.DownloadOnlyWithWIFI.Value = true);
				Application.internetReachability = NetworkReachability.ReachableViaCarrierDataNetwork;
				TestLoop.PumpUntil(() => !NetworkStatus.HasWIFI.Value);

				// The builder is a nested type, so its name uses '+'; Build is invoked by
				// reflection.
				var builder = Resolve<object>("Connect.AutoUpdater.ViewModels.UpdateInProgress+Builder");
				UpdateInProgress Build() => TestLoop.Run(() => (UpdateInProgress)builder.GetType().GetMethod("Build").Invoke(builder, null));
				var screen = Build();
				var shown = new List<(string Text, float Progress)>();
				// Each status text is paired with the bar's value at that moment, so the order of
				// progress values can be checked.
				TestLoop.Run(() => screen.StatusText.Subscribe(text => shown.Add((text, screen.ProgressBar.Value.Value))));

				// While only carrier data is reachable, twenty frames pass with no status and no
				// APK file.
				TestLoop.Pump(20);
				Assert.Empty(shown);
				Assert.False(File.Exists(APKPath));

				Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
				// Switching to LAN lets the download run; it ends when the plugin is asked to
				// install the APK path.
				TestLoop.PumpUntil(() => plugin.RequestedAPKPath == APKPath);

				Assert.Equal(apk, File.ReadAllBytes(APKPath));
				Assert.Equal($"Downloading Update... {new FileDownload.Progress(apk.Length, apk.Length)}", shown.Last().Text);
				Assert.Equal(1f, shown.Last().Progress);
				// Progress values never go down: sorting them leaves the list unchanged.
				Assert.Equal(shown.Select(s => s.Progress).OrderBy(p => p), shown.Select(s => s.Progress));
				// Before installing, the current version is written as the marker and the database
				// files are copied to Backups/7.
				Assert.Equal(Version.ToString(), File.ReadAllText(UpdaterPath("previousVersion")));
				Assert.Equal(Directory.GetFiles(Storage.PersistentFilePath("Database")).Select(Path.GetFileName).OrderBy(n => n),
					Directory.GetFiles(UpdaterPath($"Backups/{Version}")).Select(Path.GetFileName).OrderBy(n => n));
				Assert.Contains("connect.db", Directory.GetFiles(UpdaterPath($"Backups/{Version}")).Select(Path.GetFileName));

				TestLoop.Run(() => screen.CancelCommand.Execute());
				Assert.Equal(UpdateType.Background, updates.Last());

				// Cancelled before Wi-Fi came: that download never runs; one started beside it installs alone.
				Application.internetReachability = NetworkReachability.ReachableViaCarrierDataNetwork;
				TestLoop.PumpUntil(() => !NetworkStatus.HasWIFI.Value);
				using (var log = new LogCapture()) {
					var cancelled = Build();
					var cancelledShown = new List<string>();
					TestLoop.Run(() => {
						cancelled.StatusText.Subscribe(cancelledShown.Add);
						cancelled.CancelCommand.Execute();
					});
					Build();
					Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
					TestLoop.PumpUntil(() => log.Lines.Any(l => l.Text.StartsWith("Install APK")));
					Assert.Empty(cancelledShown);
					Assert.Single(log.Lines, l => l.Text.StartsWith("Install APK"));
					Assert.DoesNotContain(log.Lines, l => l.Level == LogLevel.Error);
				}

				File.Delete(UpdaterPath("previousVersion"));
				// Moving the served APK away makes the download fail; it is moved back in finally
				// even when an assertion fails. After the failure no install is logged and no
				// version marker is written.
				File.Move(served, served + ".away");
				try {
					using (var log = new LogCapture()) {
						Build();
						TestLoop.PumpUntil(() => log.Lines.Any(l => l.Level == LogLevel.Error));
						Assert.DoesNotContain(log.Lines, l => l.Text.StartsWith("Install APK"));
					}
				} finally {
					File.Move(served + ".away", served);
				}
				Assert.False(File.Exists(UpdaterPath("previousVersion")));
			} finally {
				// Reachability is a shared static and the Wi-Fi setting is shared with other
				// tests, so both are put back along with the updater files.
				Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
				TestLoop.Run(() => settings.DownloadOnlyWithWIFI.Value = onlyWifi);
				File.Delete(UpdaterPath("previousVersion"));
				File.Delete(APKPath);
			}
		}
	}
}

/*
 * Downloads a new APK of the app, installs it through the Android plugin, and runs version
 * migrations on the next launch. DownloadUpdate gates the transfer on Wi-Fi settings and, once it
 * completes, calls PreUpdate to write a version marker and back up the database before installing.
 * CheckPostUpdate later finds that marker, passes the old and new version to every resolved
 * IAppUpdateListener, then deletes the marker and the APK. Update replays a stream seeded with
 * None, and Suspend pushes Background into it.
 */
using System.IO;
using Connect.Common.Interfaces;
using Connect.Configuration;
using Connect.DependencyInjection;
using Connect.Logging;
using Connect.Networking;
using Connect.NativePluginInteraction.Plugins;
using Connect.Settings;
using Connect.Utilities;
using Connect.Utilities.ExtensionMethods;
using Connect.Utilities.ExtensionMethods.Reactive;
using Connect.UnityBridge;
using UniRx;
using Zenject;
using static Connect.Networking.FileDownload;
using System;

namespace Connect.AutoUpdater.Internal
{
    internal class AutoUpdaterService : IAutoUpdaterService
    {
        public IObservable<UpdateType> Update => _update;

        /// <summary>
        /// A replay subject, so a late subscriber such as the Initializer still receives the seeded
        /// value and any Background pushed by Suspend.
        /// </summary>
        private readonly ReplaySubject<UpdateType> _update =
            CheckForUpdates().ToReplaySubject();

        [Inject] private AppSettings AppSettings;
        [InjectOptional] private AndroidUpdatePlugin AndroidUpdatePlugin;

        public void Suspend()
        {
            _update.OnNext(UpdateType.Background);
        }

        private static IObservable<UpdateType> CheckForUpdates()
        {
            return Observable.Return(UpdateType.None);
        }

        private string UpdateAPKFilePath =>
            Storage.PersistentFilePath($"Updater/{Context.BuildConfiguration.AppName}.apk");

        private string PreUpdateVersionFilePath => Storage.PersistentFilePath("Updater/previousVersion");

        private void PreUpdate()
        {
            File.WriteAllText(PreUpdateVersionFilePath, Context.BuildConfiguration.AppVersion.ToString());
            // Backs up the database folder under the current version, e.g. version 42 copies into
            // Updater/Backups/42/.
            FileUtils.CopyDirectoryContents(Storage.PersistentFilePath("Database/"),
                Storage.PersistentFilePath($"Updater/Backups/{Context.BuildConfiguration.AppVersion}/"));
        }

        public void CheckPostUpdate()
        {
            if (!File.Exists(PreUpdateVersionFilePath)) return;
            // Throws if the marker text isn't an integer. Listeners run before the deletes, so if
            // one throws, the marker survives and the migration is tried again on the next launch.
            var previousVersion = int.Parse(File.ReadAllText(PreUpdateVersionFilePath));
            var currentVersion = Context.BuildConfiguration.AppVersion;
            Log.Information($"Applying Migration from {previousVersion} to {currentVersion}");
            Injector.ResolveAll<IAppUpdateListener>()
                .ForEach(x => x.OnAppUpdated(previousVersion, currentVersion));
            File.Delete(PreUpdateVersionFilePath);
            File.Delete(UpdateAPKFilePath);
        }

        public ReactiveProperty<Progress> DownloadUpdate()
        {
            var url =
                GlobalConfiguration.Instance.ConnectServer.MakeURL($"static/{Context.BuildConfiguration.AppName}.apk");

            var canDownload = NetworkStatus.HasWIFI
                .CombineLatest(AppSettings.DownloadOnlyWithWIFI,
                    (hasWifi, onlyWifi) =>
                    {
                        // Allowed on Wi-Fi, or on any network when the Wi-Fi-only setting is off;
                        // e.g. no Wi-Fi with the setting on gives false.
                        if (hasWifi || !onlyWifi) return true;

                        return false;
                    }).ToReactiveProperty();

            return FileDownload.Start(url, UpdateAPKFilePath, canDownload)
                .DoOnCompleted(() =>
                {
                    // The marker and backup must exist before installing, because the new version
                    // reads the marker in CheckPostUpdate.
                    PreUpdate();
                    AndroidUpdatePlugin.InstallAPK(UpdateAPKFilePath);
                })
                .CatchIgnore((Exception ex) => Log.Error(ex))
                .ToReactiveProperty();
        }
    }
}

/*
 * Builds the view model for the startup loading screen, where a Builder wires injected services to
 * a few shared reactive flags: force download, check due, downloading and failed. Build creates
 * these flags once and passes the same instances to every helper, so the download loop, the status
 * text and the mobile-data button all react to one state. Download progress flows from
 * AssetLoaderService through a subject into the status text and the Wi-Fi check. Failures raise a
 * counter in AppSettings that picks the failure message, and a global flag about the options
 * screen chooses the background and overlay text.
 */
using System;
using Connect.Configuration;
using Connect.Files;
using Connect.GUISupport;
using Connect.GUISupport.FormElements;
using Connect.Settings;
using Connect.Startup;
using Connect.Translation;
using Connect.UnityBridge;
using Connect.UnityBridge.Provider;
using Connect.Utilities;
using Connect.Utilities.ExtensionMethods.Reactive;
using UniRx;
using UnityEngine;
using Connect.AssetLoader;
using Inject = Zenject.InjectAttribute;
using GameObject = UnityEngine.GameObject;
using System.Linq;
using Connect.Networking;
using Random = UnityEngine.Random;

namespace Connect.ScreenSpace.ViewModels {
    /// <summary>
    /// Every member is set once in the constructor; the class only exposes the streams and form
    /// elements the view binds to.
    /// </summary>
    public class LoadingScreen : ViewModel {
        public LoadingScreen (
            ReactiveCommand openOptionsCommand,
            IReadOnlyReactiveProperty<Texture2D> backgroundTexture,
            IReadOnlyReactiveProperty<string> progressText,
            FormElementProgressBar progressBar,
            FormElementLabelButton forcePatchButton,
            IObservable<string> textureOverlayLocalizedText,
            IObservable<string> settingsButtonText
        ) {
            OpenOptionsCommand = openOptionsCommand;
            BackgroundTexture = backgroundTexture;
            ProgressText = progressText;
            ProgressBar = progressBar;
            ForcePatchButton = forcePatchButton;
            TextureOverlayLocalizedText = textureOverlayLocalizedText;
            SettingsButtonText = settingsButtonText;
        }

        public ReactiveCommand OpenOptionsCommand { get; }
        public IReadOnlyReactiveProperty<Texture2D> BackgroundTexture { get; }
        public IReadOnlyReactiveProperty<string> ProgressText { get; }

        public FormElementProgressBar ProgressBar { get; }
        public FormElementLabelButton ForcePatchButton { get; }

        public IObservable<string> TextureOverlayLocalizedText { get; }
        public IObservable<string> SettingsButtonText { get; }

        /// <summary>
        /// The fields are filled by Zenject injection, so Build must not run before the builder has
        /// been injected.
        /// </summary>
        internal class Builder {
            [Inject] ILoadLevelAssetBundleProvider LoadLevelAssetBundleProvider;
            [Inject] IAssetLoaderService AssetLoaderService;
            [Inject] ScreenSpaceViewStack ScreenSpaceViewStack;
            [Inject] LoadingOptions.Builder LoadingOptionsBuilder;
            [Inject] AppSettings appSettings;

            public LoadingScreen Build () {
                var forceDownload = new ReactiveProperty<bool>(false);
                var isDownloading = new ReactiveProperty<bool>(false);
                // Because the check flag starts true, the first check and download begin one frame
                // after the loop is wired, without waiting for HasDownloadedRelevantAssets.
                var checkForDownloads = new ReactiveProperty<bool>(true);

                var downloadFailed = new ReactiveProperty<bool>(false);
                var downloadProgress = BuildDownloadProgress(forceDownload, checkForDownloads, isDownloading, downloadFailed);
                // This stays false until the first progress value and then holds the status of the
                // latest report, which drives the mobile-data button.
                var noWIFIError = downloadProgress
                    .Select(p => p.DownloadError == DownloadProgress.ErrorType.NoWIFI)
                    .ToReactiveProperty(false);

                return new LoadingScreen(
                    CreateOpenOptionsCommand(),
                    LoadBackground(),
                    CreateProgressText(downloadFailed, checkForDownloads, isDownloading, downloadProgress),
                    new FormElementProgressBar(),
                    CreateForcePatchButton(forceDownload, downloadProgress, noWIFIError),
                    CreateTextureOverlayLocalizedText(),
                    CreateSettingsButtonText()
                );
            }

            /// <summary>
            ///  Builds an observable which returns the download progress
            /// </summary> 
            private IObservable<DownloadProgress> BuildDownloadProgress (ReactiveProperty<bool> forceDownload, ReactiveProperty<bool> checkForDownloads, ReactiveProperty<bool> isDownloading, ReactiveProperty<bool> downloadFailed) {
                var progressSubject = new Subject<DownloadProgress>();
                
                // Forcing raises the check flag again, so a forced request leads to a new check.
                forceDownload.WhereTrue().Subscribe(_ => checkForDownloads.Value = true);
                
                // A due check starts the download of the missing assets one frame later (DelayFrame(1)
                // keeps the flags from being written while CombineLatest is still emitting from them);
                // pressing the mobile-data button switches to a download that does not wait for Wi-Fi.
                checkForDownloads.CombineLatest(isDownloading, (check, downloading) => check && !downloading).WhereTrue().DelayFrame(1).Subscribe(_ => {
                    checkForDownloads.Value = false;
                    isDownloading.Value = true;
                    // Switch disposes the running download whenever forceDownload emits, and
                    // starts DownloadRelevantAssets with the new value; the property also emits
                    // its current value on subscribe, which starts the first download.
                    forceDownload.Select(force => AssetLoaderService.DownloadRelevantAssets(force).DoOnCompleted(() => isDownloading.Value = false)).Switch()
                        .Subscribe(progressSubject.OnNext, e => {
                            downloadFailed.Value = true;
                            // The counter lives in AppSettings and is read by BuildProgressText to
                            // choose between the two failure messages.
                            appSettings.PatchingFailedBefore.Value++;
                            isDownloading.Value = false;
                        });
                });
                // If the relevant assets are not yet downloaded, another check is requested.
                AssetLoaderService.HasDownloadedRelevantAssets().WhereFalse().Subscribe(_ => checkForDownloads.Value = true);
                
                // The subject only gets OnNext calls, because errors are handled in the callback
                // above, so subscribers never see an error or completion from it; as a hot
                // subject, it does not replay values to late subscribers.
                return progressSubject;
            }

            /// <summary>
            /// If the app has ever been to the LoadingOptions scene, load the app background, otherwise the default one.
            /// </summary>
            internal static IReadOnlyReactiveProperty<Texture2D> LoadBackground() => Device.IsMobile
                ? Singleton<GlobalConfiguration>.Instance.HasEverOpenedLoadingOptions.Get()
                            ? PhoneBackground.Texture
                            : TextureUtils.LoadFromAsset("DefaultTextures/settings_hint_screen_mobile_background").ToReactiveProperty()
                : Singleton<GlobalConfiguration>.Instance.HasEverOpenedLoadingOptions.Get()
                ? NotebookBackground.Texture
                : TextureUtils.LoadFromAsset("DefaultTextures/settings_hint_screen_pc_background").ToReactiveProperty();

            /// <summary>
            /// Setting the flag after loading the options screen only affects later Build calls,
            /// because LoadBackground and the overlay text read the flag only while building.
            /// </summary>
            private ReactiveCommand CreateOpenOptionsCommand () => Command.Create(() => {
                ScreenSpaceViewStack.Load(LoadingOptionsBuilder.Build());
                Singleton<GlobalConfiguration>.Instance.HasEverOpenedLoadingOptions.Set(true);
            });

            /// <summary>
            /// A failure wins over everything; otherwise the download text is shown while a check
            /// or a download is under way, and the level-loading text after that. The counter is
            /// read when this runs and is not one of the combined sources, so the text only updates
            /// when one of the combined sources changes. Example: after the first failure the
            /// counter is 1, below 2, which gives the plain failure text; from the second failure
            /// on it is 2 or more, which gives the "once more" text.
            /// </summary>
            private string BuildProgressText(bool fail, bool check, bool downloading, string downloadProgressText, string loadingProgressText) {
                if (fail) {
                    if (appSettings != null && appSettings.PatchingFailedBefore != null) {
                        if (appSettings.PatchingFailedBefore.Value < 2)
                            return Translator.tr("R.FailedToDownloadAssets");
                        if (appSettings.PatchingFailedBefore.Value < 3) {
                            return Translator.tr("R.FailedToDownloadAssetsOnceMore");
                        }
                        return Translator.tr("R.FailedToDownloadAssetsOnceMore");
                    }
                    // Missing settings fall back to the plain failure text.
                    return Translator.tr("R.FailedToDownloadAssets");
                }
                if (check || downloading) {
                    return downloadProgressText;
                }
                return loadingProgressText;
            }
            
            /// <summary>
            /// Once the options screen has been opened, the overlay text is empty; otherwise it is
            /// the mobile or PC hint. This is chosen once, when the screen is built.
            /// </summary>
            internal static IObservable<string> CreateTextureOverlayLocalizedText() => Singleton<GlobalConfiguration>.Instance.HasEverOpenedLoadingOptions.Get()
                ? Connect.Utilities.ExtensionMethods.Reactive.Extensions.YieldObservable("")
                : Application.isMobilePlatform
                    ? Translator.rtr ("Startup.OpenOptionsOverlayTextMobile")
                    : Translator.rtr ("Startup.OpenOptionsOverlayTextPC");

            internal static IObservable<string> CreateSettingsButtonText() => Application.isMobilePlatform
                ? Translator.rtr ("Startup.SettingsBackButton")
                : Translator.rtr ("Startup.SettingsEscButton");

            internal IReadOnlyReactiveProperty<string> CreateProgressText(ReactiveProperty<bool> downloadFailed, ReactiveProperty<bool> checkForDownloads, ReactiveProperty<bool> isDownloading, IObservable<DownloadProgress> downloadProgress) {
                var downloadProgressText = downloadProgress
                    .Select(p => {
                        switch (p.DownloadError) {
                            case DownloadProgress.ErrorType.InQueue:
                                return Translator.tr("R.WaitingForDownloadToStart");
                            case DownloadProgress.ErrorType.NoWIFI:
                                return Translator.tr("R.WaitingForWIFI");
                            case DownloadProgress.ErrorType.NoInternet:
                                return Translator.tr("R.WaitingForInternetConnection");
                            // A null error means a real transfer, so the text shows the formatted
                            // progress; any enum value not listed throws.
                            case null:
                                return Translator.tr("R.DownloadingAssets") + " .. " + p.FormattedProgressLong;
                            default:
                                throw new ArgumentOutOfRangeException();
                        }
                    })
                    .ToReactiveProperty("");

                // A translation that still starts with "Loading." counts as missing, and the
                // generic text is used with the prefab name as its argument. Example: for prefab
                // "Terrain" the key is "Loading.Terrain"; if that comes back unchanged, R.Loading
                // is shown with "Terrain".
                var loadingProgressText = LoadLevelAssetBundleProvider.LoadingProgress
                    .Select(p => Translator.tr("Loading." + p.NextPrefabToLoad).StartsWith("Loading.", StringComparison.Ordinal) ? Translator.tr("R.Loading", p.NextPrefabToLoad) : Translator.tr("Loading." + p.NextPrefabToLoad))
                    .ToReactiveProperty("");

                // Both text properties start as "", so CombineLatest can emit before any download
                // progress or loading progress arrives.
                return downloadFailed.CombineLatest(checkForDownloads, isDownloading, downloadProgressText, loadingProgressText, BuildProgressText)
                    .ToReactiveProperty("");
            }

            /// <summary>
            /// The button is hidden at first. Its visibility then follows AllTrue over the Wi-Fi
            /// error, the server being reachable and no forced download yet. A click hides it and
            /// sets the force flag, which restarts the download through the Switch in
            /// BuildDownloadProgress.
            /// </summary>
            internal FormElementLabelButton CreateForcePatchButton(ReactiveProperty<bool> forceDownload, IObservable<DownloadProgress> downloadProgress, ReactiveProperty<bool> noWIFIError) {
                var labelButton = new FormElementLabelButton(Translator.tr("R.DownloadUsingMobileData"));
                labelButton.ClickCommand.Subscribe(() => {
                    labelButton.Hide();
                    forceDownload.Value = true;
                });
                labelButton.Hide();
                ObservableUtils.AllTrue(
                    noWIFIError,
                    NetworkStatus.IsServerReachable,
                    forceDownload.IsFalse()
                ).Subscribe(labelButton.IsVisible);

                return labelButton;
            }
        }
    }
}

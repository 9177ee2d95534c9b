/*
 * When the app settings first report loaded, pushes three views in sequence onto the "ScreenSpace"
 * stack. First comes the media module loading query, then, from its callback, the home module
 * loading query, and then, from that one's callback, the loading screen. The first-start flag and
 * the device type decide the flag passed to both queries and which settings are changed.
 */
using Connect.DependencyInjection;
using Connect.Settings;
using Connect.UnityBridge;
using Connect.Utilities.ExtensionMethods.Reactive;
using Zenject;

namespace Connect.ScreenSpace
{
    public class ScreenSpaceViewStack : Connect.GUISupport.ViewStack
    {
        [Inject] private Connect.ScreenSpace.ViewModels.LoadingScreen.Builder LoadingScreenBuilder = null;
        [Inject] private Connect.Startup.ViewModels.OptionalModuleLoadingQuery.Builder OptionalModuleLoadingQueryBuilder = null;

        public ScreenSpaceViewStack() : base("ScreenSpace") { }

        /// <summary>
        /// Zenject runs this injected method after field injection, so both builders are set by the
        /// time it runs.
        /// </summary>
        [Inject]
        private void Init()
        {
            var appSettings = Injector.Resolve<AppSettings>();
            appSettings.SettingsAreLoaded.FirstTrue().Subscribe(() =>
            {
                // On a mobile first start, both queries get true, and the flag is cleared only
                // inside the last callback, after the loading screen is loaded.
                if (appSettings.IsFirstStartOnlyUseForModulesDecision.Value && Device.IsMobile)
                {
                    base.Load(OptionalModuleLoadingQueryBuilder.BuildMediaLoadingQueryVM(true, () =>
                        base.Load(OptionalModuleLoadingQueryBuilder.BuildHomeLoadingQueryVM(true, () =>
                            {
                                base.Load(LoadingScreenBuilder.Build());
                                // This runs inside the callback, so the flag is read when the home
                                // query completes rather than at subscription time.
                                if (appSettings.IsFirstStartOnlyUseForModulesDecision.Value)
                                {
                                    appSettings.IsFirstStartOnlyUseForModulesDecision.Value = false;
                                }
                            }
                        ))
                    ));
                }
                else if (appSettings.IsFirstStartOnlyUseForModulesDecision.Value && !Device.IsMobile)
                {
                    base.Load(OptionalModuleLoadingQueryBuilder.BuildMediaLoadingQueryVM(false, () =>
                        base.Load(OptionalModuleLoadingQueryBuilder.BuildHomeLoadingQueryVM(false, () =>
                            base.Load(LoadingScreenBuilder.Build())
                        ))
                    ));
                    // On a non-mobile first start, both load levels are set to asynchronous and
                    // the flag is cleared right after the media query is loaded, without waiting
                    // for either callback.
                    if (appSettings.IsFirstStartOnlyUseForModulesDecision.Value)
                    {
                        appSettings.LoadLevelHome.Value = Persistence.Entities.LoadLevelLoadType.Asynchronous;
                        appSettings.LoadLevelMedia.Value = Persistence.Entities.LoadLevelLoadType.Asynchronous;
                        appSettings.IsFirstStartOnlyUseForModulesDecision.Value = false;
                    }
                }
                else
                {
                    // Not a first start: the same chain runs with false, and no settings are
                    // changed.
                    base.Load(OptionalModuleLoadingQueryBuilder.BuildMediaLoadingQueryVM(false, () =>
                        base.Load(OptionalModuleLoadingQueryBuilder.BuildHomeLoadingQueryVM(false, () =>
                            base.Load(LoadingScreenBuilder.Build())
                        ))
                    ));
                }
            });
        }
    }
}

using Connect.Account.ViewModels;
using Connect.Common.Interfaces;
using Connect.DependencyInjection;
using Connect.ScreenSpace;
using Connect.Settings;
using Connect.UnityBridge.Provider;
using Connect.Utilities.ExtensionMethods.Reactive;
using UniRx;
using Zenject;

namespace Connect.Account.Internal
{
    /// <summary>
    /// Shows StartPage once the assets have loaded, or clears the screen space when an account was created before.
    /// </summary>
    internal class Initializer : IInitializePreLogin
    {
        [Inject] private AppSettings AppSettings;
        [Inject] private AccountService AccountService;
        [Inject] private ScreenSpaceViewStack ScreenSpaceViewStack;
        [Inject] private StartPage.Builder StartPageBuilder;

        public void Initialize()
        {
            AccountService.RestoreSession();

            // Looked up on each call, so the provider registered last is the one followed.
            Injector.Resolve<ILoadLevelAssetBundleProvider>()
                    .LoadingProgress
                    .Aggregate(Unit.Default, (unit, _) => unit)
                    .ContinueWith(_ => AppSettings.SettingsAreLoaded.FirstTrue())
                    .Subscribe(_ =>
                    {
                        if (!AppSettings.WasLoggedInBefore.Value)
                            ScreenSpaceViewStack.Load(StartPageBuilder.Build());
                        else
                            ScreenSpaceViewStack.Clear();
                    });
        }
    }
}

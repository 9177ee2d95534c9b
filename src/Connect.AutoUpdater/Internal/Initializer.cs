/*
 * Runs pending post-update migrations, then opens the update progress view whenever the service
 * emits Foreground; None and Background are filtered out.
 */
using Connect.Common.Interfaces;
using Connect.AutoUpdater.ViewModels;
using Connect.ScreenSpace;
using Zenject;
using UniRx;

namespace Connect.AutoUpdater.Internal
{
    internal class Initializer : IInitializePreLogin
    {
        [Inject] private AutoUpdaterService AutoUpdaterService;
        [Inject] private ScreenSpaceViewStack ScreenSpaceViewStack;

        [Inject] private UpdateInProgress.Builder UpdateInProgressBuilder;

        public void Initialize()
        {
            // Called before subscribing, so migrations finish before any update view can be
            // loaded.
            AutoUpdaterService.CheckPostUpdate();
            AutoUpdaterService.Update
                .Where(updateType => updateType == UpdateType.Foreground)
                .Subscribe(_ => ScreenSpaceViewStack.Load(UpdateInProgressBuilder.Build()));
        }
    }
}

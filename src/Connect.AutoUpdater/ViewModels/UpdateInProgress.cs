/*
 * Builds the view model for an update in progress: each Build starts a fresh download and shows
 * its progress as status text and as a normalized progress bar. The cancel command disposes the
 * progress property and then calls Suspend, which emits Background, a value the Initializer's
 * filter ignores.
 */
using System;
using Connect.AutoUpdater.Internal;
using Connect.GUISupport;
using Connect.GUISupport.FormElements;
using Connect.Utilities;
using UniRx;
using Zenject;

namespace Connect.AutoUpdater.ViewModels
{
    public class UpdateInProgress : ViewModel
    {
        public UpdateInProgress(IObservable<string> statusText, FormElementProgressBar progressBar,
            ReactiveCommand cancelCommand)
        {
            StatusText = statusText;
            ProgressBar = progressBar;
            CancelCommand = cancelCommand;
        }

        public IObservable<string> StatusText { get; }
        public FormElementProgressBar ProgressBar { get; }
        public ReactiveCommand CancelCommand { get; }

        internal class Builder
        {
            [Inject] private AutoUpdaterService AutoUpdaterService;

            public UpdateInProgress Build()
            {
                var progress = AutoUpdaterService.DownloadUpdate();
                // The text uses the Progress value's own string form and is rebuilt each time the
                // property emits.
                var statusText = progress.Select(p => $"Downloading Update... {p}");

                var progressBar =
                    new FormElementProgressBar(
                        progress.Select(p => p.NormalizedProgress).ToReactiveProperty());

                // Cancelling stops the download, so nothing is installed.
                return new UpdateInProgress(statusText, progressBar,
                    Command.Create(() =>
                    {
                        progress.Dispose();
                        // Background rather than Foreground, so cancelling doesn't reopen this
                        // view.
                        AutoUpdaterService.Suspend();
                    }));
            }
        }
    }
}

/*
 * Runs queued download sets strictly one at a time. Each subscription to DownloadFiles enqueues a
 * Download and tries to start the head of the queue. When a set ends, by success or error, the
 * next one starts. The allow flag follows WIFI availability and the WIFI-only setting.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zenject;
using UniRx;
using Connect.Networking;
using Connect.Settings;
using Connect.Utilities.ExtensionMethods.Reactive;

namespace Connect.Files.Internal
{

internal class FileDownloader
{
	public ReactiveProperty<bool> IsDownloadingAllowed { get; } = new ReactiveProperty<bool>();

	private bool _downloadActive = false;
	private readonly Queue<Download> _queue = new Queue<Download>();

	public IObservable<DownloadProgress> DownloadFiles(Paths[] paths, bool forceDownload)
	{
		return Observable.Create<DownloadProgress>(observer =>
		{
			var cancelable = new ReactiveCancelable();

			_queue.Enqueue(new Download(paths, observer, cancelable,
				IsDownloadingAllowed.Select(b => b || forceDownload)));
			TryStartDownload();
			// Disposing the subscription cancels the set, even while queued.
			return cancelable;
		});
	}

	private void TryStartDownload()
    {
		if (_downloadActive || _queue.Count == 0) return;

		_downloadActive = true;
		_queue.Dequeue()
			.Start()
            .CatchIgnore()
            .DoOnCompleted(() =>
		    {
			    _downloadActive = false;
			    TryStartDownload();
		    })
            .Subscribe();
	}

    [Inject]
	private void ObserveWIFI(AppSettings appSettings) =>
		NetworkStatus.HasWIFI
            .CombineLatest(appSettings.DownloadOnlyWithWIFI, (hasWIFI, onlyWIFI) => hasWIFI || !onlyWIFI)
			.Subscribe(IsDownloadingAllowed);
}

}

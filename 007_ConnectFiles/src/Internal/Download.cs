using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UniRx;
using UnityEngine;
using UnityEngine.Networking;
using Connect.Networking;
using Connect.Utilities.ExtensionMethods.Reactive;

namespace Connect.Files.Internal
{
internal class Download
{
	private int numberOfBundle;

	private readonly Paths[] Paths;
	private readonly IObserver<DownloadProgress> ProgressObserver;

	private readonly ReactiveCancelable Canceled;
	
	private readonly Queue<Paths> OutstandingPaths;

	private readonly Subject<long> OnDataReceived;

	private readonly IObservable<long> BytesDownloaded;
	private readonly IObservable<long> BytesTotal;
	private readonly IObservable<long> BytesPerSecond;

	private readonly ReactiveProperty<DownloadProgress.ErrorType?> DownloadError;

	private readonly ReactiveProperty<bool> WasStarted;

	private IObservable<long> ContentLength(Paths paths)
	{
		var req = UnityWebRequest.Head(paths.RemoteURL);
		return req.Send().AsAsyncOperationObservable()
            .Select(op => req.GetResponseHeader("Content-Length"))
            .Select(long.Parse);
	}

	/// <summary>
	/// Downloads the outstanding paths one by one, resubscribing to itself until the queue is
	/// empty.
	/// </summary>
	private IObservable<Unit> Worker =>
		Observable.Create<Unit>((IObserver<Unit> observer) =>
		{
			if (OutstandingPaths.Count == 0)
			{
				observer.OnCompleted();
				return Disposable.Empty;
			}

			var paths = OutstandingPaths.Dequeue();
		    return DownloadSingleFile(paths)
                .ContinueWith(Worker)
                .Subscribe(observer);
        });

	private IObservable<Unit> DownloadSingleFile(Paths paths)
	{
		// FileMode.Create truncates any earlier temp file, so a retry starts from zero rather than
		// resuming mid-file.
		var fileStream = new FileStream(paths.LocalTempPath, FileMode.Create);
		var networkStream = new Subject<DataSegment>();
		var cancelSingleDownload = new BooleanDisposable();

		var downloadHandler = new DownloadHandler(networkStream, cancelSingleDownload);

        numberOfBundle += 1;

		networkStream
			.DoOnTerminate(() => fileStream.Dispose())
			.Subscribe(segment => {
				fileStream.Write(segment.Data, 0, segment.DataLength);
				OnDataReceived.OnNext(segment.DataLength);
			});

		var req = UnityWebRequest.Get(paths.RemoteURL);
		req.downloadHandler = downloadHandler;
		var downloadOp = req.Send().AsAsyncOperationObservable().Subscribe();

		// Polled every frame: stops on completion, cancellation, or a reported error.
		var isDone = Observable.EveryUpdate()
			.Select(b =>
			{
				if (req.isDone) {
					return true;
				}

				if (Canceled.IsDisposed) {
					return true;
				}

				if (DownloadError.Value != null) {
					return true;
				}

				return false;
			});

		return isDone.FirstTrue()
			.Do(b =>
			{
				// Stops the handler taking more data and closes the file stream before any move or
				// retry.
				cancelSingleDownload.Dispose();
				networkStream.OnCompleted();
			})
			.ContinueWith(() =>
			{
				if (req.isDone && !req.isError)
				{
					// File.Move fails if the target exists, so the old copy is removed first.
					if (File.Exists(paths.LocalFilePath)) File.Delete(paths.LocalFilePath);
					File.Move(paths.LocalTempPath, paths.LocalFilePath);
					return Observable.ReturnUnit();
				}

				if (Canceled.IsDisposed)
				{
					return Observable.Throw<Unit>(new DownloadCanceledException());
				}

				// After a network error, waits until the error clears and then restarts this file
				// from the beginning.
				return DownloadError.First(error => error == null)
					.ContinueWith(() => DownloadSingleFile(paths));
			})
			.DoOnTerminate(() => downloadOp.Dispose());
	}

	private void DeleteOutstandingTempFiles()
    {
		foreach (var path in Paths)
		{
			File.Delete(path.LocalTempPath);
        }
    }

	private void MarkStarted() => WasStarted.Value = true;
}

}

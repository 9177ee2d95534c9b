/*
 * Downloads one set of files in sequence and reports combined progress to one observer. The
 * constructor builds derived streams: an error state from start, gate and server reachability;
 * cumulative bytes; total size; and per-second rate. Start must be called once. It waits for the
 * error to clear, sums the HEAD sizes, then lets Worker dequeue files one by one. Each
 * DownloadSingleFile polls every frame and either moves the temp file into place, throws on
 * cancel, or waits for the error to clear and restarts the same file.
 */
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
	/// <summary>
	/// Incremented on every DownloadSingleFile call, retries included, so BytesDownloaded can tell
	/// when a new attempt began.
	/// </summary>
	private int numberOfBundle;

	private readonly Paths[] Paths;
	private readonly IObserver<DownloadProgress> ProgressObserver;

	private readonly ReactiveCancelable Canceled;
	
	/// <summary>
	/// Paths not yet taken by Worker; a retry does not dequeue again.
	/// </summary>
	private readonly Queue<Paths> OutstandingPaths;

	/// <summary>
	/// Carries the length of each received segment and feeds both BytesDownloaded and
	/// BytesPerSecond.
	/// </summary>
	private readonly Subject<long> OnDataReceived;

	private readonly IObservable<long> BytesDownloaded;
	private readonly IObservable<long> BytesTotal;
	private readonly IObservable<long> BytesPerSecond;

	private readonly ReactiveProperty<DownloadProgress.ErrorType?> DownloadError;

	private readonly ReactiveProperty<bool> WasStarted;

	public Download(Paths[] paths, IObserver<DownloadProgress> progressObserver, ReactiveCancelable canceled,
		IObservable<bool> isAllowed)
	{
		Paths = paths;
		ProgressObserver = progressObserver;
		Canceled = canceled;
		OutstandingPaths = new Queue<Paths>(paths);
		OnDataReceived = new Subject<long>();
		WasStarted = new ReactiveProperty<bool>(false);

		// InQueue until started; then NoWIFI while the gate is closed, NoInternet while the server
		// cannot be reached, and null while the set may download.
		DownloadError = WasStarted
			.CombineLatest(isAllowed, (started, allowed) => !started
				? DownloadProgress.ErrorType.InQueue
				: allowed ? (DownloadProgress.ErrorType?)null : DownloadProgress.ErrorType.NoWIFI)
			.CombineLatest(NetworkStatus.IsServerReachable, (error, reachable) =>
				error ?? (reachable ? (DownloadProgress.ErrorType?)null : DownloadProgress.ErrorType.NoInternet))
			.ToReactiveProperty();

		// The files done plus the current attempt: numberOfBundle counts the attempts, and one that
		// finds the queue as the last one left it restarts the same file from zero.
		long bytesOfFilesDone = 0, bytesOfAttempt = 0;
		int attempt = 0, outstanding = paths.Length;
		BytesDownloaded = OnDataReceived
			.Select(length =>
			{
				if (attempt != numberOfBundle)
				{
					// Example: with two paths, the first attempt dequeues and leaves 1 of 2, so
					// the earlier attempt's bytes are kept. A retry leaves the count at 1, so the
					// partial bytes are dropped and counting restarts at zero.
					if (OutstandingPaths.Count != outstanding) bytesOfFilesDone += bytesOfAttempt;
					bytesOfAttempt = 0;
					attempt = numberOfBundle;
					outstanding = OutstandingPaths.Count;
				}
				bytesOfAttempt += length;
				return bytesOfFilesDone + bytesOfAttempt;
			})
			.ToReactiveProperty(0L);

		// One HEAD request per path, zipped so a single sum is emitted once every size has
		// answered; the requests run only when Start subscribes.
		BytesTotal = Observable.Zip(Paths.Select(ContentLength)).Select(lengths => lengths.Sum());

		// The bytes received in each second, from zero at the start.
		BytesPerSecond = Observable.Create<long>(observer =>
		{
			long bytes = 0;
			var received = OnDataReceived.Subscribe(length => bytes += length);
			var seconds = Observable.Timer(TimeSpan.Zero, TimeSpan.FromSeconds(1)).Subscribe(_ =>
			{
				observer.OnNext(bytes);
				// Reset after each tick, so each value counts only that second; the first tick at
				// zero delay reports 0.
				bytes = 0;
			});
			return Disposable.Create(() =>
			{
				received.Dispose();
				seconds.Dispose();
			});
		});

		// WasStarted is still false here, so a set waiting behind another reports InQueue straight
		// away.
		ProgressObserver.OnNext(new DownloadProgress(0, 0, 0, DownloadError.Value));
	}

	/// <summary>
	/// Waits until the set may download, asks the size of every file, then downloads them one by
	/// one. Ends when all are in place, or with DownloadCanceledException once canceled.
	/// </summary>
	public IObservable<Unit> Start()
	{
		return Observable.Create<Unit>(observer =>
		{
			// From now on the error reflects only the gate and reachability.
			MarkStarted();
			// A cancel ends the waits for the error to clear; the checks after them see Canceled.
			var cancel = Canceled.Subscribe(_ => DownloadError.Value = null);
			// Stays 0 until the HEAD sizes arrive, so early snapshots carry no total.
			var total = new ReactiveProperty<long>(0);
			var progress = DownloadError
				.CombineLatest(BytesDownloaded, (error, downloaded) => Tuple.Create(error, downloaded))
				.CombineLatest(total, (p, bytesTotal) => Tuple.Create(p.Item1, p.Item2, bytesTotal))
				.CombineLatest(BytesPerSecond, (p, perSecond) => new DownloadProgress(p.Item2, p.Item3, perSecond, p.Item1))
				.Subscribe(ProgressObserver.OnNext);

			// Order matters: wait for no error, where a cancel forces null to end the wait, then
			// check cancellation, fetch sizes, and only then run Worker.
			return DownloadError.First(error => error == null)
				.ContinueWith(_ => Canceled.IsDisposed
					? Observable.Throw<long>(new DownloadCanceledException())
					: BytesTotal)
				.Do(bytesTotal => total.Value = bytesTotal)
				.ContinueWith(_ => Worker)
				.DoOnTerminate(() =>
				{
					progress.Dispose();
					cancel.Dispose();
					DownloadError.Dispose();
				})
				.Subscribe(_ => { }, error =>
				{
					// File.Delete does nothing for a missing file, so paths already moved into
					// place pass harmlessly.
					DeleteOutstandingTempFiles();
					ProgressObserver.OnError(error);
					observer.OnError(error);
				}, () =>
				{
					ProgressObserver.OnCompleted();
					observer.OnCompleted();
				});
		});
	}

	private IObservable<long> ContentLength(Paths paths)
	{
		// long.Parse throws when the header is absent, which sends the whole set down the error
		// path.
		var req = UnityWebRequest.Head(paths.RemoteURL);
		return req.Send().AsAsyncOperationObservable()
            .Select(op => req.GetResponseHeader("Content-Length"))
            .Select(long.Parse);
	}

	/// <summary>
	/// Dequeues at subscription, so the chain proceeds one file at a time; an empty queue completes
	/// and ends Start.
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
		// FileMode.Create truncates a partial temp file, matching the byte count restarting at
		// zero for a retry.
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

		// Checked each frame: the request finished, the set was canceled, or an error appeared,
		// such as the gate closing or the server becoming unreachable.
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
				// Disposing makes the handler refuse further data, and completing the stream
				// closes the file before any move.
				cancelSingleDownload.Dispose();
				networkStream.OnCompleted();
			})
			.ContinueWith(() =>
			{
				if (req.isDone && !req.isError)
				{
					// File.Move fails on an existing target, so an older copy is deleted first.
					if (File.Exists(paths.LocalFilePath)) File.Delete(paths.LocalFilePath);
					File.Move(paths.LocalTempPath, paths.LocalFilePath);
					return Observable.ReturnUnit();
				}

				if (Canceled.IsDisposed)
				{
					return Observable.Throw<Unit>(new DownloadCanceledException());
				}

				// After a cancel or an error clears, the whole file is fetched again from the
				// start.
				return DownloadError.First(error => error == null)
					.ContinueWith(() => DownloadSingleFile(paths));
			})
			.DoOnTerminate(() =>
			{
				downloadOp.Dispose();
				req.Dispose();
			});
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

using System;
using System.Globalization;
using System.IO;
using System.Net.Http;
using UniRx;
using UnityEngine.Networking;

namespace Connect.Networking
{
	public static class FileDownload
	{
		public struct Progress
		{
			public Progress(long bytesDownloaded, long bytesTotal)
			{
				BytesDownloaded = bytesDownloaded;
				BytesTotal = bytesTotal;
			}

			public long BytesDownloaded { get; }

			/// <summary>0 while the server has not said how long the file is.</summary>
			public long BytesTotal { get; }

			public float NormalizedProgress => BytesTotal > 0 ? Math.Min(1f, BytesDownloaded / (float)BytesTotal) : 0f;

			public override string ToString() =>
				$"{BytesDownloaded / 1024}/{BytesTotal / 1024} kB ({(int)Math.Round(NormalizedProgress * 100)}%)";
		}

		public static IObservable<Progress> Start(string url, string path) => Start(url, path, Observable.Return(true));

		/// <summary>
		/// Waits until canDownload is true, then downloads url to path. The body goes to a temporary file
		/// beside path that replaces path only when the download has succeeded; on failure path is left
		/// as it was and the sequence ends in an error.
		/// </summary>
		public static IObservable<Progress> Start(string url, string path, IObservable<bool> canDownload) =>
			canDownload.First(allowed => allowed).ContinueWith(_ => Download(url, path));

		/// <summary>The server's Last-Modified time of the file at url, in UTC.</summary>
		public static IObservable<DateTime> GetLastModifiedTime(string url) =>
			Observable.Defer(() =>
			{
				var request = UnityWebRequest.Head(url);
				return request.Send().AsAsyncOperationObservable().Select(_ =>
				{
					var error = ServerHttp.Failure(request);
					if (error != null)
						throw error;
					var lastModified = request.GetResponseHeader("Last-Modified");
					if (lastModified == null)
						throw new HttpRequestException($"{url} has no Last-Modified time");
					return DateTime.Parse(lastModified, CultureInfo.InvariantCulture,
						DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal);
				});
			});

		private static IObservable<Progress> Download(string url, string path) =>
			Observable.Create<Progress>(observer =>
			{
				var tempPath = path + ".download";
				var handler = new FileHandler(tempPath, observer);
				var request = new UnityWebRequest(url, "GET", handler, null);
				handler.Request = request;

				var done = request.Send().AsAsyncOperationObservable().Subscribe(_ =>
				{
					handler.Close();
					var error = ServerHttp.Failure(request);
					if (error != null) {
						File.Delete(tempPath);
						observer.OnError(error);
						return;
					}
					File.Move(tempPath, path, true);
					observer.OnNext(new Progress(handler.BytesReceived, handler.BytesReceived));
					observer.OnCompleted();
				});

				return Disposable.Create(() =>
				{
					// Unsubscribing before the end aborts the request and drops the partial file.
					done.Dispose();
					request.Dispose();
					handler.Close();
					File.Delete(tempPath);
				});
			});

		/// <summary>Writes the body to the temporary file and reports the progress of each chunk.</summary>
		private class FileHandler : DownloadHandlerScript
		{
			private readonly IObserver<Progress> _observer;
			private readonly FileStream _file;
			private long _total;

			public UnityWebRequest Request;
			public long BytesReceived { get; private set; }

			public FileHandler(string path, IObserver<Progress> observer)
			{
				_observer = observer;
				_file = new FileStream(path, FileMode.Create);
			}

			protected override void ReceiveContentLength(int contentLength)
			{
				_total = contentLength;
			}

			protected override bool ReceiveData(byte[] data, int dataLength)
			{
				// An error page is not the file: returning false aborts the request.
				if (Request.responseCode != 200) return false;
				_file.Write(data, 0, dataLength);
				BytesReceived += dataLength;
				_observer.OnNext(new Progress(BytesReceived, _total));
				return true;
			}

			public void Close() => _file.Dispose();
		}
	}
}

// Stand-in for the Unity engine's UnityEngine.Networking.UnityWebRequest (the engine is not available here).
// Real HTTP through one shared HttpClient on a background task (file:// URLs read the file); every change
// callers see (response, data chunks, completion) is posted to the frame loop (UniRx.MainThreadDispatcher).
// As in the engine, isError means the request failed (no connection, aborted); an HTTP error status
// is not an error here, read it from responseCode.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using UniRx;

namespace UnityEngine.Networking
{
	public class UnityWebRequest : IDisposable
	{
		static readonly HttpClient Client = new HttpClient();

		readonly Dictionary<string, string> requestHeaders = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
		Dictionary<string, string> responseHeaders = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
		readonly CancellationTokenSource cancel = new CancellationTokenSource();
		readonly string method;
		readonly UploadHandler uploadHandler;
		AsyncOperation operation;

		public UnityWebRequest(string url, string method, DownloadHandler downloadHandler, UploadHandler uploadHandler)
		{
			this.url = url;
			this.method = method;
			this.downloadHandler = downloadHandler;
			this.uploadHandler = uploadHandler;
		}

		public string url { get; }
		public DownloadHandler downloadHandler { get; set; }

		public bool isDone { get; private set; }
		public bool isError { get; private set; }
		public string error { get; private set; }

		/// <summary>The HTTP status, 0 until the response arrived (200 for a file read).</summary>
		public long responseCode { get; private set; }

		public static UnityWebRequest Get(string uri)
		{
			return new UnityWebRequest(uri, "GET", new DownloadHandlerBuffer(), null);
		}

		public static UnityWebRequest Head(string uri)
		{
			return new UnityWebRequest(uri, "HEAD", null, null);
		}

		public void SetRequestHeader(string name, string value)
		{
			requestHeaders[name] = value;
		}

		/// <summary>A response header by name (any case), null when absent.</summary>
		public string GetResponseHeader(string name)
		{
			string value;
			return responseHeaders.TryGetValue(name, out value) ? value : null;
		}

		/// <summary>Starts the request; the operation is done on the frame loop together with the request.</summary>
		public AsyncOperation Send()
		{
			if (operation != null)
				throw new InvalidOperationException("UnityWebRequest has already been sent");
			operation = new AsyncOperation();
			HttpRequestMessage request;
			try
			{
				request = BuildRequest();
			}
			catch (Exception e)
			{
				// A malformed URL or header fails the request like a network error.
				MainThreadDispatcher.Post(() => Fail(e.Message));
				return operation;
			}
			var handler = downloadHandler;
			Task.Run(() => Run(request, handler));
			return operation;
		}

		/// <summary>Stops a request still running: done, with isError and error "Request aborted".</summary>
		public void Dispose()
		{
			if (operation != null)
				Fail("Request aborted");
		}

		HttpRequestMessage BuildRequest()
		{
			var uri = new Uri(url);
			if (uri.IsFile)
				return new HttpRequestMessage(HttpMethod.Get, uri);

			var request = new HttpRequestMessage(new HttpMethod(method), uri);
			if (uploadHandler != null)
			{
				request.Content = new ByteArrayContent(uploadHandler.data ?? Array.Empty<byte>());
				if (uploadHandler.contentType != null)
					request.Content.Headers.TryAddWithoutValidation("Content-Type", uploadHandler.contentType);
			}
			foreach (var header in requestHeaders)
			{
				if (request.Headers.TryAddWithoutValidation(header.Key, header.Value))
					continue;
				// Content headers (Content-Type ...) belong to the body.
				if (request.Content == null)
					request.Content = new ByteArrayContent(Array.Empty<byte>());
				request.Content.Headers.Remove(header.Key);
				request.Content.Headers.TryAddWithoutValidation(header.Key, header.Value);
			}
			return request;
		}

		// On a background task: every result goes to the frame loop through Post, in order.
		async Task Run(HttpRequestMessage request, DownloadHandler handler)
		{
			try
			{
				using (request)
				{
					if (request.RequestUri.IsFile)
					{
						using (var file = File.OpenRead(request.RequestUri.LocalPath))
						{
							var length = file.Length;
							var headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase) { ["Content-Length"] = length.ToString() };
							MainThreadDispatcher.Post(() => OnResponse(200, headers, length, handler));
							await ReadBody(file, handler);
						}
					}
					else
					{
						using (var response = await Client.SendAsync(request, HttpCompletionOption.ResponseHeadersRead, cancel.Token))
						{
							var headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
							foreach (var header in response.Headers.Concat(response.Content.Headers))
								headers[header.Key] = string.Join(", ", header.Value);
							var code = (long)response.StatusCode;
							var length = response.Content.Headers.ContentLength ?? -1;
							MainThreadDispatcher.Post(() => OnResponse(code, headers, length, handler));
							if (handler != null)
							{
								using (var body = await response.Content.ReadAsStreamAsync(cancel.Token))
									await ReadBody(body, handler);
							}
						}
					}
				}
				MainThreadDispatcher.Post(() => OnComplete(handler));
			}
			catch (Exception e)
			{
				var message = e is OperationCanceledException && cancel.IsCancellationRequested ? "Request aborted" : e.Message;
				MainThreadDispatcher.Post(() => Fail(message));
			}
		}

		async Task ReadBody(Stream body, DownloadHandler handler)
		{
			if (handler == null)
				return;
			var buffer = new byte[64 * 1024];
			int count;
			while ((count = await body.ReadAsync(buffer, 0, buffer.Length, cancel.Token)) > 0)
			{
				var chunk = new byte[count];
				Buffer.BlockCopy(buffer, 0, chunk, 0, count);
				MainThreadDispatcher.Post(() => OnData(chunk, handler));
			}
		}

		// The methods below run on the frame loop; once done, late posts are ignored.

		void OnResponse(long code, Dictionary<string, string> headers, long length, DownloadHandler handler)
		{
			if (isDone)
				return;
			responseCode = code;
			responseHeaders = headers;
			if (handler != null && length >= 0)
				handler.ReceiveContentLength((int)Math.Min(length, int.MaxValue));
		}

		void OnData(byte[] chunk, DownloadHandler handler)
		{
			if (isDone)
				return;
			if (!handler.ReceiveData(chunk, chunk.Length))
				Fail("Request aborted");
		}

		void OnComplete(DownloadHandler handler)
		{
			if (isDone)
				return;
			handler?.CompleteContent();
			isDone = true;
			operation.isDone = true;
		}

		void Fail(string message)
		{
			if (isDone)
				return;
			cancel.Cancel();
			isError = true;
			error = message;
			isDone = true;
			operation.isDone = true;
		}
	}
}

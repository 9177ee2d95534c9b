using System;
using System.Net;
using System.Net.Http;
using UniRx;
using UnityEngine.Networking;

namespace Connect.Networking
{
	/// <summary>
	/// POSTs to the Connect server with the session header; the answer's body is delivered on the
	/// frame loop. A failed request or a status other than 200 ends in an HttpRequestException.
	/// </summary>
	internal static class ServerHttp
	{
		public static IObservable<byte[]> Post(string url, byte[] body, string contentType) =>
			Observable.Defer(() =>
			{
				var request = new UnityWebRequest(url, "POST", new DownloadHandlerBuffer(), new UploadHandlerRaw(body) { contentType = contentType });
				if (ServerSession.ID != null)
					request.SetRequestHeader(ServerSession.HeaderName, ServerSession.ID);

				return request.Send().AsAsyncOperationObservable().Select(_ =>
				{
					var error = Failure(request);
					if (error != null)
						throw error;
					return request.downloadHandler.data;
				});
			});

		/// <summary>Why a finished request failed (a status other than 200, or no answer), null when it did not.</summary>
		public static Exception Failure(UnityWebRequest request)
		{
			if (request.responseCode > 200)
				return new HttpRequestException($"{request.url} answered {request.responseCode}", null, (HttpStatusCode)request.responseCode);
			if (request.isError)
				return new HttpRequestException($"{request.url}: {request.error}");
			return null;
		}
	}
}

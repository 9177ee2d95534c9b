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
			Observable.ReturnUnit().ContinueWith(_ =>
			{
				var request = new UnityWebRequest(url, "POST", new DownloadHandlerBuffer(), new UploadHandlerRaw(body) { contentType = contentType });
				if (ServerSession.ID != null)
					request.SetRequestHeader(ServerSession.HeaderName, ServerSession.ID);

				return request.Send().AsAsyncOperationObservable().Select(_ =>
				{
					if (request.isError)
						throw new HttpRequestException($"{url}: {request.error}");
					if (request.responseCode != 200)
						throw new HttpRequestException($"{url} answered {request.responseCode}: {request.downloadHandler.text}",
							null, (HttpStatusCode)request.responseCode);
					return request.downloadHandler.data;
				});
			});
	}
}

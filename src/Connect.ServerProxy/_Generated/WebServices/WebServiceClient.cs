using System;
using System.Text;
using Connect.Configuration;
using Connect.Networking;
using Newtonsoft.Json;
using UniRx;

namespace Connect.ServerProxy._Generated.WebServices
{
	/// <summary>
	/// JSON POSTs to the server's web services at api/&lt;service&gt;/&lt;method&gt;, written and read with
	/// JsonConvert's default settings; the session goes along as a header (see ServerSession).
	/// </summary>
	internal static class WebServiceClient
	{
		public static IObservable<T> Post<T>(string method, object body) =>
			Post(method, body).Select(json => JsonConvert.DeserializeObject<T>(json));

		public static IObservable<Unit> PostIgnoringResult(string method, object body) =>
			Post(method, body).Select(_ => Unit.Default);

		private static IObservable<string> Post(string method, object body) =>
			ServerHttp.Post(GlobalConfiguration.Instance.ConnectServer.MakeURL("api/" + method),
					Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(body)), "application/json")
				.Select(bytes => Encoding.UTF8.GetString(bytes));
	}
}

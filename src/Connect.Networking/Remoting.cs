using System;
using Connect.Configuration;
using Connect.Shared.ProtoMessages;
using Google.Protobuf;
using UniRx;

namespace Connect.Networking
{
	/// <summary>
	/// Calls on the server's /remoting endpoint: the request goes out packed in an Any envelope, the
	/// answer comes back in one.
	/// </summary>
	public static class Remoting
	{
		public static IObservable<TResponse> Call<TResponse>(IMessage request) where TResponse : IMessage =>
			ServerHttp.Post(GlobalConfiguration.Instance.ConnectServer.MakeURL("remoting"), Any.Serialize(request), "application/x-protobuf")
				// An answer of another type fails here with an InvalidCastException.
				.Select(bytes => (TResponse)Any.Deserialize(bytes));
	}
}

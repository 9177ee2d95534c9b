using System;
using Connect.Configuration;
using UniRx;
using UnityEngine;
using UnityEngine.Networking;

namespace Connect.Networking
{
	public static class NetworkStatus
	{
		private static readonly TimeSpan PingInterval = TimeSpan.FromSeconds(2);

		private static readonly ReactiveProperty<bool> serverReachable = new ReactiveProperty<bool>(false);
		private static readonly ReactiveProperty<bool> hasWIFI = new ReactiveProperty<bool>(IsOnWIFI());
		private static bool pingInFlight;

		/// <summary>
		/// Whether the server answered its last ping. Pinged on the frame loop's clock from the first
		/// use on; false while an offline environment is simulated.
		/// </summary>
		public static IReadOnlyReactiveProperty<bool> IsServerReachable => serverReachable;

		/// <summary>Whether the device is on a local area network (Wi-Fi), looked at every frame.</summary>
		public static IReadOnlyReactiveProperty<bool> HasWIFI => hasWIFI;

		static NetworkStatus()
		{
			Observable.Timer(TimeSpan.Zero, PingInterval).Subscribe(_ => Ping());
			Observable.EveryUpdate().Subscribe(_ => hasWIFI.Value = IsOnWIFI());
		}

		private static bool IsOnWIFI() =>
			Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork;

		private static void Ping()
		{
			var server = GlobalConfiguration.Instance.ConnectServer;
			if (server.SimulateOfflineEnvironment.Get()) {
				serverReachable.Value = false;
				return;
			}
			// A ping still waiting for its answer is not doubled.
			if (pingInFlight) return;
			pingInFlight = true;

			var request = UnityWebRequest.Get(server.MakeURL("api/ping"));
			request.Send().AsAsyncOperationObservable().Subscribe(_ =>
			{
				pingInFlight = false;
				serverReachable.Value = ServerHttp.Failure(request) == null && !server.SimulateOfflineEnvironment.Get();
			});
		}
	}
}

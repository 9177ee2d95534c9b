using System;
using System.Net;
using System.Net.Sockets;
using Connect.Configuration;
using ConnectServer;

namespace Connect.Tests
{
	/// <summary>
	/// One Connect server stand-in for the whole test run, on a free loopback port, with config.yaml
	/// pointing the client at it. Touch ServerFixture.Server (in a test's constructor or body, not in a
	/// static initializer: starting the host inside a type initializer hangs) before anything talks to
	/// the server.
	/// </summary>
	public static class ServerFixture
	{
		static readonly Lazy<ConnectServerApp> server = new Lazy<ConnectServerApp>(() =>
		{
			var started = ConnectServerApp.Start();
			PointClientAt(started.Port);
			return started;
		});

		public static ConnectServerApp Server => server.Value;

		/// <summary>Sets the client's ConnectServer settings (kept in config.yaml) to 127.0.0.1:port.</summary>
		public static void PointClientAt(int port)
		{
			var config = GlobalConfiguration.Instance.ConnectServer;
			config.Protocol.Set("http");
			config.URL.Set("127.0.0.1");
			config.Port.Set(port.ToString());
		}

		/// <summary>Runs the action with the client pointed at a port nobody listens on.</summary>
		public static void WithoutServer(Action action)
		{
			var listener = new TcpListener(IPAddress.Loopback, 0);
			listener.Start();
			var deadPort = ((IPEndPoint)listener.LocalEndpoint).Port;
			listener.Stop();
			PointClientAt(deadPort);
			try { action(); } finally { PointClientAt(Server.Port); }
		}
	}
}

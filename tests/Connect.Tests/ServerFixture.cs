using System;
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
	}
}

namespace Connect.Networking
{
	/// <summary>
	/// The session the server gave on account creation; sent with every later call to the server.
	/// Null while there is none.
	/// </summary>
	public static class ServerSession
	{
		public const string HeaderName = "Connect-Session";

		public static string ID { get; set; }
	}
}

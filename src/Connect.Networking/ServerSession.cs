using System;
using UniRx;

namespace Connect.Networking
{
	/// <summary>
	/// The session the server gave on account creation; sent with every later call to the server.
	/// Null while there is none.
	/// </summary>
	public static class ServerSession
	{
		public const string HeaderName = "Connect-Session";

		private static readonly ReactiveProperty<string> id = new ReactiveProperty<string>();

		public static string ID
		{
			get => id.Value;
			set => id.Value = value;
		}

		/// <summary>The ID now, on each change, and again once the server has activated it.</summary>
		public static IObservable<string> Changes => id;

		public static void NotifyActivated() => id.SetValueAndForceNotify(id.Value);
	}
}

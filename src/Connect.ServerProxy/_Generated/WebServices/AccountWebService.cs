using System;
using Connect.Networking;
using UniRx;

namespace Connect.ServerProxy._Generated.WebServices
{
	public class AccountWebService
	{
		public struct DeviceInfo
		{
			public string Identifier { get; set; }
			public string Name { get; set; }
			public string Type { get; set; }
			public string Model { get; set; }
			public string PublicKey { get; set; }
		}

		public struct AccountInfo
		{
			public string PhoneNumber { get; set; }
			public string EmailAddress { get; set; }
			public string PublicKey { get; set; }
			public string KickstarterUnlockCode { get; set; }
		}

		public struct CreateAccountResult
		{
			/// <summary>Null when the account was created; otherwise the server's reason, for the user.</summary>
			public string ErrorMessage { get; set; }
			public DateTime ActivationCodeValidUntil { get; set; }
			public string SessionID { get; set; }
		}

		public class UserRanks
		{
			/// <summary>The rank the next account will get.</summary>
			public int RankWithoutKickstarter { get; set; }
		}

		public IObservable<UserRanks> GetAvailableUserRanks() =>
			WebServiceClient.Post<UserRanks>("Account/GetAvailableUserRanks", new { });

		/// <summary>
		/// Asks the server for an account; it sends an activation code to the phone number or address.
		/// The session of a created account is kept and sent with every later call.
		/// </summary>
		public IObservable<CreateAccountResult> CreateAccount(AccountInfo account, DeviceInfo device) =>
			WebServiceClient.Post<CreateAccountResult>("Account/CreateAccount", new { Account = account, Device = device })
				.Do(result =>
				{
					if (result.ErrorMessage == null)
						ServerSession.ID = result.SessionID;
				});
	}
}

// Stand-in for the Connect game server (not available here): its accounts, sessions, files and data.
// Accounts, sessions and files live in memory; videos and item stacks come from connect-server-data.json.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text.Json;
using System.Text.Json.Serialization;
using Connect.ServerProxy._Generated.DTOs;
using Connect.ServerProxy._Generated.Enums;
using Connect.Shared.ProtoMessages.Videos;
using ConnectServer.Api;
using static Connect.ServerProxy._Generated.WebServices.AccountWebService;

namespace ConnectServer
{
	public class ServerData
	{
		public record Video(VideoCategory Category, string Name, string Url);
		public record ItemStack(Guid ItemStackID, Guid ItemDefinitionID, int Count);

		public List<Video> Videos { get; set; } = new List<Video>();
		public Dictionary<string, List<ItemStack>> Items { get; set; } = new Dictionary<string, List<ItemStack>>();

		public static ServerData Load(string path) =>
			JsonSerializer.Deserialize<ServerData>(File.ReadAllText(path), new JsonSerializerOptions
			{
				ReadCommentHandling = JsonCommentHandling.Skip,
				Converters = { new JsonStringEnumConverter() }
			});
	}

	public class ServerState
	{
		public class Account
		{
			public string Contact;
			public AccountInfo Info;
			public DeviceInfo Device;
			public string SessionID;
			public string ActivationCode;
			public DateTime ActivationCodeValidUntil;
			public bool IsActive;
		}

		private readonly object _lock = new object();
		private readonly List<Account> _accounts = new List<Account>();
		private readonly Dictionary<Guid, FileDTOU> _files = new Dictionary<Guid, FileDTOU>();

		/// <summary>The made-up numbers of accounts without registration: activated with "0", sent no SMS.</summary>
		const string NoRegistrationPrefix = "+9355555937613";

		public ServerData Data { get; }
		public TimeSpan ActivationCodeLifetime { get; set; } = TimeSpan.FromMinutes(5);

		public ServerState(ServerData data)
		{
			Data = data;
		}

		/// <summary>The rank the next account gets: one more than the activated accounts.</summary>
		public int NextRank()
		{
			lock (_lock) return _accounts.Count(a => a.IsActive) + 1;
		}

		public CreateAccountResult CreateAccount(CreateAccountRequest request)
		{
			var info = request.Account;
			var byPhone = !string.IsNullOrEmpty(info.PhoneNumber);
			var contact = byPhone ? info.PhoneNumber : info.EmailAddress;
			if (string.IsNullOrEmpty(contact))
				return new CreateAccountResult { ErrorMessage = "A phone number or an e-mail address is needed." };

			lock (_lock) {
				if (_accounts.Any(a => a.IsActive && a.Contact == contact))
					return new CreateAccountResult { ErrorMessage = $"There is already an account for {contact}." };

				var unregistered = byPhone && contact.StartsWith(NoRegistrationPrefix);
				var account = new Account
				{
					Contact = contact,
					Info = info,
					Device = request.Device,
					SessionID = Guid.NewGuid().ToString("N"),
					ActivationCode = unregistered ? "0" : RandomNumberGenerator.GetInt32(1000000).ToString("D6"),
					ActivationCodeValidUntil = DateTime.UtcNow + ActivationCodeLifetime
				};
				_accounts.Add(account);
				// The console is this stand-in's SMS and e-mail gateway.
				if (!unregistered)
					Console.WriteLine($"[{(byPhone ? "SMS" : "e-mail")} to {contact}] Your Connect activation code is {account.ActivationCode} (valid until {account.ActivationCodeValidUntil:HH:mm:ss} UTC).");
				return new CreateAccountResult { ActivationCodeValidUntil = account.ActivationCodeValidUntil, SessionID = account.SessionID };
			}
		}

		public SessionActivationResult ActivateSession(string sessionID, string activationCode)
		{
			lock (_lock) {
				var account = _accounts.FirstOrDefault(a => a.SessionID == sessionID);
				if (account == null || account.ActivationCode != activationCode?.Trim())
					return SessionActivationResult.InvalidActivationCode;
				if (!account.IsActive && DateTime.UtcNow > account.ActivationCodeValidUntil)
					return SessionActivationResult.ExpiredActivationCode;
				account.IsActive = true;
				return SessionActivationResult.SuccessfullyActivatedSession;
			}
		}

		/// <summary>The code last sent to a phone number or e-mail address, null when none was.</summary>
		public string LastActivationCode(string contact)
		{
			lock (_lock) return _accounts.LastOrDefault(a => a.Contact == contact)?.ActivationCode;
		}

		/// <summary>The activated account of a session, null when there is none.</summary>
		public Account ActiveAccount(string sessionID)
		{
			lock (_lock) return _accounts.FirstOrDefault(a => a.IsActive && a.SessionID == sessionID);
		}

		/// <summary>The Firebase token last sent by any client, with or without a session.</summary>
		public string LastFirebaseToken { get; set; }

		public void StoreFile(FileDTOU file)
		{
			lock (_lock) _files[file.FileID] = file;
		}

		public FileDTOU FindFile(Guid fileID)
		{
			lock (_lock) return _files.TryGetValue(fileID, out var file) ? file : null;
		}
	}
}

// Stand-in for the Android native multi-messenger plugin (the device and its messenger apps are not
// available here): one in-memory messenger network with the account it was set up with. It answers on
// the frame loop, as the native side does through its callbacks; requests fail until a login with that
// account's credentials.
using System;
using System.Collections.Generic;
using System.Linq;
using Connect.MultiMessenger.Protobuf;
using Connect.Utilities;
using UniRx;

namespace Connect.NativePluginInteraction.Plugins
{
	public class AndroidMultiMessengerPlugin
	{
		private class StoredConversation
		{
			public string Id;
			public List<string> UserIds;
			/// <summary>Oldest first.</summary>
			public readonly List<Message> Messages = new List<Message>();
		}

		private readonly object _gate = new object();
		private readonly string _networkId;
		private readonly string _userName;
		private readonly string _password;
		private bool _loggedIn;
		private readonly List<User> _users = new List<User>();
		private readonly List<StoredConversation> _conversations = new List<StoredConversation>();

		/// <summary>The network networkId, where the local account is userName with password.</summary>
		public AndroidMultiMessengerPlugin(string networkId, string userName, string password)
		{
			_networkId = networkId;
			_userName = userName;
			_password = password;
		}

		/// <summary>How many mark-all-as-read requests arrived.</summary>
		public int MarkAllAsReadCount { get; private set; }

		#region Setting up the network

		public void AddUser(User user)
		{
			lock (_gate)
				_users.Add(user);
		}

		public void AddConversation(string conversationId, params string[] userIds)
		{
			lock (_gate)
				_conversations.Add(new StoredConversation { Id = conversationId, UserIds = userIds.ToList() });
		}

		/// <summary>Stores the message; without a UnixTimestamp it is sent now.</summary>
		public void AddMessage(string conversationId, Message message)
		{
			lock (_gate)
				Store(Find(conversationId), message);
		}

		#endregion

		#region The plugin's requests

		public IObservable<LoginResult> Login(string networkId, LoginParams request) => Answer(networkId, false, () =>
		{
			if (request.UserName != _userName || request.Password != _password)
				throw new InvalidOperationException("Wrong user name or password");
			_loggedIn = true;
			return new LoginResult();
		});

		public IObservable<GetUsersResult> GetUsers(string networkId, GetUsersParams request) => Answer(networkId, true, () =>
			new GetUsersResult { Users = _users.ToList() });

		/// <summary>The conversations with the latest activity first.</summary>
		public IObservable<GetConversationsResult> GetConversations(string networkId, GetConversationsParams request) => Answer(networkId, true, () =>
			new GetConversationsResult
			{
				Conversations = _conversations
					.OrderByDescending(c => c.Messages.Count == 0 ? 0 : c.Messages.Last().UnixTimestamp)
					.Skip(request.Offset)
					.Take(request.Limit)
					.Select(c => new Conversation { ConversationId = c.Id, UserIds = c.UserIds.ToList(), MessageCount = c.Messages.Count })
					.ToList()
			});

		/// <summary>
		/// The newest Limit messages sent before UntilUnixTimestamp (if set), skipping the newest Offset
		/// ones; oldest first.
		/// </summary>
		public IObservable<GetMessagesResult> GetMessages(string networkId, GetMessagesParams request) => Answer(networkId, true, () =>
		{
			var messages = Find(request.ConversationId).Messages
				.Where(m => request.UntilUnixTimestamp == 0 || m.UnixTimestamp < request.UntilUnixTimestamp)
				.ToList();
			var end = Math.Max(0, messages.Count - request.Offset);
			var start = Math.Max(0, end - request.Limit);
			return new GetMessagesResult { Message = messages.GetRange(start, end - start).Select(Copy).ToList() };
		});

		public IObservable<SendMessageResult> SendMessage(string networkId, SendMessageParams request) => Answer(networkId, true, () =>
		{
			var message = new Message { SenderId = _userName, Body = request.Body };
			if (!string.IsNullOrEmpty(request.AttachmentUri))
				message.ImageAttachmentSrc.Add(request.AttachmentUri);
			Store(Find(request.ConversationId), message);
			return new SendMessageResult();
		});

		public IObservable<MarkAllAsReadResult> MarkAllAsRead(string networkId, MarkAllAsReadParams request) => Answer(networkId, true, () =>
		{
			MarkAllAsReadCount++;
			Find(request.ConversationId).Messages.ForEach(m => m.IsUnread = false);
			return new MarkAllAsReadResult();
		});

		#endregion

		/// <summary>The answer in the next frame, or its error.</summary>
		private IObservable<T> Answer<T>(string networkId, bool needsLogin, Func<T> answer)
		{
			return Observable.Create<T>(observer =>
			{
				MainThreadDispatcher.Post(() =>
				{
					T result;
					try
					{
						lock (_gate)
						{
							if (networkId != _networkId)
								throw new InvalidOperationException($"Network {networkId} is not installed");
							if (needsLogin && !_loggedIn)
								throw new InvalidOperationException("Not logged in");
							result = answer();
						}
					}
					catch (Exception e)
					{
						observer.OnError(e);
						return;
					}
					observer.OnNext(result);
					observer.OnCompleted();
				});
				return Disposable.Empty;
			});
		}

		private StoredConversation Find(string conversationId)
		{
			return _conversations.FirstOrDefault(c => c.Id == conversationId)
				?? throw new InvalidOperationException($"No conversation {conversationId}");
		}

		/// <summary>Keeps the messages in time order; a timestamp is unique within the conversation.</summary>
		private static void Store(StoredConversation conversation, Message message)
		{
			var last = conversation.Messages.Count == 0 ? 0 : conversation.Messages.Last().UnixTimestamp;
			if (message.UnixTimestamp == 0)
				message.UnixTimestamp = Math.Max(DateTime.UtcNow.ToUnixTimestamp(), last + 1);
			if (conversation.Messages.Any(m => m.UnixTimestamp == message.UnixTimestamp))
				throw new InvalidOperationException($"Two messages at {message.UnixTimestamp}");
			var index = conversation.Messages.FindIndex(m => m.UnixTimestamp > message.UnixTimestamp);
			conversation.Messages.Insert(index < 0 ? conversation.Messages.Count : index, message);
		}

		private static Message Copy(Message m)
		{
			return new Message
			{
				UnixTimestamp = m.UnixTimestamp,
				SenderId = m.SenderId,
				Body = m.Body,
				ImageAttachmentSrc = m.ImageAttachmentSrc.ToList(),
				IsUnread = m.IsUnread
			};
		}
	}
}

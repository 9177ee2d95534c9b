/*
 * Result types of the multi-messenger calls, one per request type; those carrying data hold lists
 * that start empty rather than null, and the others carry nothing.
 */
using System.Collections.Generic;

namespace Connect.MultiMessenger.Protobuf
{
	public class LoginResult
	{
	}

	public class GetUsersResult
	{
		public List<User> Users { get; set; } = new List<User>();
	}

	public class GetConversationsResult
	{
		public List<Conversation> Conversations { get; set; } = new List<Conversation>();
	}

	public class GetMessagesResult
	{
		/// <summary>Oldest first.</summary>
		public List<Message> Message { get; set; } = new List<Message>();
	}

	public class SendMessageResult
	{
	}

	public class MarkAllAsReadResult
	{
	}
}

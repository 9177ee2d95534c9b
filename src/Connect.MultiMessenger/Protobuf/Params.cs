/*
 * Request parameter types for the multi-messenger calls: login credentials, conversation and
 * message queries paged by offset and limit, sending a message body with an attachment URI, and
 * marking a conversation's messages as read.
 */
namespace Connect.MultiMessenger.Protobuf
{
	public class LoginParams
	{
		public string UserName { get; set; }
		public string Password { get; set; }
	}

	public class GetUsersParams
	{
	}

	public class GetConversationsParams
	{
		public int Offset { get; set; }
		public int Limit { get; set; }
	}

	public class GetMessagesParams
	{
		public string ConversationId { get; set; }
		public int Offset { get; set; }
		public int Limit { get; set; }
		/// <summary>Only messages sent before this time (milliseconds since 1970); 0 for no limit.</summary>
		public long UntilUnixTimestamp { get; set; }
	}

	public class SendMessageParams
	{
		/// <summary>
		/// Names the conversation the message goes to, by its ID.
		/// </summary>
		public string ConversationId { get; set; }
		public string Body { get; set; }
		public string AttachmentUri { get; set; }
	}

	public class MarkAllAsReadParams
	{
		public string ConversationId { get; set; }
	}
}

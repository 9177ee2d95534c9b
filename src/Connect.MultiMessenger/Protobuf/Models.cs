/*
 * Plain data classes for the users, conversations and messages the multi-messenger plugin lists;
 * they hold values only, and each list property starts out empty rather than null.
 */
using System.Collections.Generic;

namespace Connect.MultiMessenger.Protobuf
{
	/// <summary>A user of a messenger network as the multi-messenger plugin lists it.</summary>
	public class User
	{
		/// <summary>
		/// The key FacebookUserRepository files each built user info under, so GetUserInfo finds a
		/// user only by this exact string.
		/// </summary>
		public string UserId { get; set; }
		public string UserName { get; set; }
		public string ImageSrc { get; set; }
		public string ImageThumbSrc { get; set; }
		/// <summary>
		/// Starts as an empty list, so a user without properties can be looped over without a null
		/// check.
		/// </summary>
		public List<UserProperty> Properties { get; set; } = new List<UserProperty>();
	}

	public class UserProperty
	{
		public string Name { get; set; }
		public string Value { get; set; }
	}

	public class Conversation
	{
		public string ConversationId { get; set; }
		public List<string> UserIds { get; set; } = new List<string>();
		public int MessageCount { get; set; }
	}

	public class Message
	{
		/// <summary>Milliseconds since 1970-01-01 UTC; unique within a conversation.</summary>
		public long UnixTimestamp { get; set; }
		public string SenderId { get; set; }
		public string Body { get; set; }
		public List<string> ImageAttachmentSrc { get; set; } = new List<string>();
		public bool IsUnread { get; set; }
	}
}

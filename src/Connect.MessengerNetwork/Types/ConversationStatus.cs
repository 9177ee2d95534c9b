namespace Connect.MessengerNetwork.Types
{
    /// <summary>
    /// The state of a conversation from the local user's side; updated in place as messages arrive.
    /// </summary>
    public class ConversationStatus
    {
        public int NumMessagesUnread { get; set; }
        public int NumMessageSinceMyLastResponse { get; set; }
        public bool ReceivedQuestionSinceMyLastResponse { get; set; }
        public ConversationStatusType StatusType { get; set; }
    }
}

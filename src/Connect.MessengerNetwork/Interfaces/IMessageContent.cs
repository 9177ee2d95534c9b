namespace Connect.MessengerNetwork.Interfaces
{
    /// <summary>
    /// Media contents return a translated placeholder here; text content returns its own text.
    /// </summary>
    public interface IMessageContent
    {
        /// <summary>
        /// Used as alternative content for message,
        /// when the message is presented in a context that ignores message content.
        /// This includes search results and conversation status.
        /// </summary>
        string GetDescription();
    }
}

/*
 * Names the states a ConversationStatus reports through its StatusType.
 */
namespace Connect.MessengerNetwork.Types
{
    public enum ConversationStatusType
    {
        Neutral,
        HasUnread,
        WaitingForMyResponse,
        WaitingForTheirResponse
    }
}

namespace Connect.MessengerNetwork.Models
{
    // The network-neutral models IMessengerNetworkService hands out; nothing reads them.

    public class Conversation
    {
    }

    public class ConversationInfo
    {
    }

    public class Message
    {
    }

    public class NetworkUser
    {
    }

    public class NetworkUserInfo
    {
    }
}

using Connect.MessengerNetwork.Helpers;

namespace Connect.MessengerNetwork.Facebook.Internal
{
    /// <summary>
    /// The multi-messenger plugin's gateway to the Facebook network.
    /// </summary>
    internal class FacebookPlugin : MultiMessengerPluginGateway
    {
        public const string NetworkID = "Facebook";

        public FacebookPlugin() : base(NetworkID)
        {
        }
    }
}

using System;
using Connect.MessengerNetwork.Helpers;
using UniRx;

namespace Connect.MessengerNetwork.Facebook.Internal
{
    /// <summary>
    /// The multi-messenger plugin's gateway to the Facebook network.
    /// </summary>
    internal class FacebookPlugin : MultiMessengerPluginGateway
    {
        public const string NetworkID = "Facebook";

        private readonly ReactiveProperty<bool> _isLoggedIn = new ReactiveProperty<bool>(false);

        /// <summary>
        /// True once a login succeeded; the plugin answers other requests only then.
        /// </summary>
        public IReadOnlyReactiveProperty<bool> IsLoggedIn => _isLoggedIn;

        public FacebookPlugin() : base(NetworkID)
        {
        }

        public new IObservable<bool> TryLogin(string username, string password)
        {
            return base.TryLogin(username, password).Do(success => _isLoggedIn.Value |= success);
        }
    }
}

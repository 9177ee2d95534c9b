using System.Collections.Generic;
using Connect.MessengerNetwork.Facebook.Models;
using Connect.MessengerNetwork.Interfaces;
using Connect.Utilities.ExtensionMethods.Reactive;
using JetBrains.Annotations;
using UniRx;
using Zenject;

namespace Connect.MessengerNetwork.Facebook.Internal
{
    /// <summary>
    /// The local user and the users the plugin lists, by their network user ID.
    /// </summary>
    internal class FacebookUserRepository
    {
        public static readonly IUserInfo LocalUser = FacebookUserInfo.Builder.BuildLocalUser();

        [Inject] private FacebookPlugin FacebookPlugin;
        [Inject] private FacebookUserInfo.Builder FacebookUserInfoBuilder;

        private readonly Dictionary<string, IUserInfo> _users = new Dictionary<string, IUserInfo>();

        /// <summary>
        /// Loads the users once the plugin is logged in; before that it lists none.
        /// </summary>
        [Inject]
        private void LoadUsers()
        {
            FacebookPlugin.IsLoggedIn.WhereTrue().Then(_ => FacebookPlugin.GetUsers()).Subscribe(result =>
            {
                foreach (var user in result.Users)
                    _users[user.UserId] = FacebookUserInfoBuilder.Build(user);
            });
        }

        [CanBeNull]
        public IUserInfo GetUserInfo(string networkUserID)
        {
            return networkUserID != null && _users.TryGetValue(networkUserID, out var user) ? user : null;
        }
    }
}

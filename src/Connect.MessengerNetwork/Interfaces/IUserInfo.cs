using System.Collections.Generic;
using Connect.Common;
using Connect.GUISupport;
using Connect.Shared.ProtoMessages;
using JetBrains.Annotations;
using UniRx;

namespace Connect.MessengerNetwork.Interfaces
{
    public interface IUserInfo
    {
        /// <summary>
        /// A unique string ID for the user on the network.
        /// In XMPP-based MultiMessenger networks, this is the bare JID (username@domain).
        /// This does not match the NetworkUser.Id property.
        /// </summary>
        [NotNull] string NetworkUserID { get; }
        
        [NotNull] IReadOnlyReactiveProperty<string> UserName { get; }
        [CanBeNull] ScaledTextureLoader Photo { get; }
        [CanBeNull] IReadOnlyReactiveProperty<Shared.ProtoMessages.Contacts.OnlineStatus> OnlineStatus { get; }
        [CanBeNull] IList<KeyValuePair<string, string>> Properties { get; }
    }

}

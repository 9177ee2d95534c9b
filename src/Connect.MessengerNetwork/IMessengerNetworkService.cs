using System;
using UniRx;
using Connect.Common;
using Connect.MessengerNetwork.Models;
using JetBrains.Annotations;
using Zenject;

namespace Connect.MessengerNetwork
{
    /// <summary>
    /// Network-facing facade keyed by NetworkUser and network ID, while each gateway works with raw
    /// string user IDs.
    /// </summary>
    public interface IMessengerNetworkService
    {
        IObservable<Conversation> Conversations { get; }
        IObservable<ConversationInfo> ConversationInfos { get; }
        /// <summary>
        /// Writable, unlike the other members, so any caller can switch the active conversation and
        /// all subscribers see the change.
        /// </summary>
        ReactiveProperty<Conversation> ActiveConversation { get; }

        /// <summary>
        /// This observable sends all incoming messages. Useful for external conversation status updates
        /// </summary>
        IObservable<Message> OnMessageReceived { get; }

        /// <summary>
        /// Tries to find a conversation with a given NetworkUser.
        /// </summary>
        /// <param name="networkUser">The user you wish to talk to.</param>
        /// <returns>A conversation with the given user, or null if the conversation cannot be created.</returns>
        [CanBeNull]
        Conversation GetOrCreateConversationWithUser(NetworkUser networkUser);

        void LoadMoreConversations();

        IObservable<NetworkUserInfo> Contacts { get; }
        
        /// <summary>
        /// Returns the info object used for the given NetworkUser.
        /// If the intercom ID was changed, the interface will return the old info object.
        /// </summary>
        [CanBeNull]
        NetworkUserInfo GetUserInfo(NetworkUser networkUser);
        
        void ShowConfigurationOptions(string networkID);
        
        /// <summary>
        /// Returns an observable property per network ID, so callers react to status changes
        /// instead of polling.
        /// </summary>
        IReadOnlyReactiveProperty<Types.MessengerNetworkStatus> NetworkStatus(string networkID);
    }
}

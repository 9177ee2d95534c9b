/*
 * Describes one messenger network to the rest of the code: its id and status, the local user, and
 * contacts, conversations and incoming messages as observables. Lookups and conversation creation
 * by network user id may return null, and LoadMoreConversations asks for more conversations.
 */
using System;
using Connect.GUISupport;
using Connect.MessengerNetwork.Types;
using JetBrains.Annotations;
using UniRx;

namespace Connect.MessengerNetwork.Interfaces
{

    public interface IMessengerNetworkGateway
    {
        string NetworkID { get; }
        IReadOnlyReactiveProperty<MessengerNetworkStatus> Status { get; }

        void ShowConfigurationOptions();
        
        
        IUserInfo LocalUser { get; }
        
        IObservable<IUserInfo> Contacts { get; }
        
        [CanBeNull] IUserInfo GetUserInfo(string networkUserID);
        
        IObservable<IConversation> Conversations { get; }
        
        [CanBeNull] IConversation GetOrCreateConversationWithUser(string networkUserID);

        void LoadMoreConversations();
        
        
        /// <summary>
        /// This observable sends all incoming messages. Useful for external conversation status updates
        /// </summary>
        IObservable<IMessage> OnMessageReceived { get; }
    }
}

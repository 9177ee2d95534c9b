/*
 * Describes one message: its sender, its content and its delivery times. Each time property may be
 * missing, or may hold no time yet. ConversationProperties reads Sender, Content and
 * TimeSeenByReceiver and calls MarkAsRead.
 */
using System;
using Connect.MessengerNetwork.Types.MessageContents;
using JetBrains.Annotations;
using UniRx;

namespace Connect.MessengerNetwork.Interfaces
{
    public interface IMessage
    {
        long ConversationIndex { get; }
        
        IUserInfo Sender { get; }
        
        IMessageContent Content { get; }
        
        [CanBeNull] IReadOnlyReactiveProperty<DateTime?> TimeSent { get; }
        [CanBeNull] IReadOnlyReactiveProperty<DateTime?> TimeReachedServer { get; }
        [CanBeNull] IReadOnlyReactiveProperty<DateTime?> TimeReachedReceiver { get; }
        [CanBeNull] IReadOnlyReactiveProperty<DateTime?> TimeSeenByReceiver { get; }

        /// <summary>
        /// Indicates that we have seen this message.
        /// </summary>
        void MarkAsRead();
    }
    
}

/*
 * Builds the reactive state of one conversation from two message streams, with newer messages
 * appended to a deque and older ones put in front. Create wires the commands to the deque, to a
 * last-message property for each side and to a status. The status is folded from new messages
 * only, so loading older messages never changes its counts. The mark-all-as-read command marks the
 * messages held in the deque and also clears the unread count. Callers feed messages through the
 * commands and only read the exposed deque and properties.
 */
using System;
using System.Linq;
using Connect.Common;
using Connect.MessengerNetwork.Interfaces;
using Connect.MessengerNetwork.Types;
using Connect.MessengerNetwork.Types.MessageContents;
using Connect.Utilities.Collections;
using Connect.Utilities.ExtensionMethods;
using UniRx;

namespace Connect.MessengerNetwork.Helpers
{

    public class ConversationProperties
    {
        public ReactiveCommand<IMessage> AddNewMessageCommand { get; }
        public ReactiveCommand<IMessage> AddOldMessageCommand { get; }
        public IReadOnlyReactiveDeque<IMessage> Messages { get; }
        public IReadOnlyReactiveProperty<IMessage> MyLastMessage { get; } 
        public IReadOnlyReactiveProperty<IMessage> TheirLastMessage { get; } 
        public IReadOnlyReactiveProperty<ConversationStatus> ConversationStatus { get; }
        public ReactiveCommand MarkAllAsReadCommand { get; }

        /// <summary>
        /// Only stores the given pieces. The links between them come from Create, so an instance
        /// built directly keeps whatever wiring its caller made.
        /// </summary>
        public ConversationProperties(
            ReactiveCommand<IMessage> addNewMessageCommand, 
            ReactiveCommand<IMessage> addOldMessageCommand,
            IReadOnlyReactiveDeque<IMessage> messages,
            IReadOnlyReactiveProperty<IMessage> myLastMessage, 
            IReadOnlyReactiveProperty<IMessage> theirLastMessage, 
            IReadOnlyReactiveProperty<ConversationStatus> conversationStatus,
            ReactiveCommand markAllAsReadCommand)
        {
            AddNewMessageCommand = addNewMessageCommand;
            AddOldMessageCommand = addOldMessageCommand;
            Messages = messages;
            MyLastMessage = myLastMessage;
            TheirLastMessage = theirLastMessage;
            ConversationStatus = conversationStatus;
            MarkAllAsReadCommand = markAllAsReadCommand;
        }

        /// <summary>
        /// The message list of a conversation and what follows from it: new messages go to the end,
        /// older ones (paged in newest first) to the front.
        /// </summary>
        public static ConversationProperties Create(IUserInfo localUser)
        {
            var addNewMessageCommand = new ReactiveCommand<IMessage>();
            var addOldMessageCommand = new ReactiveCommand<IMessage>();
            var markAllAsReadCommand = new ReactiveCommand();

            var messages = new ReactiveDeque<IMessage>();
            addNewMessageCommand.Subscribe(m => messages.AddLast(m));
            addOldMessageCommand.Subscribe(m => messages.AddFirst(m));

            // A new message is the last one of its sender; an old one only while none is known.
            var myLastMessage = new ReactiveProperty<IMessage>();
            var theirLastMessage = new ReactiveProperty<IMessage>();
            // Sender and localUser are interface references, so == compares them by reference: a
            // message counts as mine only if its Sender is the very localUser object.
            ReactiveProperty<IMessage> lastMessageOf(IMessage m) => m.Sender == localUser ? myLastMessage : theirLastMessage;
            addNewMessageCommand.Subscribe(m => lastMessageOf(m).Value = m);
            // The first old message from each side fills an empty property, and later pages are
            // filtered out. Once any message has set the property, old messages never replace it.
            addOldMessageCommand.Where(m => lastMessageOf(m).Value == null).Subscribe(m => lastMessageOf(m).Value = m);

            // Marks only the messages in the deque at the moment the command runs.
            markAllAsReadCommand.Subscribe(_ => messages.ForEach(m => m.MarkAsRead()));

            var conversationStatus = GetConversationStatus(localUser, addNewMessageCommand, markAllAsReadCommand);

            return new ConversationProperties(addNewMessageCommand, addOldMessageCommand, messages,
                myLastMessage, theirLastMessage, conversationStatus, markAllAsReadCommand);
        }

        #region Initialization helper methods
        
        /// <summary>
        /// Folds each new message into the status. A message of mine zeroes the counts since my
        /// last response and sets Neutral directly, leaving NumMessagesUnread as it was. A message
        /// from the other side raises that count. It also counts as unread if it has no seen time
        /// yet, and it flags a question if its text contains '?'.
        /// </summary>
        private static IReadOnlyReactiveProperty<ConversationStatus> GetConversationStatus(
            IUserInfo localUserInfo, 
            ReactiveCommand<IMessage> addMessageCommand, 
            ReactiveCommand markAllAsReadCommand)
        {
            var initialStatus = new ConversationStatus()
            {
                NumMessagesUnread = 0,
                NumMessageSinceMyLastResponse = 0,
                ReceivedQuestionSinceMyLastResponse = false
            };

            // The status is changed in place, so each change is notified by force.
            var result = new ReactiveProperty<ConversationStatus>(initialStatus);
            // Example: they send "When?" unseen, so since-response is 1, unread is 1, question is
            // true and the status is HasUnread. After mark-all-as-read, unread is 0 and the status
            // is WaitingForMyResponse. My reply then gives Neutral.
            addMessageCommand.Scan(initialStatus, (status, newMessage) => 
                {
                    if (newMessage.Sender == localUserInfo)
                    {
                        status.NumMessageSinceMyLastResponse = 0;
                        status.ReceivedQuestionSinceMyLastResponse = false;
                        status.StatusType = ConversationStatusType.Neutral;
                        return status;
                    }
                    else
                    {
                        status.NumMessageSinceMyLastResponse++;
                        if (!newMessage.TimeSeenByReceiver.Value.HasValue)
                            status.NumMessagesUnread++;

                        if (newMessage.Content is MessageContentText msg)
                            if (msg.Text.Contains("?"))
                                status.ReceivedQuestionSinceMyLastResponse = true;
                        
                        UpdateStatusType(status);
                        return status;
                    }
                    
                })
                .Subscribe(result.SetValueAndForceNotify);
            
            // Edits the status that result currently holds, clears only the unread count and
            // recomputes the type from the remaining fields.
            markAllAsReadCommand.Subscribe(_ =>
            {
                var status = result.Value;
                status.NumMessagesUnread = 0;
                UpdateStatusType(status);
                result.SetValueAndForceNotify(status);
            });

            return result;
        }

        /// <summary>
        /// Priority: unread first, then an open question, then any messages since my last response,
        /// else Neutral. Example: unread 0, no question and 2 since-response gives
        /// WaitingForTheirResponse.
        /// </summary>
        internal static void UpdateStatusType(ConversationStatus status)
        {
            if (status.NumMessagesUnread > 0)
                status.StatusType = ConversationStatusType.HasUnread;
            else if (status.ReceivedQuestionSinceMyLastResponse)
                status.StatusType = ConversationStatusType.WaitingForMyResponse;
            else if (status.NumMessageSinceMyLastResponse > 0)
                status.StatusType = ConversationStatusType.WaitingForTheirResponse;
            else
                status.StatusType = ConversationStatusType.Neutral;
        }
        
        #endregion

    }

}

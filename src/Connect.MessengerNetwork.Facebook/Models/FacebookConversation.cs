/*
 * Builds the model of one Facebook chat, wiring a shared ConversationProperties object to
 * FacebookPlugin calls. Builder.Build loads up to 50 newest messages when the total count is known
 * and creates commands for loading older pages, sending text, images and stickers, and marking the
 * chat as read. The message totals live in locals captured by these commands and by the
 * tryLoadNewMessages delegate, so they change over the conversation's life. A send that returns a
 * result reloads the newest message; a send that returns nothing shows a toast when the optional
 * toast plugin is present. FacebookConversation only exposes what Build assembled.
 */
namespace Connect.MessengerNetwork.Facebook.Models
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Connect.GUISupport;
    using Connect.MessengerNetwork.Facebook.Internal;
    using Connect.MessengerNetwork.Helpers;
    using Connect.MessengerNetwork.Interfaces;
    using Connect.MessengerNetwork.Types;
    using Connect.MultiMessenger.Protobuf;
    using Connect.NativePluginInteraction.Plugins;
    using Connect.Shared.ProtoMessages.Chat;
    using Connect.Translation;
    using Connect.Utilities;
    using Connect.Utilities.Collections;
    using Connect.Utilities.ExtensionMethods;
    using Connect.Utilities.ExtensionMethods.Reactive;
    using UniRx;
    using Zenject;

    /// <summary>
    /// Holds the streams and commands assembled by Builder in get-only properties and adds no
    /// behaviour of its own.
    /// </summary>
    internal class FacebookConversation : IConversation
    {
        public FacebookConversation(IUserInfo chatPartner, IReadOnlyReactiveDeque<IMessage> messages, IReadOnlyReactiveProperty<IMessage> myLastMessage, IReadOnlyReactiveProperty<IMessage> theirLastMessage, IReadOnlyReactiveProperty<ConversationStatus> conversationStatus, ReactiveCommand loadOlderMessagesCommand, ReactiveCommand markAsReadCommand, ReactiveCommand<string> sendTextMessageCommand, ReactiveCommand<URL> sendImageCommand, ReactiveCommand<Google.Protobuf.IMessage> sendSpecialPayloadCommand, Func<Conversation, bool> tryLoadNewMessages)
        {
            this.ChatPartner = chatPartner;
            this.Messages = messages;
            this.MyLastMessage = myLastMessage;
            this.TheirLastMessage = theirLastMessage;
            this.ConversationStatus = conversationStatus;
            this.LoadOlderMessagesCommand = loadOlderMessagesCommand;
            this.MarkAsReadCommand = markAsReadCommand;
            this.SendTextMessageCommand = sendTextMessageCommand;
            this.SendImageCommand = sendImageCommand;
            this.SendSpecialPayloadCommand = sendSpecialPayloadCommand;
            this.TryLoadNewMessages = tryLoadNewMessages;
        }

        #region Properties

        public IUserInfo ChatPartner { get; }
        public IReadOnlyReactiveDeque<IMessage> Messages { get; }
        public IReadOnlyReactiveProperty<IMessage> MyLastMessage { get; }
        public IReadOnlyReactiveProperty<IMessage> TheirLastMessage { get; }
        public IReadOnlyReactiveProperty<ConversationStatus> ConversationStatus { get; }
        public ReactiveCommand LoadOlderMessagesCommand { get; }
        public ReactiveCommand MarkAsReadCommand { get; }
        public ReactiveCommand<string> SendTextMessageCommand { get; }
        public ReactiveCommand<URL> SendImageCommand { get; }
        public ReactiveCommand<Google.Protobuf.IMessage> SendSpecialPayloadCommand { get; }
        /// <summary>
        /// Returns true only when an update reports more messages than already known and a load of
        /// the difference was started.
        /// </summary>
        public Func<Conversation, bool> TryLoadNewMessages { get; }

        #endregion

        #region Builder

        /// <summary>
        /// The fields are filled by Zenject; AndroidToastPlugin is optional and may stay null,
        /// which is why every toast call uses the null-conditional operator.
        /// </summary>
        internal class Builder
        {
            [Inject]
            private FacebookUserRepository FacebookUserRepository;

            [Inject]
            private FacebookPlugin FacebookPlugin;

            [Inject]
            private FacebookMessage.Builder FacebookMessageBuilder;

            [InjectOptional]
            private AndroidToastPlugin AndroidToastPlugin;

            /// <param name="messageCount">Total count, or null if unknown</param>
            public FacebookConversation Build(string conversationId, IUserInfo chatPartner, int? messageCount)
            {
                // props owns the message deque, the last-message properties and the add and
                // mark-read commands; every command below reads or feeds it.
                var props = ConversationProperties.Create(FacebookUserRepository.LocalUser);


                #region Load messages & keep track of unloaded count

                // Null means the count is unknown; both locals are captured, so later loads and
                // updates keep adjusting them.
                int? messageCountTotal = null;
                int? messageCountUnloaded = null;

                if (messageCount != null)
                {
                    messageCountTotal = messageCount;
                    // Example: a count of 120 loads 50 and leaves 70 unloaded; a count of 10 loads
                    // 10 and leaves 0.
                    int newMessageCount = Math.Min(50, messageCountTotal.Value);
                    messageCountUnloaded = messageCountTotal - newMessageCount;
                    loadMessages(newMessageCount);
                }

                // An unknown count assumes older messages exist; the value only turns false later
                // when an older page comes back empty.
                var hasOlderMessages = new ReactiveProperty<bool>(messageCountUnloaded == null || messageCountUnloaded > 0);

                #endregion

                #region Load older messages command

                ReactiveCommand loadOlderMessagesCommand = Command.Create<List<Message>>(hasOlderMessages, () =>
                {
                    var firstMessage = props.Messages.FirstOrDefault();
                    // With no loaded messages this is null; a first message without a send time
                    // falls back to the current UTC time.
                    var beforeTime = firstMessage?.TimeSent?.Value.GetValueOrDefault(DateTime.UtcNow);
                    return FacebookPlugin.GetMessages(conversationId, 50, beforeTime).Select(x => x.Message)
                                         .Do(messages =>
                                         {
                                             if (messages.Count == 0)
                                                 hasOlderMessages.Value = false; // To prevent spamming requests. If there actually is a connection failure, the user can still achieve this by navigating away and back again.
                                             // Stays null while the total is unknown, since
                                             // arithmetic on a null int? yields null.
                                             messageCountUnloaded -= messages.Count;
                                             // The list is reversed in place, so
                                             // AddOldMessageCommand receives the page in the
                                             // opposite order from the one GetMessages returned.
                                             messages.Reverse();
                                             messages.Select(FacebookMessageBuilder.Build).ForEach(x => props.AddOldMessageCommand.Execute(x));
                                         });
                });

                #endregion

                #region Send text msg command

                var sentByConnectSpamFrequency = TimeSpan.FromDays(2);
                // Replays messages already present and then follows new ones, holding the value
                // from the Max stream over their send times; messages without a time are skipped
                // and the start value is DateTime.MinValue.
                var lastMessageTime = props.Messages.ObserveAddAndReplay().Select(ae => ae.Value).Where(m => m.TimeSent.Value.HasValue).Select(m => m.TimeSent.Value.Value).Max().ToReactiveProperty(DateTime.MinValue);
                var sendTextMessageCommand = Command.Create<string>(text =>
                {
                    // Example: if the latest message is three days old, or there is none and the
                    // MinValue start applies, the gap exceeds two days and the suffix is appended.
                    if ((DateTime.UtcNow - lastMessageTime.Value) > sentByConnectSpamFrequency)
                        text += "\n(sent by connect)";
                    // DefaultIfEmpty(null) turns a send that completes without a result into null,
                    // which selects the toast branch; on success, loading one message fetches the
                    // one just sent.
                    FacebookPlugin.SendMessage(conversationId, text, "").DefaultIfEmpty(null).Subscribe(result =>
                    {
                        if (result != null)
                            loadMessages(1);
                        else
                            AndroidToastPlugin?.ShowToast(Translator.tr("R.BugMaybeBecauseOffline"));
                    });
                });

                #endregion

                #region Send image command

                var sendImageCommand = Command.Create<URL>(url =>
                {
                    // Same flow as text, but the URL goes in the third argument, the text is empty
                    // and the toast text differs.
                    FacebookPlugin.SendMessage(conversationId, "", url.Url).DefaultIfEmpty(null).Subscribe(result =>
                    {
                        if (result != null)
                            loadMessages(1);
                        else
                            AndroidToastPlugin?.ShowToast(Translator.tr("R.CantDoThatWhenOffline"));
                    });
                });

                #endregion

                #region Special payload command

                var specialCommand = Command.Create<Google.Protobuf.IMessage>(payload =>
                {
                    ChatMessagePayloadSticker payloadSticker = payload as ChatMessagePayloadSticker;

                    // Only sticker payloads are sent; any other payload type is dropped without
                    // feedback.
                    if (payloadSticker == null)
                        return;

                    var stickerPath = payloadSticker.AssetPath2D;
                    // The two replacements turn project asset paths into paths relative to the
                    // configured sticker server, which is prepended next.
                    stickerPath = stickerPath.Replace("Assets/Connect/FrontEnd/ItemGallery/Objects3D/General/", "Objects3D/");
                    stickerPath = stickerPath.Replace("Assets/Connect/FrontEnd/ItemGallery/Sticker/", "Sticker/");

                    var webaddress = Connect.Configuration.GlobalConfiguration.Instance.StickerServer.Get() + stickerPath;

                    System.Net.WebClient webClient = new System.Net.WebClient();

                    // This download runs on a worker thread and ends on the main thread; a failed one
                    // sends nothing and shows the offline toast, as a failed send does.
                    var imageBytes = Observable.Start(() => webClient.DownloadData(webaddress)).ObserveOnMainThread().DoOnTerminate(webClient.Dispose);

                    // The downloaded bytes become a PNG data URI that is passed as the image
                    // argument of SendMessage.
                    var dataUri = imageBytes.Select(bytes => "data:image/png;base64," + Convert.ToBase64String(bytes));

                    // The send starts only after the data URI arrives; CatchIgnore turns an error
                    // from the download or the send into an empty sequence.
                    dataUri.ContinueWith(uri => FacebookPlugin.SendMessage(conversationId, "", uri)).CatchIgnore().DefaultIfEmpty(null).Subscribe(result =>
                    {
                        if (result != null)
                            loadMessages(1);
                        else
                            AndroidToastPlugin?.ShowToast(Translator.tr("R.CantDoThatWhenOffline"));
                    });
                });

                #endregion

                #region Mark as read command

                // ThrottleFrame(1) lets several executions in quick succession reach the plugin as
                // one MarkAllAsRead call.
                props.MarkAllAsReadCommand
                     .ThrottleFrame(1)
                     .Then(_ => FacebookPlugin.MarkAllAsRead(conversationId))
                     .Subscribe(); // Intentionally not reading the result

                #endregion

                #region Local methods

                // Fetches the newest count messages, flattens the returned list and adds each as a
                // new message unless one with the same ConversationIndex is already loaded.
                void loadMessages(int count)
                {
                    FacebookPlugin.GetMessages(conversationId, count)
                                  .SelectMany(x => x.Message)
                                  .Select(FacebookMessageBuilder.Build)
                                  .Where(m => props.Messages.All(mm => mm.ConversationIndex != m.ConversationIndex)) // Just to make sure
                                  .Subscribe(m => props.AddNewMessageCommand.Execute(m));
                }

                // Example: total 120, unloaded 70, loaded 50, update reports 123, so 123 - 70 - 50
                // = 3 messages load. When the unloaded count is null the result is null and 50
                // load instead.
                bool tryLoadNewMessages(Conversation cUpdate)
                {
                    if (messageCountTotal != null && cUpdate.MessageCount <= messageCountTotal)
                        return false;

                    messageCountTotal = cUpdate.MessageCount;
                    int? newMessageCount = messageCountTotal - messageCountUnloaded - props.Messages.Count;
                    loadMessages(newMessageCount ?? 50);
                    return true;
                }

                #endregion

                // The conversation's MarkAsReadCommand is the same command the mark-read
                // subscription above listens to.
                return new FacebookConversation(chatPartner, props.Messages, props.MyLastMessage, props.TheirLastMessage, props.ConversationStatus, loadOlderMessagesCommand, props.MarkAllAsReadCommand, sendTextMessageCommand, sendImageCommand, specialCommand, tryLoadNewMessages);
            }

            public FacebookConversation Build(Conversation c)
            {
                // Single throws unless exactly one of the conversation's user IDs resolves to a
                // non-null user info.
                IUserInfo chatPartner = c.UserIds.Select(FacebookUserRepository.GetUserInfo).WhereNotNull().Single();
                return Build(c.ConversationId, chatPartner, c.MessageCount);
            }
        }

        #endregion
    }
}

/*
 * Turns received Message records and outgoing sends into IMessage objects whose timestamps are
 * reactive properties. The nested Builder relies on Zenject to fill its plugin and user repository
 * fields before either build method is called. Build maps a received record, and BuildAndSend
 * sends through the plugin and returns a message whose server time fills in later.
 * ConversationIndex holds the message's Unix timestamp. MarkAsRead is the only way the
 * seen-by-receiver time gets set.
 */
using System;
using System.Linq;
using Connect.MultiMessenger.Protobuf;
using Connect.MessengerNetwork.Facebook.Internal;
using Connect.MessengerNetwork.Interfaces;
using Connect.MessengerNetwork.Types.MessageContents;
using Connect.Utilities;
using UniRx;
using UnityEngine;
using Zenject;

namespace Connect.MessengerNetwork.Facebook.Models
{
    internal class FacebookMessage : IMessage
    {
        public long ConversationIndex { get; }
        public IUserInfo Sender { get; }
        public IMessageContent Content { get; }
        public IReadOnlyReactiveProperty<DateTime?> TimeSent { get; }
        public IReadOnlyReactiveProperty<DateTime?> TimeReachedServer { get; }
        public IReadOnlyReactiveProperty<DateTime?> TimeReachedReceiver { get; }
        public IReadOnlyReactiveProperty<DateTime?> TimeSeenByReceiver => _timeSeenByReceiver;

        /// <summary>
        /// Only timestamp this class writes itself; it stays null until MarkAsRead succeeds.
        /// </summary>
        private readonly ReactiveProperty<DateTime?> _timeSeenByReceiver = new ReactiveProperty<DateTime?>();

        /// <summary>
        /// Both methods dereference the injected fields, so an instance created without Zenject
        /// injection fails on first use.
        /// </summary>
        internal class Builder
        {
            [Inject] private FacebookPlugin FacebookPlugin;
            [Inject] private FacebookUserRepository FacebookUserRepository;

            public IMessage Build(Message m)
            {
                IReadOnlyReactiveProperty<DateTime?> TimeSentProperty = new ReactiveProperty<DateTime?>(m.UnixTimestamp.FromUnixTimestamp());
                // A sender id the repository cannot resolve falls back to the local user, so
                // MarkAsRead will later ignore that message.
                var sender = FacebookUserRepository.GetUserInfo(m.SenderId) ?? FacebookUserRepository.LocalUser;
                IMessageContent content = null;

                // An image wins over the text, and only the first image source is kept; a record
                // with two images and a body becomes one external image.
                if (m.ImageAttachmentSrc.Any())
                {
                    content = new MessageContentExternalImage(m.ImageAttachmentSrc.First());
                }
                else if (!string.IsNullOrEmpty(m.Body))
                {
                    content = new MessageContentText(m.Body);
                }
                else
                {
                    content = new MessageContentText("[Unreadable]");
                }
                
                var message = new FacebookMessage(m.UnixTimestamp, sender, content,
                    TimeSentProperty, TimeSentProperty);
                // The seen time becomes the moment of building, not when the message was actually
                // read.
                if (!m.IsUnread) message.MarkAsRead();
                return message;
            }

            public IMessage BuildAndSend(string conversationId, string text, string attachmentUri)
            {
                // This timestamp becomes ConversationIndex, matching received messages built from
                // their UnixTimestamp.
                var unixTimestamp = DateTime.UtcNow.ToUnixTimestamp();
                // The property holds null until SendMessage emits, and each emission replaces it
                // with the current UTC time.
                var timeReachedServer = FacebookPlugin.SendMessage(conversationId, text, attachmentUri)
                    .Select(_ => new DateTime?(DateTime.UtcNow)).ToReactiveProperty();
                // As for received messages, an image attachment takes precedence over the text.
                IMessageContent content = string.IsNullOrEmpty(attachmentUri)
                    ? new MessageContentText(text)
                    : new MessageContentExternalImage(attachmentUri);
                return new FacebookMessage(unixTimestamp, FacebookUserRepository.LocalUser,
                    content, new ReactiveProperty<DateTime?>(DateTime.UtcNow),
                    timeReachedServer);
            }
        }

        public FacebookMessage(long conversationIndex, IUserInfo sender, IMessageContent content,
            IReadOnlyReactiveProperty<DateTime?> timeSent, IReadOnlyReactiveProperty<DateTime?> timeReachedServer)
        {
            this.ConversationIndex = conversationIndex;
            this.Sender = sender;
            this.Content = content;
            this.TimeSent = timeSent;
            this.TimeReachedServer = timeReachedServer;
            // Nothing in this class ever assigns this property, so it stays null.
            this.TimeReachedReceiver = new ReactiveProperty<DateTime?>();
        }

        public void MarkAsRead()
        {
            // The first recorded seen time is kept; later calls do not overwrite it.
            if (_timeSeenByReceiver.Value.HasValue) return;
            if (Sender == FacebookUserRepository.LocalUser) return;
            _timeSeenByReceiver.Value = DateTime.UtcNow;
        }
    }
}

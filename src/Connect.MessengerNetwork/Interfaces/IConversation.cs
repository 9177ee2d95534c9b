using Connect.GUISupport;
using Connect.MessengerNetwork.Types;
using Connect.Utilities.Collections;
using Google.Protobuf;
using JetBrains.Annotations;
using UniRx;
using Connect.MessengerNetwork.Types.MessageContents;

namespace Connect.MessengerNetwork.Interfaces
{

    /// <summary>
    /// Optional features are exposed as null commands rather than disabled ones, so check for null
    /// before binding a UI control.
    /// </summary>
    public interface IConversation
    {
        IUserInfo ChatPartner { get; }
        IReadOnlyReactiveDeque<IMessage> Messages { get; }
        /// <summary>
        /// Kept separately per side so the latest message from each party is available without
        /// scanning Messages.
        /// </summary>
        IReadOnlyReactiveProperty<IMessage> MyLastMessage { get; }
        IReadOnlyReactiveProperty<IMessage> TheirLastMessage { get; }
        IReadOnlyReactiveProperty<ConversationStatus> ConversationStatus { get; }
        
        /// <summary>If this is null, then there are no earlier messages to load</summary>
        [CanBeNull] ReactiveCommand LoadOlderMessagesCommand { get; }
        
        /// <summary>If this is null, then there are no read receipt for the messages in the conversation.</summary>
        [CanBeNull] ReactiveCommand MarkAsReadCommand { get; }
        
        /// <summary>
        /// Never marked nullable, unlike the image and special-payload commands, so every
        /// conversation is expected to accept text.
        /// </summary>
        ReactiveCommand<string> SendTextMessageCommand { get; }
        
        /// <summary>
        /// If this is null then the conversation does not support sending out-of-band images.
        /// Out-of-band images are meant for images not already uploaded to the server,
        /// e.g. an image snapped with the camera.
        /// To share an image that already exists on the server, call send message
        /// with a message content image.
        /// </summary>
        [CanBeNull] ReactiveCommand<URL> SendImageCommand { get; }
        
        /// <summary>
        /// Send this command to send a special message.
        /// A special message is a message that is handled by the MMF connect client and does not show up as a text bubble.
        /// The typical example may be a "new file" message, that tells the client to download a file. 
        /// </summary>
        [CanBeNull] ReactiveCommand<Google.Protobuf.IMessage> SendSpecialPayloadCommand { get; }
    }
}

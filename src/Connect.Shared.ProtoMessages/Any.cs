/*
 * Wraps any of the program's listed protobuf messages in an envelope that carries a string type
 * name next to the message's encoded bytes, so messages of many types can travel as one byte array
 * and come back as their concrete type. Pack turns the runtime type into a name through a type
 * switch, and Unpack turns that name back into the matching parser and decodes the bytes.
 * Serialize and Deserialize chain these steps with the envelope's own encoding. The rest of the
 * class is the envelope's own protobuf message: field 1 holds the name string and field 2 the
 * bytes, with equality, hashing, sizing, writing and merging. Pack's switch and Unpack's switch
 * must use identical name strings, because a name that Unpack does not list leaves it with no
 * parser.
 */
using Google.Protobuf;

namespace Connect.Shared.ProtoMessages {
    public sealed class Any : Google.Protobuf.IMessage<Any> {
        /// <summary>
        /// Field numbers of the two envelope fields; the wire tags 10 and 18 used in WriteTo and
        /// MergeFrom are derived from them.
        /// </summary>
        public const int TypeNameFieldNumber = 1;
        public const int MessageBytesFieldNumber = 2;
        /// <summary>
        /// Packs the message, then encodes the envelope itself, so the result is always an Any on
        /// the wire and never the bare inner message; only Deserialize (or Parser plus Unpack)
        /// reads it back.
        /// </summary>
        public static byte[] Serialize(Google.Protobuf.IMessage m) => Pack(m).ToByteArray();
        /// <summary>
        /// Reverses Serialize: it first decodes the outer envelope, then dispatches on its
        /// TypeName. An envelope whose name is empty or not listed in Unpack makes GetParser return
        /// null, so the ParseFrom call in Unpack throws NullReferenceException instead of returning
        /// null.
        /// </summary>
        public static Google.Protobuf.IMessage Deserialize(byte[] bytes) => Unpack(Parser.ParseFrom(bytes));
        /// <summary>
        /// Builds an envelope whose TypeName is a fixed string chosen from the runtime type of m
        /// and whose MessageBytes is m's own protobuf encoding; the name is written literally, not
        /// read from the message descriptor.
        /// </summary>
        public static Any Pack(Google.Protobuf.IMessage m) {
            // Local function that captures m; type patterns are tested top to bottom and the first
            // match wins. A null m or an unlisted type falls to default and yields null, which the
            // TypeName setter then rejects.
            string GetTypeName() {
                switch (m) {
                    case  Bots.UserSessionStarted _: return "Bots.UserSessionStarted";
                    case  Chat.ChatMessage _: return "Chat.ChatMessage";
                    case  Chat.ChatMessageEvent _: return "Chat.ChatMessageEvent";
                    case  Chat.ChatMessagePayloadText _: return "Chat.ChatMessagePayloadText";
                    case  Chat.ChatMessagePayloadAssetImage _: return "Chat.ChatMessagePayloadAssetImage";
                    case  Chat.ChatMessageTutorial _: return "Chat.ChatMessageTutorial";
                    case  Chat.ChatMessagePayloadImage _: return "Chat.ChatMessagePayloadImage";
                    case  Chat.ChatMessagePayloadExternalImage _: return "Chat.ChatMessagePayloadExternalImage";
                    case  Chat.ChatMessagePayloadEncrypted _: return "Chat.ChatMessagePayloadEncrypted";
                    case  Chat.ChatMessagePayloadPlayRequest _: return "Chat.ChatMessagePayloadPlayRequest";
                    case  Chat.ChatMessagePayloadLogFileRequest _: return "Chat.ChatMessagePayloadLogFileRequest";
                    case  Chat.ChatMessagePayloadLogFile _: return "Chat.ChatMessagePayloadLogFile";
                    case  Chat.ChatMessagePayloadSticker _: return "Chat.ChatMessagePayloadSticker";
                    case  Games.ConnectFour.GameStarted _: return "Games.ConnectFour.GameStarted";
                    case  Games.ConnectFour.GameStopped _: return "Games.ConnectFour.GameStopped";
                    case  Games.ConnectFour.ColumnHovered _: return "Games.ConnectFour.ColumnHovered";
                    case  Games.ConnectFour.ColumnPlayed _: return "Games.ConnectFour.ColumnPlayed";
                    case  Games.ConnectFour.TeardownBoard _: return "Games.ConnectFour.TeardownBoard";
                    case  Contacts.ContactUpdate _: return "Contacts.ContactUpdate";
                    case  Contacts.ContactRemoved _: return "Contacts.ContactRemoved";
                    case  Contacts.ReverseContactUpdate _: return "Contacts.ReverseContactUpdate";
                    case  Contacts.ContactCategoryAssignments _: return "Contacts.ContactCategoryAssignments";
                    case  Contacts.OnlineStatus _: return "Contacts.OnlineStatus";
                    case  Contacts.OnlineStatusUpdate _: return "Contacts.OnlineStatusUpdate";
                    case  Contacts.ContactListRestoreRequest _: return "Contacts.ContactListRestoreRequest";
                    case  Contacts.ContactListRestoreResponse _: return "Contacts.ContactListRestoreResponse";
                    case  Contacts.ContactRestoreRequest _: return "Contacts.ContactRestoreRequest";
                    case  Contacts.ContactRestoreResponse _: return "Contacts.ContactRestoreResponse";
                    case  Contacts.ContactRequest _: return "Contacts.ContactRequest";
                    case  PID _: return "PID";
                    // An Any can itself be packed, so envelopes may nest; Unpack of such an
                    // envelope returns the inner Any still packed, and the caller must unpack it
                    // again.
                    case  Any _: return "Any";
                    case  RemotingMessage _: return "RemotingMessage";
                    case  UUID _: return "UUID";
                    case  UnixTime _: return "UnixTime";
                    case  Crypto.AESKey _: return "Crypto.AESKey";
                    case  Crypto.RSAPublicKey _: return "Crypto.RSAPublicKey";
                    case  Crypto.RSAPublicKeyRestoreRequest _: return "Crypto.RSAPublicKeyRestoreRequest";
                    case  Crypto.RSAPublicKeyRestoreResponse _: return "Crypto.RSAPublicKeyRestoreResponse";
                    case  Games.PlayRequest _: return "Games.PlayRequest";
                    case  Games.PlayRequestCanceled _: return "Games.PlayRequestCanceled";
                    case  Games.PlayRequestRejected _: return "Games.PlayRequestRejected";
                    case  Games.PlayRequestAccepted _: return "Games.PlayRequestAccepted";
                    case  Games.PlayRequestStarted _: return "Games.PlayRequestStarted";
                    case  Games.PlayRequestFinished _: return "Games.PlayRequestFinished";
                    case  Games.IsGameAvailableRequest _: return "Games.IsGameAvailableRequest";
                    case  Games.IsGameAvailableResponse _: return "Games.IsGameAvailableResponse";
                    case  Items.RestoreItemsRequest _: return "Items.RestoreItemsRequest";
                    case  Items.RestoreItemsResponse _: return "Items.RestoreItemsResponse";
                    case  Items.ProbeUnlockCodeRequest _: return "Items.ProbeUnlockCodeRequest";
                    case  Items.ProbeUnlockCodeResponse _: return "Items.ProbeUnlockCodeResponse";
                    case  Items.UnlockItemRequest _: return "Items.UnlockItemRequest";
                    case  Items.UnlockItemResponse _: return "Items.UnlockItemResponse";
                    case  Items.ItemDefinition _: return "Items.ItemDefinition";
                    case  Items.ItemStack _: return "Items.ItemStack";
                    case  Items.TutorialsState _: return "Items.TutorialsState";
                    case  Items.UnlockItemForQuest _: return "Items.UnlockItemForQuest";
                    case  MessengerNetwork.RegisterNetwork _: return "MessengerNetwork.RegisterNetwork";
                    case  MessengerNetwork.UserInfo _: return "MessengerNetwork.UserInfo";
                    case  MessengerNetwork.Conversation _: return "MessengerNetwork.Conversation";
                    case  MessengerNetwork.ChatMessage _: return "MessengerNetwork.ChatMessage";
                    case  MessengerNetwork.ChatMessageEvent _: return "MessengerNetwork.ChatMessageEvent";
                    case  MessengerNetwork.LoadMoreMessagesRequest _: return "MessengerNetwork.LoadMoreMessagesRequest";
                    case  MessengerNetwork.SendMessageRequest _: return "MessengerNetwork.SendMessageRequest";
                    case  MessengerNetwork.SendMessageResponse _: return "MessengerNetwork.SendMessageResponse";
                    case  MessengerNetwork.MarkAsReadRequest _: return "MessengerNetwork.MarkAsReadRequest";
                    case  Profile.ProfileSectionDTO _: return "Profile.ProfileSectionDTO";
                    case  Profile.ProfileLabelDTO _: return "Profile.ProfileLabelDTO";
                    case  Profile.ProfileLabelOptionDTO _: return "Profile.ProfileLabelOptionDTO";
                    case  Profile.ProfileLabelValueDTO _: return "Profile.ProfileLabelValueDTO";
                    case  Profile.SelfProfileRestoreRequest _: return "Profile.SelfProfileRestoreRequest";
                    case  Profile.SelfProfileRestoreResponse _: return "Profile.SelfProfileRestoreResponse";
                    case  Profile.SetLocale _: return "Profile.SetLocale";
                    case  UI.UIState _: return "UI.UIState";
                    case  UserActivityStatistic.ScenesStatus _: return "UserActivityStatistic.ScenesStatus";
                    case  UserActivityStatistic.TimeStatistic _: return "UserActivityStatistic.TimeStatistic";
                    case  Videos.VideoInfo _: return "Videos.VideoInfo";
                    case  Videos.VideoFolder _: return "Videos.VideoFolder";
                    case  Videos.GetVideoInfosRequest _: return "Videos.GetVideoInfosRequest";
                    case  Videos.GetVideoInfosResponse _: return "Videos.GetVideoInfosResponse";
                    default: return null;
                }
            }
            // Initializers run in order, so TypeName is assigned first; for an unlisted type or a
            // null m its CheckNotNull throws ArgumentNullException before ToByteString is reached.
            // An inner message whose fields all hold defaults encodes to zero bytes, leaving
            // MessageBytes empty.
            return new Any{TypeName = GetTypeName(), MessageBytes = m.ToByteString()};
        }
        /// <summary>
        /// Returns the decoded message typed only as IMessage, so callers cast or pattern-match to
        /// the concrete type. The name must match one of the case strings exactly, since the switch
        /// compares ordinal and case-sensitive.
        /// </summary>
        public static Google.Protobuf.IMessage Unpack(Any m) {
            // Local function mapping the stored name back to a static parser; the strings here
            // mirror those returned by Pack's GetTypeName one for one.
            Google.Protobuf.MessageParser GetParser() {
                switch (m.TypeName) {
                    case "Bots.UserSessionStarted": return Bots.UserSessionStarted.Parser;
                    case "Chat.ChatMessage": return Chat.ChatMessage.Parser;
                    case "Chat.ChatMessageEvent": return Chat.ChatMessageEvent.Parser;
                    case "Chat.ChatMessagePayloadText": return Chat.ChatMessagePayloadText.Parser;
                    case "Chat.ChatMessagePayloadAssetImage": return Chat.ChatMessagePayloadAssetImage.Parser;
                    case "Chat.ChatMessageTutorial": return Chat.ChatMessageTutorial.Parser;
                    case "Chat.ChatMessagePayloadImage": return Chat.ChatMessagePayloadImage.Parser;
                    case "Chat.ChatMessagePayloadExternalImage": return Chat.ChatMessagePayloadExternalImage.Parser;
                    case "Chat.ChatMessagePayloadEncrypted": return Chat.ChatMessagePayloadEncrypted.Parser;
                    case "Chat.ChatMessagePayloadPlayRequest": return Chat.ChatMessagePayloadPlayRequest.Parser;
                    case "Chat.ChatMessagePayloadLogFileRequest": return Chat.ChatMessagePayloadLogFileRequest.Parser;
                    case "Chat.ChatMessagePayloadLogFile": return Chat.ChatMessagePayloadLogFile.Parser;
                    case "Chat.ChatMessagePayloadSticker": return Chat.ChatMessagePayloadSticker.Parser;
                    case "Games.ConnectFour.GameStarted": return Games.ConnectFour.GameStarted.Parser;
                    case "Games.ConnectFour.GameStopped": return Games.ConnectFour.GameStopped.Parser;
                    case "Games.ConnectFour.ColumnHovered": return Games.ConnectFour.ColumnHovered.Parser;
                    case "Games.ConnectFour.ColumnPlayed": return Games.ConnectFour.ColumnPlayed.Parser;
                    case "Games.ConnectFour.TeardownBoard": return Games.ConnectFour.TeardownBoard.Parser;
                    case "Contacts.ContactUpdate": return Contacts.ContactUpdate.Parser;
                    case "Contacts.ContactRemoved": return Contacts.ContactRemoved.Parser;
                    case "Contacts.ReverseContactUpdate": return Contacts.ReverseContactUpdate.Parser;
                    case "Contacts.ContactCategoryAssignments": return Contacts.ContactCategoryAssignments.Parser;
                    case "Contacts.OnlineStatus": return Contacts.OnlineStatus.Parser;
                    case "Contacts.OnlineStatusUpdate": return Contacts.OnlineStatusUpdate.Parser;
                    case "Contacts.ContactListRestoreRequest": return Contacts.ContactListRestoreRequest.Parser;
                    case "Contacts.ContactListRestoreResponse": return Contacts.ContactListRestoreResponse.Parser;
                    case "Contacts.ContactRestoreRequest": return Contacts.ContactRestoreRequest.Parser;
                    case "Contacts.ContactRestoreResponse": return Contacts.ContactRestoreResponse.Parser;
                    case "Contacts.ContactRequest": return Contacts.ContactRequest.Parser;
                    case "PID": return PID.Parser;
                    // Returns this class's own parser, so the result is the nested envelope
                    // itself, not the message inside it.
                    case "Any": return Parser;
                    case "RemotingMessage": return RemotingMessage.Parser;
                    case "UUID": return UUID.Parser;
                    case "UnixTime": return UnixTime.Parser;
                    case "Crypto.AESKey": return Crypto.AESKey.Parser;
                    case "Crypto.RSAPublicKey": return Crypto.RSAPublicKey.Parser;
                    case "Crypto.RSAPublicKeyRestoreRequest": return Crypto.RSAPublicKeyRestoreRequest.Parser;
                    case "Crypto.RSAPublicKeyRestoreResponse": return Crypto.RSAPublicKeyRestoreResponse.Parser;
                    case "Games.PlayRequest": return Games.PlayRequest.Parser;
                    case "Games.PlayRequestCanceled": return Games.PlayRequestCanceled.Parser;
                    case "Games.PlayRequestRejected": return Games.PlayRequestRejected.Parser;
                    case "Games.PlayRequestAccepted": return Games.PlayRequestAccepted.Parser;
                    case "Games.PlayRequestStarted": return Games.PlayRequestStarted.Parser;
                    case "Games.PlayRequestFinished": return Games.PlayRequestFinished.Parser;
                    case "Games.IsGameAvailableRequest": return Games.IsGameAvailableRequest.Parser;
                    case "Games.IsGameAvailableResponse": return Games.IsGameAvailableResponse.Parser;
                    case "Items.RestoreItemsRequest": return Items.RestoreItemsRequest.Parser;
                    case "Items.RestoreItemsResponse": return Items.RestoreItemsResponse.Parser;
                    case "Items.ProbeUnlockCodeRequest": return Items.ProbeUnlockCodeRequest.Parser;
                    case "Items.ProbeUnlockCodeResponse": return Items.ProbeUnlockCodeResponse.Parser;
                    case "Items.UnlockItemRequest": return Items.UnlockItemRequest.Parser;
                    case "Items.UnlockItemResponse": return Items.UnlockItemResponse.Parser;
                    case "Items.ItemDefinition": return Items.ItemDefinition.Parser;
                    case "Items.ItemStack": return Items.ItemStack.Parser;
                    case "Items.TutorialsState": return Items.TutorialsState.Parser;
                    case "Items.UnlockItemForQuest": return Items.UnlockItemForQuest.Parser;
                    case "MessengerNetwork.RegisterNetwork": return MessengerNetwork.RegisterNetwork.Parser;
                    case "MessengerNetwork.UserInfo": return MessengerNetwork.UserInfo.Parser;
                    case "MessengerNetwork.Conversation": return MessengerNetwork.Conversation.Parser;
                    case "MessengerNetwork.ChatMessage": return MessengerNetwork.ChatMessage.Parser;
                    case "MessengerNetwork.ChatMessageEvent": return MessengerNetwork.ChatMessageEvent.Parser;
                    case "MessengerNetwork.LoadMoreMessagesRequest": return MessengerNetwork.LoadMoreMessagesRequest.Parser;
                    case "MessengerNetwork.SendMessageRequest": return MessengerNetwork.SendMessageRequest.Parser;
                    case "MessengerNetwork.SendMessageResponse": return MessengerNetwork.SendMessageResponse.Parser;
                    case "MessengerNetwork.MarkAsReadRequest": return MessengerNetwork.MarkAsReadRequest.Parser;
                    case "Profile.ProfileSectionDTO": return Profile.ProfileSectionDTO.Parser;
                    case "Profile.ProfileLabelDTO": return Profile.ProfileLabelDTO.Parser;
                    case "Profile.ProfileLabelOptionDTO": return Profile.ProfileLabelOptionDTO.Parser;
                    case "Profile.ProfileLabelValueDTO": return Profile.ProfileLabelValueDTO.Parser;
                    case "Profile.SelfProfileRestoreRequest": return Profile.SelfProfileRestoreRequest.Parser;
                    case "Profile.SelfProfileRestoreResponse": return Profile.SelfProfileRestoreResponse.Parser;
                    case "Profile.SetLocale": return Profile.SetLocale.Parser;
                    case "UI.UIState": return UI.UIState.Parser;
                    case "UserActivityStatistic.ScenesStatus": return UserActivityStatistic.ScenesStatus.Parser;
                    case "UserActivityStatistic.TimeStatistic": return UserActivityStatistic.TimeStatistic.Parser;
                    case "Videos.VideoInfo": return Videos.VideoInfo.Parser;
                    case "Videos.VideoFolder": return Videos.VideoFolder.Parser;
                    case "Videos.GetVideoInfosRequest": return Videos.GetVideoInfosRequest.Parser;
                    case "Videos.GetVideoInfosResponse": return Videos.GetVideoInfosResponse.Parser;
                    default: return null;
                }
            }
            // Empty MessageBytes still yields a message: parsing zero bytes gives a default
            // instance of the named type, so an all-default inner message survives the round trip
            // from its name alone.
            return GetParser().ParseFrom(m.MessageBytes);
        }
        /// <summary>
        /// Parser is the shared static instance built at the bottom of the class; Descriptor is the
        /// second message type (index 1) listed in the CoreReflection file descriptor, so the
        /// position of this message in that file must not change.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode]public static Google.Protobuf.MessageParser<Any> Parser { get { return _parser; } }[System.Diagnostics.DebuggerNonUserCode]public static Google.Protobuf.Reflection.MessageDescriptor Descriptor {
            get { return CoreReflection.Descriptor.MessageTypes[1]; }
        }
        /// <summary>
        /// Explicit interface member that forwards to the static Descriptor, so code holding only
        /// an IMessage sees the same descriptor.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode] Google.Protobuf.Reflection.MessageDescriptor Google.Protobuf.IMessage.Descriptor {
            get { return Descriptor; }
        }
        [System.Diagnostics.DebuggerNonUserCode]public Any() {
        }
        /// <summary>
        /// Copy constructor used by Clone; it copies references, which is enough because string and
        /// ByteString are both immutable.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode]public Any(Any other) : this() {
            typeName_ = other.typeName_;
            messageBytes_ = other.messageBytes_;
        }

        [System.Diagnostics.DebuggerNonUserCode]public Any Clone() {
            return new Any(this);
        }
        /// <summary>
        /// The setter refuses null via CheckNotNull, and this is what makes Pack throw for unlisted
        /// types; an unset name is the empty string, not null.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode]public string TypeName {
            get { return typeName_; }
            set {
                typeName_ = Google.Protobuf.ProtoPreconditions.CheckNotNull(value, "value");
            }
        }
        /// <summary>
        /// Empty string is the proto3 default, meaning the field is absent; WriteTo, CalculateSize
        /// and MergeFrom all treat a zero length as not set.
        /// </summary>
        private string typeName_ = "";
        /// <summary>
        /// Like TypeName, null is rejected; absence is represented by ByteString.Empty.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode]public Google.Protobuf.ByteString MessageBytes {
            get { return messageBytes_; }
            set {
                messageBytes_ = Google.Protobuf.ProtoPreconditions.CheckNotNull(value, "value");
            }
        }
        private Google.Protobuf.ByteString messageBytes_ = Google.Protobuf.ByteString.Empty;
        /// <summary>
        /// Routes any object through the typed overload; a non-Any becomes null through the as cast
        /// and compares unequal.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode]public override bool Equals(object other) {
            return Equals(other as Any);
        }
        /// <summary>
        /// Value equality over both fields: string comparison is ordinal and ByteString's ==
        /// compares byte content, so two separately parsed envelopes with the same name and bytes
        /// are equal.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode]public bool Equals(Any other) {
            if (ReferenceEquals(other, null)) {
                return false;
            }

            if (ReferenceEquals(other, this)) {
                return true;
            }
            if (TypeName != other.TypeName) return false;
            if (MessageBytes != other.MessageBytes) return false;
            return true;
        }

        /// <summary>
        /// Starts at 1 and XORs in only non-empty fields, so an all-default envelope hashes to 1;
        /// equal envelopes by Equals always produce the same hash.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode]public override int GetHashCode() {
            var hash = 1;
            if (TypeName.Length != 0) {
                hash ^= TypeName.GetHashCode();
            }
            if (MessageBytes.Length != 0) {
                hash ^= MessageBytes.GetHashCode();
            }
            return hash;
        }

        /// <summary>
        /// Renders the envelope as diagnostic JSON, with the bytes field shown in base64 form
        /// rather than as the decoded inner message.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode]public override string ToString() {
            return Google.Protobuf.JsonFormatter.ToDiagnosticString(this);
        }

        /// <summary>
        /// Writes only non-default fields, as proto3 requires; each tag is field number shifted
        /// left three bits plus wire type 2 for length-delimited data, so field 1 gives 10 and
        /// field 2 gives 18.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode]public void WriteTo(Google.Protobuf.CodedOutputStream output) {
            if (TypeName.Length != 0) {
                output.WriteRawTag(10);
                output.WriteString(TypeName);
            }
            if (MessageBytes.Length != 0) {
                output.WriteRawTag(18);
                output.WriteBytes(MessageBytes);
            }
        }
        /// <summary>
        /// Must agree with WriteTo byte for byte. Each tag costs one byte because both field
        /// numbers are below 16; ComputeStringSize and ComputeBytesSize include the length prefix.
        /// Example: TypeName "PID" with empty bytes gives 1 + (1 + 3) = 5.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode]public int CalculateSize() {
            var size = 0;
            if (TypeName.Length != 0) {
                size += 1 + Google.Protobuf.CodedOutputStream.ComputeStringSize(TypeName);
            }
            if (MessageBytes.Length != 0) {
                size += 1 + Google.Protobuf.CodedOutputStream.ComputeBytesSize(MessageBytes);
            }
            return size;
        }
        /// <summary>
        /// Proto3 merge: a null source is ignored and only non-empty source fields overwrite, so
        /// merging can set fields but never clear them back to empty.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode]public void MergeFrom(Any other) {
            if (other == null) {
                return;
            }
            if (other.TypeName.Length != 0) {
                TypeName = other.TypeName;
            }
            if (other.MessageBytes.Length != 0) {
                MessageBytes = other.MessageBytes;
            }
        }

        /// <summary>
        /// Reads tags until ReadTag returns 0 at end of input. Unknown tags are skipped without
        /// being kept, so re-encoding drops them; a field seen twice keeps its last value.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode]public void MergeFrom(Google.Protobuf.CodedInputStream input) {
            uint tag;
            while ((tag = input.ReadTag()) != 0) {
                switch(tag) {
                    default:
                        input.SkipLastField();
                        break;
                    case 10: {
                        TypeName = input.ReadString();
                        break;
                    }
                    case 18: {
                        MessageBytes = input.ReadBytes();
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// The factory gives every parse a fresh empty Any, which MergeFrom then fills from the
        /// input stream.
        /// </summary>
        private static readonly Google.Protobuf.MessageParser<Any> _parser = new Google.Protobuf.MessageParser<Any>(() => new Any());
    }
}

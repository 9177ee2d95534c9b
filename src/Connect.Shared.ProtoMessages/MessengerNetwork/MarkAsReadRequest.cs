/*
 * Defines MarkAsReadRequest, a protobuf message that carries a list of chat message id strings as
 * repeated field 1. Its descriptor is looked up at index 8 of MessengerNetworkReflection's
 * descriptor. MergeFrom(CodedInputStream) appends ids as they are read, WriteTo emits them in list
 * order, and CalculateSize uses the same codec to predict that output.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Connect.Shared.ProtoMessages.MessengerNetwork {

  public sealed class MarkAsReadRequest : pb::IMessage<MarkAsReadRequest> {
    private static readonly pb::MessageParser<MarkAsReadRequest> _parser = new pb::MessageParser<MarkAsReadRequest>(() => new MarkAsReadRequest());
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static pb::MessageParser<MarkAsReadRequest> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static pbr::MessageDescriptor Descriptor {
      // Index 8 must match this message's position in the shared descriptor.
      get { return MessengerNetworkReflection.Descriptor.MessageTypes[8]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public MarkAsReadRequest() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public MarkAsReadRequest(MarkAsReadRequest other) : this() {
      chatMessageIds_ = other.chatMessageIds_.Clone();
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public MarkAsReadRequest Clone() {
      return new MarkAsReadRequest(this);
    }

    public const int ChatMessageIdsFieldNumber = 1;
    /// <summary>
    /// Tag 10 is field 1 with wire type 2. Each id is written under its own tag rather than packed
    /// together.
    /// </summary>
    private static readonly pb::FieldCodec<string> _repeated_chatMessageIds_codec
        = pb::FieldCodec.ForString(10);
    /// <summary>
    /// Readonly and never null; callers add ids to this list in place.
    /// </summary>
    private readonly pbc::RepeatedField<string> chatMessageIds_ = new pbc::RepeatedField<string>();
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public pbc::RepeatedField<string> ChatMessageIds {
      get { return chatMessageIds_; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override bool Equals(object other) {
      return Equals(other as MarkAsReadRequest);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool Equals(MarkAsReadRequest other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // Comparison is element by element in order, so the same ids in a different order are
      // unequal.
      if(!chatMessageIds_.Equals(other.chatMessageIds_)) return false;
      return true;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override int GetHashCode() {
      int hash = 1;
      hash ^= chatMessageIds_.GetHashCode();
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void WriteTo(pb::CodedOutputStream output) {
      // An empty list writes no bytes. Each id is written as a tag, a length and its UTF-8 bytes.
      chatMessageIds_.WriteTo(output, _repeated_chatMessageIds_codec);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public int CalculateSize() {
      int size = 0;
      // For example, the ids "a" and "bc" size to (1 + 1 + 1) + (1 + 1 + 2) = 7 bytes.
      size += chatMessageIds_.CalculateSize(_repeated_chatMessageIds_codec);
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void MergeFrom(MarkAsReadRequest other) {
      if (other == null) {
        return;
      }
      // Appends the other message's ids and keeps duplicates.
      chatMessageIds_.Add(other.chatMessageIds_);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void MergeFrom(pb::CodedInputStream input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
        switch(tag) {
          default:
            input.SkipLastField();
            break;
          case 10: {
            // Each occurrence of tag 10 adds one id to the end of the list.
            chatMessageIds_.AddEntriesFrom(input, _repeated_chatMessageIds_codec);
            break;
          }
        }
      }
    }

  }
}
#endregion

#pragma warning restore 1591, 0612, 3021

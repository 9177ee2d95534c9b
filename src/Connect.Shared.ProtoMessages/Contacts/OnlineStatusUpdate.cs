/*
 * Pairs a user id (field 1) with that user's OnlineStatus (field 2) as a protocol buffer message,
 * so the whole nested status travels inside it. Both fields are optional objects, and null means
 * absent. WriteTo, CalculateSize and GetHashCode skip a null field, and the MergeFrom overloads
 * merge into the nested objects rather than replacing them. The copy constructor makes a deep copy
 * through each field's own Clone.
 */
using pb = global::Google.Protobuf;

namespace Connect.Shared.ProtoMessages.Contacts {
  public sealed class OnlineStatusUpdate : pb::IMessage<OnlineStatusUpdate> {
    private static readonly pb::MessageParser<OnlineStatusUpdate> _parser = new pb::MessageParser<OnlineStatusUpdate>(() => new OnlineStatusUpdate());
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static pb::MessageParser<OnlineStatusUpdate> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static pb::Reflection.MessageDescriptor Descriptor {
      // Index 5 in the contacts descriptor's message list, used for reflection and for ToString's
      // JSON.
      get { return global::Connect.Shared.ProtoMessages.Contacts.ContactsReflection.Descriptor.MessageTypes[5]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    pb::Reflection.MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public OnlineStatusUpdate() {
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public OnlineStatusUpdate(OnlineStatusUpdate other) : this() {
      // Both fields are cloned. OnlineStatus's copy constructor also clones its timestamp, so the
      // copy shares no objects with the source.
      userId_ = other.userId_ != null ? other.UserId.Clone() : null;
      OnlineStatus = other.onlineStatus_ != null ? other.OnlineStatus.Clone() : null;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public OnlineStatusUpdate Clone() {
      return new OnlineStatusUpdate(this);
    }

    /// <summary>Field number for the "user_id" field.</summary>
    public const int UserIdFieldNumber = 1;
    private global::Connect.Shared.ProtoMessages.UUID userId_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public global::Connect.Shared.ProtoMessages.UUID UserId {
      get { return userId_; }
      set {
        userId_ = value;
      }
    }

    /// <summary>Field number for the "online_status" field.</summary>
    public const int OnlineStatusFieldNumber = 2;
    private global::Connect.Shared.ProtoMessages.Contacts.OnlineStatus onlineStatus_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public global::Connect.Shared.ProtoMessages.Contacts.OnlineStatus OnlineStatus {
      get { return onlineStatus_; }
      set {
        onlineStatus_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override bool Equals(object other) {
      return Equals(other as OnlineStatusUpdate);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public bool Equals(OnlineStatusUpdate other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // Each field is compared with object.Equals, which handles nulls and then calls the field's
      // own Equals. For the status, that compares the flag and the timestamp.
      if (!object.Equals(UserId, other.UserId)) return false;
      if (!object.Equals(OnlineStatus, other.OnlineStatus)) return false;
      return true;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override int GetHashCode() {
      int hash = 1;
      // Only non-null fields are XORed into a hash that starts at 1.
      if (userId_ != null) hash ^= UserId.GetHashCode();
      if (onlineStatus_ != null) hash ^= OnlineStatus.GetHashCode();
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public void WriteTo(pb::CodedOutputStream output) {
      if (userId_ != null) {
        // Tag 10 is (1 << 3) | 2 for the id. Tag 18 is (2 << 3) | 2 for the nested status, and
        // both are written length-prefixed.
        output.WriteRawTag(10);
        output.WriteMessage(UserId);
      }
      if (onlineStatus_ != null) {
        output.WriteRawTag(18);
        output.WriteMessage(OnlineStatus);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public int CalculateSize() {
      int size = 0;
      if (userId_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(UserId);
      }
      if (onlineStatus_ != null) {
        // For example, a status whose only set field is a true flag has a 2-byte body. With its
        // 1-byte length prefix and 1-byte tag, this field adds 4 bytes.
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(OnlineStatus);
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public void MergeFrom(OnlineStatusUpdate other) {
      if (other == null) {
        return;
      }
      // The incoming id is merged into the existing one, created if needed, so the reference held
      // here is kept.
      if (other.userId_ != null) {
        if (userId_ == null) {
          userId_ = new global::Connect.Shared.ProtoMessages.UUID();
        }
        UserId.MergeFrom(other.UserId);
      }
      // The nested status is merged through OnlineStatus.MergeFrom, so a false flag in the
      // incoming status leaves a true flag here unchanged.
      if (other.onlineStatus_ != null) {
        if (onlineStatus_ == null) {
          onlineStatus_ = new global::Connect.Shared.ProtoMessages.Contacts.OnlineStatus();
        }
        OnlineStatus.MergeFrom(other.OnlineStatus);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public void MergeFrom(pb::CodedInputStream input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
        switch(tag) {
          default:
            // Unknown tags are skipped, and reading stops when ReadTag returns 0.
            input.SkipLastField();
            break;
          case 10: {
            // A field object is created on first sight and ReadMessage merges into it, so a field
            // that repeats in the stream combines its values.
            if (userId_ == null) {
              userId_ = new global::Connect.Shared.ProtoMessages.UUID();
            }
            input.ReadMessage(userId_);
            break;
          }
          case 18: {
            if (onlineStatus_ == null) {
              onlineStatus_ = new global::Connect.Shared.ProtoMessages.Contacts.OnlineStatus();
            }
            input.ReadMessage(onlineStatus_);
            break;
          }
        }
      }
    }

  }
}

/*
 * Wraps a single optional ContactUpdate message as field 1 of a protocol buffer message. WriteTo
 * and CalculateSize emit the field only when it is set, and both MergeFrom overloads merge into an
 * existing ContactUpdate rather than replacing it. An instance with no ContactUpdate serialises to
 * zero bytes.
 */
using pb = global::Google.Protobuf;

namespace Connect.Shared.ProtoMessages.Contacts {
  public sealed class ReverseContactUpdate : pb::IMessage<ReverseContactUpdate> {
    private static readonly pb::MessageParser<ReverseContactUpdate> _parser = new pb::MessageParser<ReverseContactUpdate>(() => new ReverseContactUpdate());
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static pb::MessageParser<ReverseContactUpdate> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static pb::Reflection.MessageDescriptor Descriptor {
      // Index 2 in the contacts descriptor's message list. ToString depends on it to name the
      // field.
      get { return global::Connect.Shared.ProtoMessages.Contacts.ContactsReflection.Descriptor.MessageTypes[2]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    pb::Reflection.MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public ReverseContactUpdate() {
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public ReverseContactUpdate(ReverseContactUpdate other) : this() {
      // The nested message is copied with ContactUpdate's own Clone, and a null value stays null.
      ContactUpdate = other.contactUpdate_ != null ? other.ContactUpdate.Clone() : null;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public ReverseContactUpdate Clone() {
      return new ReverseContactUpdate(this);
    }

    /// <summary>Field number for the "contact_update" field.</summary>
    public const int ContactUpdateFieldNumber = 1;
    private global::Connect.Shared.ProtoMessages.Contacts.ContactUpdate contactUpdate_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public global::Connect.Shared.ProtoMessages.Contacts.ContactUpdate ContactUpdate {
      get { return contactUpdate_; }
      set {
        contactUpdate_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override bool Equals(object other) {
      return Equals(other as ReverseContactUpdate);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public bool Equals(ReverseContactUpdate other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // object.Equals makes two null values equal and a null against a set value unequal, then
      // defers to ContactUpdate's Equals.
      if (!object.Equals(ContactUpdate, other.ContactUpdate)) return false;
      return true;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override int GetHashCode() {
      int hash = 1;
      // The hash stays 1 when no ContactUpdate is set.
      if (contactUpdate_ != null) hash ^= ContactUpdate.GetHashCode();
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public void WriteTo(pb::CodedOutputStream output) {
      if (contactUpdate_ != null) {
        // Tag 10 is (1 << 3) | 2: field 1, length-delimited, followed by the nested message's
        // length prefix and bytes.
        output.WriteRawTag(10);
        output.WriteMessage(ContactUpdate);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public int CalculateSize() {
      int size = 0;
      if (contactUpdate_ != null) {
        // One tag byte plus ComputeMessageSize, which includes the length prefix and the
        // ContactUpdate body.
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(ContactUpdate);
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public void MergeFrom(ReverseContactUpdate other) {
      if (other == null) {
        return;
      }
      // The incoming value is merged into the existing ContactUpdate, created if absent, so its
      // fields combine with the ones already held.
      if (other.contactUpdate_ != null) {
        if (contactUpdate_ == null) {
          contactUpdate_ = new global::Connect.Shared.ProtoMessages.Contacts.ContactUpdate();
        }
        ContactUpdate.MergeFrom(other.ContactUpdate);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public void MergeFrom(pb::CodedInputStream input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
        switch(tag) {
          default:
            // Unknown tags are skipped rather than rejected. The loop ends when ReadTag returns 0.
            input.SkipLastField();
            break;
          case 10: {
            // A missing ContactUpdate is created before ReadMessage fills it, so a repeated tag 10
            // merges into the same object.
            if (contactUpdate_ == null) {
              contactUpdate_ = new global::Connect.Shared.ProtoMessages.Contacts.ContactUpdate();
            }
            input.ReadMessage(contactUpdate_);
            break;
          }
        }
      }
    }

  }
}

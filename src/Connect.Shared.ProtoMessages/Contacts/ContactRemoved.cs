/*
 * Wraps one optional user id (field 1) as a protocol buffer message. MergeFrom reads it from a
 * CodedInputStream or merges another instance, while WriteTo and CalculateSize write it and
 * measure it. Both skip a null id, so an instance with no id serialises to zero bytes.
 */
using pb = global::Google.Protobuf;

namespace Connect.Shared.ProtoMessages.Contacts {
  public sealed class ContactRemoved : pb::IMessage<ContactRemoved> {
    private static readonly pb::MessageParser<ContactRemoved> _parser = new pb::MessageParser<ContactRemoved>(() => new ContactRemoved());
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static pb::MessageParser<ContactRemoved> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static pb::Reflection.MessageDescriptor Descriptor {
      // Index 1 is this message's position in the contacts descriptor. ToString's JSON output
      // depends on it being correct.
      get { return global::Connect.Shared.ProtoMessages.Contacts.ContactsReflection.Descriptor.MessageTypes[1]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    pb::Reflection.MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public ContactRemoved() {
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public ContactRemoved(ContactRemoved other) : this() {
      // The id is cloned, so the copy does not share the UUID object, and a null id stays null.
      ContactUserId = other.contactUserId_ != null ? other.ContactUserId.Clone() : null;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public ContactRemoved Clone() {
      return new ContactRemoved(this);
    }

    /// <summary>Field number for the "contact_user_id" field.</summary>
    public const int ContactUserIdFieldNumber = 1;
    private global::Connect.Shared.ProtoMessages.UUID contactUserId_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public global::Connect.Shared.ProtoMessages.UUID ContactUserId {
      get { return contactUserId_; }
      set {
        contactUserId_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override bool Equals(object other) {
      return Equals(other as ContactRemoved);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public bool Equals(ContactRemoved other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // object.Equals treats two null ids as equal before it defers to UUID's Equals.
      if (!object.Equals(ContactUserId, other.ContactUserId)) return false;
      return true;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override int GetHashCode() {
      int hash = 1;
      // The hash stays at 1 when the id is null.
      if (contactUserId_ != null) hash ^= ContactUserId.GetHashCode();
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public void WriteTo(pb::CodedOutputStream output) {
      if (contactUserId_ != null) {
        // Tag 10 is (1 << 3) | 2: field 1, length-delimited, followed by the length-prefixed UUID
        // bytes.
        output.WriteRawTag(10);
        output.WriteMessage(ContactUserId);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public int CalculateSize() {
      int size = 0;
      if (contactUserId_ != null) {
        // One tag byte plus the UUID's length prefix and body, which WriteTo must produce exactly.
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(ContactUserId);
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public void MergeFrom(ContactRemoved other) {
      if (other == null) {
        return;
      }
      // The id is merged into an existing UUID, created if absent, instead of replacing the
      // reference.
      if (other.contactUserId_ != null) {
        if (contactUserId_ == null) {
          contactUserId_ = new global::Connect.Shared.ProtoMessages.UUID();
        }
        ContactUserId.MergeFrom(other.ContactUserId);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public void MergeFrom(pb::CodedInputStream input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
        switch(tag) {
          default:
            // Unknown tags are skipped so that extra fields in the input do not stop the parse.
            input.SkipLastField();
            break;
          case 10: {
            // An id object is created on first use. ReadMessage then merges into it, so a repeated
            // tag 10 combines with the earlier value.
            if (contactUserId_ == null) {
              contactUserId_ = new global::Connect.Shared.ProtoMessages.UUID();
            }
            input.ReadMessage(contactUserId_);
            break;
          }
        }
      }
    }

  }
}

/*
 * A protobuf message with no fields, entry 0 of the ContactsReflection descriptor, so it heads
 * that class's registration list. Output is empty, size is zero, and every instance equals every
 * other. Parsing steps over each field in the input and keeps none.
 */
using pb = global::Google.Protobuf;

namespace Connect.Shared.ProtoMessages.Contacts {
  public sealed class ContactUpdate : pb::IMessage<ContactUpdate> {
    /// <summary>
    /// Every parse gets a new empty instance from this factory.
    /// </summary>
    private static readonly pb::MessageParser<ContactUpdate> _parser = new pb::MessageParser<ContactUpdate>(() => new ContactUpdate());
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static pb::MessageParser<ContactUpdate> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static pb::Reflection.MessageDescriptor Descriptor {
      // Index 0 is the first type registered by the ContactsReflection static constructor, which
      // runs on first access.
      get { return global::Connect.Shared.ProtoMessages.Contacts.ContactsReflection.Descriptor.MessageTypes[0]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    pb::Reflection.MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public ContactUpdate() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public ContactUpdate(ContactUpdate other) : this() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public ContactUpdate Clone() {
      return new ContactUpdate(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override bool Equals(object other) {
      // A non-ContactUpdate argument becomes null and compares unequal.
      return Equals(other as ContactUpdate);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public bool Equals(ContactUpdate other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // With no fields, two non-null instances cannot differ.
      return true;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override int GetHashCode() {
      // One constant hash, in step with the all-equal Equals.
      int hash = 1;
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    /// <summary>
    /// Serializes to no bytes.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public void WriteTo(pb::CodedOutputStream output) {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public int CalculateSize() {
      // Zero, matching the empty output of WriteTo.
      int size = 0;
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public void MergeFrom(ContactUpdate other) {
      if (other == null) {
        return;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public void MergeFrom(pb::CodedInputStream input) {
      uint tag;
      // The loop ends when ReadTag gives 0 at the end of input.
      while ((tag = input.ReadTag()) != 0) {
        switch(tag) {
          default:
            // No field is recognized, so each value is skipped and dropped.
            input.SkipLastField();
            break;
        }
      }
    }

  }
}

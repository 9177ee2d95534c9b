/*
 * A protobuf message that declares no fields. Every instance serializes to zero bytes and equals
 * every other instance, and parsing accepts well-formed input but keeps none of it. Its descriptor
 * is entry 6 of the ContactsReflection file descriptor. Like any IMessage, it can be handed to
 * Remoting.Call.
 */
using pb = global::Google.Protobuf;

namespace Connect.Shared.ProtoMessages.Contacts {
  public sealed class ContactListRestoreRequest : pb::IMessage<ContactListRestoreRequest> {
    /// <summary>
    /// The parser calls this factory for each parse, so every parse starts from a fresh empty
    /// instance.
    /// </summary>
    private static readonly pb::MessageParser<ContactListRestoreRequest> _parser = new pb::MessageParser<ContactListRestoreRequest>(() => new ContactListRestoreRequest());
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static pb::MessageParser<ContactListRestoreRequest> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static pb::Reflection.MessageDescriptor Descriptor {
      // Index 6 is this type's place in the list ContactsReflection registers. Reading it first
      // runs that class's static constructor.
      get { return global::Connect.Shared.ProtoMessages.Contacts.ContactsReflection.Descriptor.MessageTypes[6]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    pb::Reflection.MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public ContactListRestoreRequest() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public ContactListRestoreRequest(ContactListRestoreRequest other) : this() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public ContactListRestoreRequest Clone() {
      return new ContactListRestoreRequest(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override bool Equals(object other) {
      // An object of another type turns into null through the cast and compares unequal.
      return Equals(other as ContactListRestoreRequest);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public bool Equals(ContactListRestoreRequest other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // With no fields to compare, any two non-null instances are equal.
      return true;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override int GetHashCode() {
      // A constant hash stays consistent with Equals, which treats all instances as equal.
      int hash = 1;
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    /// <summary>
    /// Nothing to write, so a serialized instance is empty.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public void WriteTo(pb::CodedOutputStream output) {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public int CalculateSize() {
      // Zero matches WriteTo, which writes no bytes.
      int size = 0;
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public void MergeFrom(ContactListRestoreRequest other) {
      if (other == null) {
        return;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public void MergeFrom(pb::CodedInputStream input) {
      uint tag;
      // ReadTag returns 0 at the end of the input, which ends the loop.
      while ((tag = input.ReadTag()) != 0) {
        switch(tag) {
          default:
            // Every field in the input is skipped and not retained, so merging leaves this
            // instance unchanged.
            input.SkipLastField();
            break;
        }
      }
    }

  }
}

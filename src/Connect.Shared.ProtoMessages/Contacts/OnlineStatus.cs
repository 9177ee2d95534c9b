/*
 * Pairs an online flag (field 1) with an optional UnixTime timestamp (field 2) as a protocol
 * buffer message, and is nested inside OnlineStatusUpdate. Reading goes through
 * MergeFrom(CodedInputStream) and writing through WriteTo. CalculateSize predicts WriteTo's output
 * by skipping the same defaults: a false flag and a null timestamp.
 */
using pb = global::Google.Protobuf;

namespace Connect.Shared.ProtoMessages.Contacts {
  public sealed class OnlineStatus : pb::IMessage<OnlineStatus> {
    private static readonly pb::MessageParser<OnlineStatus> _parser = new pb::MessageParser<OnlineStatus>(() => new OnlineStatus());
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static pb::MessageParser<OnlineStatus> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static pb::Reflection.MessageDescriptor Descriptor {
      // Index 4 in the contacts descriptor's message list. ToString relies on it for field names.
      get { return global::Connect.Shared.ProtoMessages.Contacts.ContactsReflection.Descriptor.MessageTypes[4]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    pb::Reflection.MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public OnlineStatus() {
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public OnlineStatus(OnlineStatus other) : this() {
      // The flag copies by value, and the timestamp is cloned so the copy owns its own UnixTime.
      isOnline_ = other.isOnline_;
      LastOnline = other.lastOnline_ != null ? other.LastOnline.Clone() : null;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public OnlineStatus Clone() {
      return new OnlineStatus(this);
    }

    /// <summary>Field number for the "is_online" field.</summary>
    public const int IsOnlineFieldNumber = 1;
    private bool isOnline_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public bool IsOnline {
      get { return isOnline_; }
      set {
        isOnline_ = value;
      }
    }

    /// <summary>Field number for the "last_online" field.</summary>
    public const int LastOnlineFieldNumber = 2;
    private global::Connect.Shared.ProtoMessages.UnixTime lastOnline_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public global::Connect.Shared.ProtoMessages.UnixTime LastOnline {
      get { return lastOnline_; }
      set {
        lastOnline_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override bool Equals(object other) {
      return Equals(other as OnlineStatus);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public bool Equals(OnlineStatus other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (IsOnline != other.IsOnline) return false;
      // A null timestamp on both sides counts as equal, and a null on only one side does not.
      if (!object.Equals(LastOnline, other.LastOnline)) return false;
      return true;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override int GetHashCode() {
      int hash = 1;
      // A false flag and a null timestamp are left out, so equal instances hash alike.
      if (IsOnline != false) hash ^= IsOnline.GetHashCode();
      if (lastOnline_ != null) hash ^= LastOnline.GetHashCode();
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public void WriteTo(pb::CodedOutputStream output) {
      if (IsOnline != false) {
        // Tag 8 is (1 << 3) | 0: field 1 as a varint. It is written only when the flag is true.
        output.WriteRawTag(8);
        output.WriteBool(IsOnline);
      }
      if (lastOnline_ != null) {
        // Tag 18 is (2 << 3) | 2: field 2, length-delimited, holding the nested timestamp.
        output.WriteRawTag(18);
        output.WriteMessage(LastOnline);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public int CalculateSize() {
      int size = 0;
      if (IsOnline != false) {
        // One tag byte and one value byte. For example, a true flag with no timestamp makes the
        // whole message 2 bytes.
        size += 1 + 1;
      }
      if (lastOnline_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(LastOnline);
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public void MergeFrom(OnlineStatus other) {
      if (other == null) {
        return;
      }
      // A false flag in other never clears a true flag here, so merging can only turn the flag on.
      if (other.IsOnline != false) {
        IsOnline = other.IsOnline;
      }
      // The timestamp is merged into the existing UnixTime, created if absent, rather than
      // replaced.
      if (other.lastOnline_ != null) {
        if (lastOnline_ == null) {
          lastOnline_ = new global::Connect.Shared.ProtoMessages.UnixTime();
        }
        LastOnline.MergeFrom(other.LastOnline);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public void MergeFrom(pb::CodedInputStream input) {
      uint tag;
      // The loop reads tags until ReadTag returns 0 at the end of input, and skips any tag it does
      // not know.
      while ((tag = input.ReadTag()) != 0) {
        switch(tag) {
          default:
            input.SkipLastField();
            break;
          case 8: {
            // If tag 8 appears more than once, the last value wins.
            IsOnline = input.ReadBool();
            break;
          }
          case 18: {
            // A repeated tag 18 merges into the same UnixTime instead of starting a new one.
            if (lastOnline_ == null) {
              lastOnline_ = new global::Connect.Shared.ProtoMessages.UnixTime();
            }
            input.ReadMessage(lastOnline_);
            break;
          }
        }
      }
    }

  }
}

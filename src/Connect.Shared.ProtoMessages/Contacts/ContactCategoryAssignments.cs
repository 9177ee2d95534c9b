/*
 * Holds one contact's category membership as a protocol buffer message. It carries an optional
 * user id (field 1), a list of category ids (field 2) and eight flags (fields 3 to 10): four for
 * the private, friends, colleagues and public categories and four matching "reverse" ones.
 * MergeFrom fills an instance from a CodedInputStream or from another instance, and WriteTo turns
 * it into bytes. CalculateSize returns the exact byte count WriteTo produces, so both must skip
 * the same default values: a null id and false flags. Clone gives a deep copy, and Equals and
 * GetHashCode cover every field.
 */
using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;

namespace Connect.Shared.ProtoMessages.Contacts {
  public sealed class ContactCategoryAssignments : pb::IMessage<ContactCategoryAssignments> {
    /// <summary>
    /// One parser is shared by all callers, and its factory makes a fresh empty instance for each
    /// parse. The Parser property exposes it for calls such as Parser.ParseFrom(bytes).
    /// </summary>
    private static readonly pb::MessageParser<ContactCategoryAssignments> _parser = new pb::MessageParser<ContactCategoryAssignments>(() => new ContactCategoryAssignments());
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static pb::MessageParser<ContactCategoryAssignments> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static pb::Reflection.MessageDescriptor Descriptor {
      // Index 3 picks this message's entry from the contacts descriptor's message list. It has to
      // match the position of this message in the schema, because ToString's JSON formatting reads
      // field names and layout through this descriptor.
      get { return global::Connect.Shared.ProtoMessages.Contacts.ContactsReflection.Descriptor.MessageTypes[3]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    pb::Reflection.MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public ContactCategoryAssignments() {
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public ContactCategoryAssignments(ContactCategoryAssignments other) : this() {
      // The id is cloned rather than shared, so changing the copy's id leaves the source alone. A
      // null id stays null.
      ContactUserId = other.contactUserId_ != null ? other.ContactUserId.Clone() : null;
      // The repeated field is cloned, so the copy gets its own list.
      categoryIds_ = other.categoryIds_.Clone();
      // The flags are plain bools and are copied by value.
      inCategoryPrivate_ = other.inCategoryPrivate_;
      inCategoryFriends_ = other.inCategoryFriends_;
      inCategoryColleagues_ = other.inCategoryColleagues_;
      inCategoryPublic_ = other.inCategoryPublic_;
      inCategoryPrivateReverse_ = other.inCategoryPrivateReverse_;
      inCategoryFriendsReverse_ = other.inCategoryFriendsReverse_;
      inCategoryColleaguesReverse_ = other.inCategoryColleaguesReverse_;
      inCategoryPublicReverse_ = other.inCategoryPublicReverse_;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public ContactCategoryAssignments Clone() {
      return new ContactCategoryAssignments(this);
    }

    /// <summary>Field number for the "contact_user_id" field.</summary>
    public const int ContactUserIdFieldNumber = 1;
    /// <summary>
    /// Null means the id is absent, and WriteTo, CalculateSize and GetHashCode all skip it.
    /// </summary>
    private global::Connect.Shared.ProtoMessages.UUID contactUserId_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public global::Connect.Shared.ProtoMessages.UUID ContactUserId {
      get { return contactUserId_; }
      set {
        contactUserId_ = value;
      }
    }

    /// <summary>Field number for the "category_ids" field.</summary>
    public const int CategoryIdsFieldNumber = 2;
    /// <summary>
    /// 18 is the wire tag for field 2 with the length-delimited wire type, (2 &lt;&lt; 3) | 2. Each
    /// entry is written as a nested UUID message and read back with UUID.Parser.
    /// </summary>
    private static readonly pb::FieldCodec<global::Connect.Shared.ProtoMessages.UUID> _repeated_categoryIds_codec
        = pb::FieldCodec.ForMessage(18, global::Connect.Shared.ProtoMessages.UUID.Parser);
    /// <summary>
    /// The field is readonly and has only a getter, so callers can change the list's contents but
    /// can never replace it or set it to null. The other methods therefore use it without null
    /// checks.
    /// </summary>
    private readonly pbc::RepeatedField<global::Connect.Shared.ProtoMessages.UUID> categoryIds_ = new pbc::RepeatedField<global::Connect.Shared.ProtoMessages.UUID>();
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public pbc::RepeatedField<global::Connect.Shared.ProtoMessages.UUID> CategoryIds {
      get { return categoryIds_; }
    }

    /// <summary>Field number for the "in_category_private" field.</summary>
    public const int InCategoryPrivateFieldNumber = 3;
    /// <summary>
    /// False is the default, and a false flag is treated as absent: it is never written, hashed or
    /// merged.
    /// </summary>
    private bool inCategoryPrivate_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public bool InCategoryPrivate {
      get { return inCategoryPrivate_; }
      set {
        inCategoryPrivate_ = value;
      }
    }

    /// <summary>Field number for the "in_category_friends" field.</summary>
    public const int InCategoryFriendsFieldNumber = 4;
    private bool inCategoryFriends_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public bool InCategoryFriends {
      get { return inCategoryFriends_; }
      set {
        inCategoryFriends_ = value;
      }
    }

    /// <summary>Field number for the "in_category_colleagues" field.</summary>
    public const int InCategoryColleaguesFieldNumber = 5;
    private bool inCategoryColleagues_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public bool InCategoryColleagues {
      get { return inCategoryColleagues_; }
      set {
        inCategoryColleagues_ = value;
      }
    }

    /// <summary>Field number for the "in_category_public" field.</summary>
    public const int InCategoryPublicFieldNumber = 6;
    private bool inCategoryPublic_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public bool InCategoryPublic {
      get { return inCategoryPublic_; }
      set {
        inCategoryPublic_ = value;
      }
    }

    /// <summary>Field number for the "in_category_private_reverse" field.</summary>
    public const int InCategoryPrivateReverseFieldNumber = 7;
    private bool inCategoryPrivateReverse_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public bool InCategoryPrivateReverse {
      get { return inCategoryPrivateReverse_; }
      set {
        inCategoryPrivateReverse_ = value;
      }
    }

    /// <summary>Field number for the "in_category_friends_reverse" field.</summary>
    public const int InCategoryFriendsReverseFieldNumber = 8;
    private bool inCategoryFriendsReverse_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public bool InCategoryFriendsReverse {
      get { return inCategoryFriendsReverse_; }
      set {
        inCategoryFriendsReverse_ = value;
      }
    }

    /// <summary>Field number for the "in_category_colleagues_reverse" field.</summary>
    public const int InCategoryColleaguesReverseFieldNumber = 9;
    private bool inCategoryColleaguesReverse_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public bool InCategoryColleaguesReverse {
      get { return inCategoryColleaguesReverse_; }
      set {
        inCategoryColleaguesReverse_ = value;
      }
    }

    /// <summary>Field number for the "in_category_public_reverse" field.</summary>
    public const int InCategoryPublicReverseFieldNumber = 10;
    private bool inCategoryPublicReverse_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public bool InCategoryPublicReverse {
      get { return inCategoryPublicReverse_; }
      set {
        inCategoryPublicReverse_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override bool Equals(object other) {
      return Equals(other as ContactCategoryAssignments);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public bool Equals(ContactCategoryAssignments other) {
      // A null argument is never equal, and comparing with itself returns true without checking
      // any fields.
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // object.Equals counts two null ids as equal and a null id against a set id as different,
      // and only then calls UUID's Equals.
      if (!object.Equals(ContactUserId, other.ContactUserId)) return false;
      // The lists are compared by count and then element by element in order, so the same ids in a
      // different order are unequal.
      if(!categoryIds_.Equals(other.categoryIds_)) return false;
      if (InCategoryPrivate != other.InCategoryPrivate) return false;
      if (InCategoryFriends != other.InCategoryFriends) return false;
      if (InCategoryColleagues != other.InCategoryColleagues) return false;
      if (InCategoryPublic != other.InCategoryPublic) return false;
      if (InCategoryPrivateReverse != other.InCategoryPrivateReverse) return false;
      if (InCategoryFriendsReverse != other.InCategoryFriendsReverse) return false;
      if (InCategoryColleaguesReverse != other.InCategoryColleaguesReverse) return false;
      if (InCategoryPublicReverse != other.InCategoryPublicReverse) return false;
      return true;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override int GetHashCode() {
      // The hash starts at 1 and XORs in each field that is set, skipping a null id and false
      // flags. Because of this, instances that Equals treats as equal get the same hash.
      int hash = 1;
      if (contactUserId_ != null) hash ^= ContactUserId.GetHashCode();
      hash ^= categoryIds_.GetHashCode();
      if (InCategoryPrivate != false) hash ^= InCategoryPrivate.GetHashCode();
      if (InCategoryFriends != false) hash ^= InCategoryFriends.GetHashCode();
      if (InCategoryColleagues != false) hash ^= InCategoryColleagues.GetHashCode();
      if (InCategoryPublic != false) hash ^= InCategoryPublic.GetHashCode();
      if (InCategoryPrivateReverse != false) hash ^= InCategoryPrivateReverse.GetHashCode();
      if (InCategoryFriendsReverse != false) hash ^= InCategoryFriendsReverse.GetHashCode();
      if (InCategoryColleaguesReverse != false) hash ^= InCategoryColleaguesReverse.GetHashCode();
      if (InCategoryPublicReverse != false) hash ^= InCategoryPublicReverse.GetHashCode();
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override string ToString() {
      // Renders the message as JSON text for logs and debugging.
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public void WriteTo(pb::CodedOutputStream output) {
      // Tag 10 is (1 << 3) | 2: field 1, length-delimited. WriteMessage writes a length prefix and
      // then the UUID's bytes.
      if (contactUserId_ != null) {
        output.WriteRawTag(10);
        output.WriteMessage(ContactUserId);
      }
      // Every entry is written with tag 18, and an empty list writes nothing.
      categoryIds_.WriteTo(output, _repeated_categoryIds_codec);
      // Tag 24 is (3 << 3) | 0: field 3 with the varint wire type. Each later flag adds 8, giving
      // 32, 40, 48, 56, 64, 72 and 80 for fields 4 to 10.
      if (InCategoryPrivate != false) {
        output.WriteRawTag(24);
        output.WriteBool(InCategoryPrivate);
      }
      if (InCategoryFriends != false) {
        output.WriteRawTag(32);
        output.WriteBool(InCategoryFriends);
      }
      if (InCategoryColleagues != false) {
        output.WriteRawTag(40);
        output.WriteBool(InCategoryColleagues);
      }
      if (InCategoryPublic != false) {
        output.WriteRawTag(48);
        output.WriteBool(InCategoryPublic);
      }
      if (InCategoryPrivateReverse != false) {
        output.WriteRawTag(56);
        output.WriteBool(InCategoryPrivateReverse);
      }
      if (InCategoryFriendsReverse != false) {
        output.WriteRawTag(64);
        output.WriteBool(InCategoryFriendsReverse);
      }
      if (InCategoryColleaguesReverse != false) {
        output.WriteRawTag(72);
        output.WriteBool(InCategoryColleaguesReverse);
      }
      if (InCategoryPublicReverse != false) {
        output.WriteRawTag(80);
        output.WriteBool(InCategoryPublicReverse);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public int CalculateSize() {
      // This follows WriteTo field by field, and the two must change together or the computed
      // length will not match the bytes written.
      int size = 0;
      if (contactUserId_ != null) {
        // One byte for tag 10, plus ComputeMessageSize, which counts both the length prefix and
        // the UUID body.
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(ContactUserId);
      }
      size += categoryIds_.CalculateSize(_repeated_categoryIds_codec);
      if (InCategoryPrivate != false) {
        // One tag byte plus one byte for the bool varint. For example, all eight flags set to true
        // add 16 bytes.
        size += 1 + 1;
      }
      if (InCategoryFriends != false) {
        size += 1 + 1;
      }
      if (InCategoryColleagues != false) {
        size += 1 + 1;
      }
      if (InCategoryPublic != false) {
        size += 1 + 1;
      }
      if (InCategoryPrivateReverse != false) {
        size += 1 + 1;
      }
      if (InCategoryFriendsReverse != false) {
        size += 1 + 1;
      }
      if (InCategoryColleaguesReverse != false) {
        size += 1 + 1;
      }
      if (InCategoryPublicReverse != false) {
        size += 1 + 1;
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public void MergeFrom(ContactCategoryAssignments other) {
      // Merging from null changes nothing.
      if (other == null) {
        return;
      }
      // The incoming id is merged into the existing one, which is created if missing, rather than
      // replacing it. Fields set only on this side therefore survive.
      if (other.contactUserId_ != null) {
        if (contactUserId_ == null) {
          contactUserId_ = new global::Connect.Shared.ProtoMessages.UUID();
        }
        ContactUserId.MergeFrom(other.ContactUserId);
      }
      // Incoming entries are appended after the existing ones and duplicates are kept. For
      // example, [A] merged with [A, B] gives [A, A, B].
      categoryIds_.Add(other.categoryIds_);
      // Only true values are copied, so a merge can set a flag but never clear it: true here and
      // false in other stays true.
      if (other.InCategoryPrivate != false) {
        InCategoryPrivate = other.InCategoryPrivate;
      }
      if (other.InCategoryFriends != false) {
        InCategoryFriends = other.InCategoryFriends;
      }
      if (other.InCategoryColleagues != false) {
        InCategoryColleagues = other.InCategoryColleagues;
      }
      if (other.InCategoryPublic != false) {
        InCategoryPublic = other.InCategoryPublic;
      }
      if (other.InCategoryPrivateReverse != false) {
        InCategoryPrivateReverse = other.InCategoryPrivateReverse;
      }
      if (other.InCategoryFriendsReverse != false) {
        InCategoryFriendsReverse = other.InCategoryFriendsReverse;
      }
      if (other.InCategoryColleaguesReverse != false) {
        InCategoryColleaguesReverse = other.InCategoryColleaguesReverse;
      }
      if (other.InCategoryPublicReverse != false) {
        InCategoryPublicReverse = other.InCategoryPublicReverse;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public void MergeFrom(pb::CodedInputStream input) {
      uint tag;
      // ReadTag returns 0 at the end of input, which ends the loop. Each other tag selects a
      // field.
      while ((tag = input.ReadTag()) != 0) {
        switch(tag) {
          default:
            // Unrecognised tags are skipped instead of failing the parse, so data with extra
            // fields still reads.
            input.SkipLastField();
            break;
          case 10: {
            // If tag 10 appears more than once, the later record is merged into the same id object
            // rather than replacing it.
            if (contactUserId_ == null) {
              contactUserId_ = new global::Connect.Shared.ProtoMessages.UUID();
            }
            input.ReadMessage(contactUserId_);
            break;
          }
          case 18: {
            // Each tag-18 record found in the stream adds to the list and does not reset it.
            categoryIds_.AddEntriesFrom(input, _repeated_categoryIds_codec);
            break;
          }
          case 24: {
            // If a flag's tag repeats, the last value read wins.
            InCategoryPrivate = input.ReadBool();
            break;
          }
          case 32: {
            InCategoryFriends = input.ReadBool();
            break;
          }
          case 40: {
            InCategoryColleagues = input.ReadBool();
            break;
          }
          case 48: {
            InCategoryPublic = input.ReadBool();
            break;
          }
          case 56: {
            InCategoryPrivateReverse = input.ReadBool();
            break;
          }
          case 64: {
            InCategoryFriendsReverse = input.ReadBool();
            break;
          }
          case 72: {
            InCategoryColleaguesReverse = input.ReadBool();
            break;
          }
          case 80: {
            InCategoryPublicReverse = input.ReadBool();
            break;
          }
        }
      }
    }

  }
}

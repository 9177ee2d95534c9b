/*
 * Defines the protobuf messages for items: an unlock-code probe result, an unlock request and its
 * response, item definitions with a rarity enum, item stacks, tutorial progress and a quest unlock
 * record. Every class follows one cycle. Its Parser creates an empty instance and calls
 * MergeFrom(CodedInputStream), which reads tags until the input ends. WriteTo and CalculateSize
 * both emit only fields that differ from their proto3 default, so their results agree.
 * MergeFrom(other) copies set values, merges UUID sub-messages in place and appends list entries.
 * Each Descriptor is fetched by position from ItemsReflection.Descriptor, and the UUID type from
 * the core namespace serves for every id.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Connect.Shared.ProtoMessages.Items {

  #region Enums
  /// <summary>
  /// Common = 0 is the proto3 default, so a definition with Common rarity writes no rarity field,
  /// and a reader that finds none gets Common back. OriginalName keeps the schema spelling used by
  /// JSON formatting.
  /// </summary>
  public enum ItemRarity {
    [pbr::OriginalName("common")] Common = 0,
    [pbr::OriginalName("unusual")] Unusual = 1,
    [pbr::OriginalName("rare")] Rare = 2,
    [pbr::OriginalName("ultra_rare")] UltraRare = 3,
    [pbr::OriginalName("epic_rare")] EpicRare = 4,
    [pbr::OriginalName("mystic_rare")] MysticRare = 5,
    [pbr::OriginalName("legendary")] Legendary = 6,
    [pbr::OriginalName("unique")] Unique = 7,
  }

  #endregion

  #region Messages
  /// <summary>
  /// Carries one optional UUID. A null id means absent and writes nothing, so an empty instance
  /// serializes to zero bytes.
  /// </summary>
  public sealed class ProbeUnlockCodeResponse : pb::IMessage<ProbeUnlockCodeResponse> {
    /// <summary>
    /// The factory gives every parse a fresh instance with defaults, so no state leaks from an
    /// earlier parse.
    /// </summary>
    private static readonly pb::MessageParser<ProbeUnlockCodeResponse> _parser = new pb::MessageParser<ProbeUnlockCodeResponse>(() => new ProbeUnlockCodeResponse());
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static pb::MessageParser<ProbeUnlockCodeResponse> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static pbr::MessageDescriptor Descriptor {
      // Position 3 in ItemsReflection's message list must stay aligned with this message's place
      // in that descriptor, or reflection and JSON output would describe the wrong type.
      get { return ItemsReflection.Descriptor.MessageTypes[3]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public ProbeUnlockCodeResponse() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public ProbeUnlockCodeResponse(ProbeUnlockCodeResponse other) : this() {
      // The UUID is cloned so that editing the copy's id never changes the source; null stays
      // null.
      unlockableItemId_ = other.unlockableItemId_ != null ? other.unlockableItemId_.Clone() : null;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public ProbeUnlockCodeResponse Clone() {
      return new ProbeUnlockCodeResponse(this);
    }
    public const int UnlockableItemIdFieldNumber = 1;
    private UUID unlockableItemId_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public UUID UnlockableItemId {
      get { return unlockableItemId_; }
      // Unlike the string setters in this file, this setter takes null, which clears the field.
      set {
        unlockableItemId_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override bool Equals(object other) {
      return Equals(other as ProbeUnlockCodeResponse);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool Equals(ProbeUnlockCodeResponse other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // object.Equals treats two null ids as equal and otherwise defers to UUID.Equals.
      if (!object.Equals(UnlockableItemId, other.UnlockableItemId)) return false;
      return true;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override int GetHashCode() {
      // The hash starts at 1 and XORs in only set fields, so every empty instance hashes to 1,
      // consistent with Equals.
      int hash = 1;
      if (unlockableItemId_ != null) hash ^= UnlockableItemId.GetHashCode();
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override string ToString() {
      // Returns JSON text for diagnostics, not the binary wire form.
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void WriteTo(pb::CodedOutputStream output) {
      if (unlockableItemId_ != null) {
        // Tag 10 is (field 1 << 3) | 2, a length-delimited field. WriteMessage then writes the
        // UUID's size and its bytes.
        output.WriteRawTag(10);
        output.WriteMessage(UnlockableItemId);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public int CalculateSize() {
      int size = 0;
      if (unlockableItemId_ != null) {
        // The 1 counts the tag byte, which is a single byte because field numbers below 16 fit one
        // varint byte. ComputeMessageSize already includes the length prefix.
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(UnlockableItemId);
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void MergeFrom(ProbeUnlockCodeResponse other) {
      if (other == null) {
        return;
      }
      // Other's UUID is merged into this one rather than replacing it, creating one first if this
      // field is unset.
      if (other.unlockableItemId_ != null) {
        if (unlockableItemId_ == null) {
          UnlockableItemId = new UUID();
        }
        UnlockableItemId.MergeFrom(other.UnlockableItemId);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void MergeFrom(pb::CodedInputStream input) {
      uint tag;
      // ReadTag returns 0 at the end of the input, or at the end of the current nested message's
      // length, which stops the loop.
      while ((tag = input.ReadTag()) != 0) {
        switch(tag) {
          default:
            // Unknown tags, including field 1 sent with another wire type, are skipped and
            // dropped, so they are not written out again.
            input.SkipLastField();
            break;
          case 10: {
            if (unlockableItemId_ == null) {
              UnlockableItemId = new UUID();
            }
            // If field 1 occurs more than once, each occurrence merges into the same UUID instead
            // of replacing it.
            input.ReadMessage(UnlockableItemId);
            break;
          }
        }
      }
    }

  }

  /// <summary>
  /// Carries one string. An empty string counts as unset and is never written.
  /// </summary>
  public sealed class UnlockItemRequest : pb::IMessage<UnlockItemRequest> {
    private static readonly pb::MessageParser<UnlockItemRequest> _parser = new pb::MessageParser<UnlockItemRequest>(() => new UnlockItemRequest());
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static pb::MessageParser<UnlockItemRequest> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static pbr::MessageDescriptor Descriptor {
      get { return ItemsReflection.Descriptor.MessageTypes[4]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public UnlockItemRequest() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public UnlockItemRequest(UnlockItemRequest other) : this() {
      // Strings are immutable, so sharing the reference gives an independent copy.
      unlockCode_ = other.unlockCode_;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public UnlockItemRequest Clone() {
      return new UnlockItemRequest(this);
    }
    public const int UnlockCodeFieldNumber = 1;
    private string unlockCode_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public string UnlockCode {
      get { return unlockCode_; }
      set {
        // CheckNotNull throws ArgumentNullException on null. The field is therefore never null,
        // and the Length checks below need no null guard.
        unlockCode_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override bool Equals(object other) {
      return Equals(other as UnlockItemRequest);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool Equals(UnlockItemRequest other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // C# string inequality compares content, not references.
      if (UnlockCode != other.UnlockCode) return false;
      return true;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override int GetHashCode() {
      int hash = 1;
      if (UnlockCode.Length != 0) hash ^= UnlockCode.GetHashCode();
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void WriteTo(pb::CodedOutputStream output) {
      // An empty code is the default and is skipped. A reader of the empty output gets "" back.
      if (UnlockCode.Length != 0) {
        output.WriteRawTag(10);
        output.WriteString(UnlockCode);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public int CalculateSize() {
      int size = 0;
      if (UnlockCode.Length != 0) {
        // ComputeStringSize counts the UTF-8 byte length plus its length prefix. For example, a
        // 6-character ASCII code costs 1 tag + 1 length + 6 = 8 bytes.
        size += 1 + pb::CodedOutputStream.ComputeStringSize(UnlockCode);
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void MergeFrom(UnlockItemRequest other) {
      if (other == null) {
        return;
      }
      // An empty code in other leaves this one unchanged, so a merge can set this field but never
      // clear it.
      if (other.UnlockCode.Length != 0) {
        UnlockCode = other.UnlockCode;
      }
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
            // A repeated occurrence overwrites the earlier one, so the last value in the stream
            // wins.
            UnlockCode = input.ReadString();
            break;
          }
        }
      }
    }

  }

  /// <summary>
  /// Carries a list of ItemStack messages, which may be empty.
  /// </summary>
  public sealed class UnlockItemResponse : pb::IMessage<UnlockItemResponse> {
    private static readonly pb::MessageParser<UnlockItemResponse> _parser = new pb::MessageParser<UnlockItemResponse>(() => new UnlockItemResponse());
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static pb::MessageParser<UnlockItemResponse> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static pbr::MessageDescriptor Descriptor {
      get { return ItemsReflection.Descriptor.MessageTypes[5]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public UnlockItemResponse() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public UnlockItemResponse(UnlockItemResponse other) : this() {
      // RepeatedField.Clone also clones each ItemStack, so the copy shares no elements with the
      // source.
      unlockedItemStacks_ = other.unlockedItemStacks_.Clone();
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public UnlockItemResponse Clone() {
      return new UnlockItemResponse(this);
    }
    public const int UnlockedItemStacksFieldNumber = 1;
    /// <summary>
    /// The same codec, built with tag 10 (field 1, length-delimited), writes and reads each element
    /// as its own tag-prefixed record.
    /// </summary>
    private static readonly pb::FieldCodec<ItemStack> _repeated_unlockedItemStacks_codec
        = pb::FieldCodec.ForMessage(10, ItemStack.Parser);
    /// <summary>
    /// The field is readonly and never null, and there is no setter. Callers change the list in
    /// place through the getter.
    /// </summary>
    private readonly pbc::RepeatedField<ItemStack> unlockedItemStacks_ = new pbc::RepeatedField<ItemStack>();
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public pbc::RepeatedField<ItemStack> UnlockedItemStacks {
      get { return unlockedItemStacks_; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override bool Equals(object other) {
      return Equals(other as UnlockItemResponse);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool Equals(UnlockItemResponse other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // RepeatedField.Equals compares the counts, then the elements in order, so the same stacks
      // in another order are unequal.
      if(!unlockedItemStacks_.Equals(other.unlockedItemStacks_)) return false;
      return true;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override int GetHashCode() {
      int hash = 1;
      // The list is hashed without a default check. An empty list still mixes in its own hash
      // value.
      hash ^= unlockedItemStacks_.GetHashCode();
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void WriteTo(pb::CodedOutputStream output) {
      // Writes one tag-10 record per element in list order. An empty list writes nothing.
      unlockedItemStacks_.WriteTo(output, _repeated_unlockedItemStacks_codec);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public int CalculateSize() {
      int size = 0;
      size += unlockedItemStacks_.CalculateSize(_repeated_unlockedItemStacks_codec);
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void MergeFrom(UnlockItemResponse other) {
      if (other == null) {
        return;
      }
      // Appends other's stacks after the existing ones instead of replacing them, so merging the
      // same response twice duplicates its entries.
      unlockedItemStacks_.Add(other.unlockedItemStacks_);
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
            // Each tag-10 record appends one stack, so the order in the stream becomes the list
            // order.
            unlockedItemStacks_.AddEntriesFrom(input, _repeated_unlockedItemStacks_codec);
            break;
          }
        }
      }
    }

  }

  /// <summary>
  /// Describes an item: two UUID ids, three strings and a rarity. Each field is optional in the
  /// proto3 sense, and its default is omitted on the wire.
  /// </summary>
  public sealed class ItemDefinition : pb::IMessage<ItemDefinition> {
    private static readonly pb::MessageParser<ItemDefinition> _parser = new pb::MessageParser<ItemDefinition>(() => new ItemDefinition());
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static pb::MessageParser<ItemDefinition> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static pbr::MessageDescriptor Descriptor {
      get { return ItemsReflection.Descriptor.MessageTypes[6]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public ItemDefinition() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public ItemDefinition(ItemDefinition other) : this() {
      // UUID ids are cloned. Strings and the enum are copied by value or as immutable references,
      // so the copy is independent.
      id_ = other.id_ != null ? other.id_.Clone() : null;
      name_ = other.name_;
      description_ = other.description_;
      imageFileId_ = other.imageFileId_ != null ? other.imageFileId_.Clone() : null;
      rarity_ = other.rarity_;
      numberOfItemsGlobally_ = other.numberOfItemsGlobally_;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public ItemDefinition Clone() {
      return new ItemDefinition(this);
    }
    public const int IdFieldNumber = 1;
    private UUID id_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public UUID Id {
      get { return id_; }
      set {
        id_ = value;
      }
    }
    public const int NameFieldNumber = 2;
    private string name_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public string Name {
      get { return name_; }
      set {
        name_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }
    public const int DescriptionFieldNumber = 3;
    private string description_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public string Description {
      get { return description_; }
      set {
        description_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }
    public const int ImageFileIdFieldNumber = 4;
    private UUID imageFileId_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public UUID ImageFileId {
      get { return imageFileId_; }
      set {
        imageFileId_ = value;
      }
    }
    public const int RarityFieldNumber = 5;
    /// <summary>
    /// Common matches the enum's zero value, the wire default.
    /// </summary>
    private ItemRarity rarity_ = ItemRarity.Common;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public ItemRarity Rarity {
      get { return rarity_; }
      set {
        rarity_ = value;
      }
    }
    public const int NumberOfItemsGloballyFieldNumber = 6;
    /// <summary>
    /// This count is held as a string, so Length decides whether it is set. A value such as "0" is
    /// non-empty and is written.
    /// </summary>
    private string numberOfItemsGlobally_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public string NumberOfItemsGlobally {
      get { return numberOfItemsGlobally_; }
      set {
        numberOfItemsGlobally_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override bool Equals(object other) {
      return Equals(other as ItemDefinition);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool Equals(ItemDefinition other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // Compares all six fields and returns false at the first mismatch. UUIDs go through
      // object.Equals, so two nulls match.
      if (!object.Equals(Id, other.Id)) return false;
      if (Name != other.Name) return false;
      if (Description != other.Description) return false;
      if (!object.Equals(ImageFileId, other.ImageFileId)) return false;
      if (Rarity != other.Rarity) return false;
      if (NumberOfItemsGlobally != other.NumberOfItemsGlobally) return false;
      return true;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override int GetHashCode() {
      int hash = 1;
      if (id_ != null) hash ^= Id.GetHashCode();
      if (Name.Length != 0) hash ^= Name.GetHashCode();
      if (Description.Length != 0) hash ^= Description.GetHashCode();
      if (imageFileId_ != null) hash ^= ImageFileId.GetHashCode();
      // Rarity joins the hash only when it is not Common, in line with its omission on the wire.
      if (Rarity != ItemRarity.Common) hash ^= Rarity.GetHashCode();
      if (NumberOfItemsGlobally.Length != 0) hash ^= NumberOfItemsGlobally.GetHashCode();
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void WriteTo(pb::CodedOutputStream output) {
      // Fields are written in ascending field number. Each tag is (field << 3) | wire type: 10,
      // 18, 26, 34 and 50 use type 2 (length-delimited), and 40 uses type 0 (varint).
      if (id_ != null) {
        output.WriteRawTag(10);
        output.WriteMessage(Id);
      }
      if (Name.Length != 0) {
        output.WriteRawTag(18);
        output.WriteString(Name);
      }
      if (Description.Length != 0) {
        output.WriteRawTag(26);
        output.WriteString(Description);
      }
      if (imageFileId_ != null) {
        output.WriteRawTag(34);
        output.WriteMessage(ImageFileId);
      }
      if (Rarity != ItemRarity.Common) {
        // Tag 40 is (5 << 3) | 0. WriteEnum writes the numeric value as a varint, so Legendary (6)
        // writes the bytes 40 and 6.
        output.WriteRawTag(40);
        output.WriteEnum((int) Rarity);
      }
      if (NumberOfItemsGlobally.Length != 0) {
        output.WriteRawTag(50);
        output.WriteString(NumberOfItemsGlobally);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public int CalculateSize() {
      int size = 0;
      if (id_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(Id);
      }
      if (Name.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(Name);
      }
      if (Description.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(Description);
      }
      if (imageFileId_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(ImageFileId);
      }
      if (Rarity != ItemRarity.Common) {
        // For example, Rare (2) adds 1 + 1 = 2 bytes. Only enum values of 128 or more would need a
        // second varint byte.
        size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) Rarity);
      }
      if (NumberOfItemsGlobally.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(NumberOfItemsGlobally);
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void MergeFrom(ItemDefinition other) {
      if (other == null) {
        return;
      }
      // UUIDs are merged field by field; strings and rarity are overwritten only when other holds
      // a non-default value.
      if (other.id_ != null) {
        if (id_ == null) {
          Id = new UUID();
        }
        Id.MergeFrom(other.Id);
      }
      if (other.Name.Length != 0) {
        Name = other.Name;
      }
      if (other.Description.Length != 0) {
        Description = other.Description;
      }
      if (other.imageFileId_ != null) {
        if (imageFileId_ == null) {
          ImageFileId = new UUID();
        }
        ImageFileId.MergeFrom(other.ImageFileId);
      }
      // Common in other cannot reset a non-Common rarity here, because Common is indistinguishable
      // from unset.
      if (other.Rarity != ItemRarity.Common) {
        Rarity = other.Rarity;
      }
      if (other.NumberOfItemsGlobally.Length != 0) {
        NumberOfItemsGlobally = other.NumberOfItemsGlobally;
      }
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
            if (id_ == null) {
              Id = new UUID();
            }
            input.ReadMessage(Id);
            break;
          }
          case 18: {
            Name = input.ReadString();
            break;
          }
          case 26: {
            Description = input.ReadString();
            break;
          }
          case 34: {
            if (imageFileId_ == null) {
              ImageFileId = new UUID();
            }
            input.ReadMessage(ImageFileId);
            break;
          }
          case 40: {
            // The cast keeps any number, including ones outside 0..7, because C# enums accept
            // undeclared values. Such a value survives and is written back unchanged.
            Rarity = (ItemRarity) input.ReadEnum();
            break;
          }
          case 50: {
            NumberOfItemsGlobally = input.ReadString();
            break;
          }
        }
      }
    }

  }

  /// <summary>
  /// One stack of items: its own UUID, the UUID of its definition, a count and opaque custom bytes.
  /// </summary>
  public sealed class ItemStack : pb::IMessage<ItemStack> {
    private static readonly pb::MessageParser<ItemStack> _parser = new pb::MessageParser<ItemStack>(() => new ItemStack());
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static pb::MessageParser<ItemStack> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static pbr::MessageDescriptor Descriptor {
      get { return ItemsReflection.Descriptor.MessageTypes[7]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public ItemStack() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public ItemStack(ItemStack other) : this() {
      itemStackId_ = other.itemStackId_ != null ? other.itemStackId_.Clone() : null;
      itemDefinitionId_ = other.itemDefinitionId_ != null ? other.itemDefinitionId_.Clone() : null;
      count_ = other.count_;
      // ByteString is immutable, so the shared reference cannot be altered through either message.
      customData_ = other.customData_;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public ItemStack Clone() {
      return new ItemStack(this);
    }
    public const int ItemStackIdFieldNumber = 1;
    private UUID itemStackId_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public UUID ItemStackId {
      get { return itemStackId_; }
      set {
        itemStackId_ = value;
      }
    }
    public const int ItemDefinitionIdFieldNumber = 2;
    private UUID itemDefinitionId_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public UUID ItemDefinitionId {
      get { return itemDefinitionId_; }
      set {
        itemDefinitionId_ = value;
      }
    }
    public const int CountFieldNumber = 3;
    /// <summary>
    /// A signed 32-bit count. Negative values are accepted and serialized.
    /// </summary>
    private int count_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public int Count {
      get { return count_; }
      set {
        count_ = value;
      }
    }
    public const int CustomDataFieldNumber = 4;
    /// <summary>
    /// Starts as ByteString.Empty, and the setter rejects null, so the Length checks below never
    /// see null.
    /// </summary>
    private pb::ByteString customData_ = pb::ByteString.Empty;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public pb::ByteString CustomData {
      get { return customData_; }
      set {
        customData_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override bool Equals(object other) {
      return Equals(other as ItemStack);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool Equals(ItemStack other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (!object.Equals(ItemStackId, other.ItemStackId)) return false;
      if (!object.Equals(ItemDefinitionId, other.ItemDefinitionId)) return false;
      if (Count != other.Count) return false;
      // ByteString inequality compares the byte contents.
      if (CustomData != other.CustomData) return false;
      return true;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override int GetHashCode() {
      int hash = 1;
      if (itemStackId_ != null) hash ^= ItemStackId.GetHashCode();
      if (itemDefinitionId_ != null) hash ^= ItemDefinitionId.GetHashCode();
      // A zero count is left out of the hash, matching its omission on the wire.
      if (Count != 0) hash ^= Count.GetHashCode();
      if (CustomData.Length != 0) hash ^= CustomData.GetHashCode();
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void WriteTo(pb::CodedOutputStream output) {
      if (itemStackId_ != null) {
        output.WriteRawTag(10);
        output.WriteMessage(ItemStackId);
      }
      if (itemDefinitionId_ != null) {
        output.WriteRawTag(18);
        output.WriteMessage(ItemDefinitionId);
      }
      if (Count != 0) {
        // Tag 24 is (3 << 3) | 0, a varint. For example, Count = 5 writes the bytes 24 and 5. A
        // negative count is sign-extended to a 10-byte varint.
        output.WriteRawTag(24);
        output.WriteInt32(Count);
      }
      if (CustomData.Length != 0) {
        output.WriteRawTag(34);
        output.WriteBytes(CustomData);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public int CalculateSize() {
      int size = 0;
      if (itemStackId_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(ItemStackId);
      }
      if (itemDefinitionId_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(ItemDefinitionId);
      }
      if (Count != 0) {
        // ComputeInt32Size grows with magnitude. Count = 300 needs 2 varint bytes, so 3 in total,
        // and any negative count needs 10, so 11 in total.
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(Count);
      }
      if (CustomData.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeBytesSize(CustomData);
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void MergeFrom(ItemStack other) {
      if (other == null) {
        return;
      }
      if (other.itemStackId_ != null) {
        if (itemStackId_ == null) {
          ItemStackId = new UUID();
        }
        ItemStackId.MergeFrom(other.ItemStackId);
      }
      if (other.itemDefinitionId_ != null) {
        if (itemDefinitionId_ == null) {
          ItemDefinitionId = new UUID();
        }
        ItemDefinitionId.MergeFrom(other.ItemDefinitionId);
      }
      // A zero count or empty data in other leaves this stack's values unchanged, so a merge
      // cannot reset them.
      if (other.Count != 0) {
        Count = other.Count;
      }
      if (other.CustomData.Length != 0) {
        CustomData = other.CustomData;
      }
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
            if (itemStackId_ == null) {
              ItemStackId = new UUID();
            }
            input.ReadMessage(ItemStackId);
            break;
          }
          case 18: {
            if (itemDefinitionId_ == null) {
              ItemDefinitionId = new UUID();
            }
            input.ReadMessage(ItemDefinitionId);
            break;
          }
          case 24: {
            Count = input.ReadInt32();
            break;
          }
          case 34: {
            // A later occurrence of field 4 replaces the bytes rather than appending to them.
            CustomData = input.ReadBytes();
            break;
          }
        }
      }
    }

  }

  /// <summary>
  /// Records whether a named tutorial is finished. False and "" are the defaults and are not
  /// written.
  /// </summary>
  public sealed class TutorialsState : pb::IMessage<TutorialsState> {
    private static readonly pb::MessageParser<TutorialsState> _parser = new pb::MessageParser<TutorialsState>(() => new TutorialsState());
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static pb::MessageParser<TutorialsState> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static pbr::MessageDescriptor Descriptor {
      get { return ItemsReflection.Descriptor.MessageTypes[8]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public TutorialsState() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public TutorialsState(TutorialsState other) : this() {
      finished_ = other.finished_;
      // The bool is copied by value and the string is shared immutably.
      tutorialName_ = other.tutorialName_;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public TutorialsState Clone() {
      return new TutorialsState(this);
    }
    public const int FinishedFieldNumber = 1;
    private bool finished_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool Finished {
      get { return finished_; }
      set {
        finished_ = value;
      }
    }
    public const int TutorialNameFieldNumber = 2;
    private string tutorialName_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public string TutorialName {
      get { return tutorialName_; }
      set {
        tutorialName_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override bool Equals(object other) {
      return Equals(other as TutorialsState);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool Equals(TutorialsState other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (Finished != other.Finished) return false;
      if (TutorialName != other.TutorialName) return false;
      return true;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override int GetHashCode() {
      int hash = 1;
      if (Finished != false) hash ^= Finished.GetHashCode();
      if (TutorialName.Length != 0) hash ^= TutorialName.GetHashCode();
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void WriteTo(pb::CodedOutputStream output) {
      if (Finished != false) {
        // Tag 8 is (1 << 3) | 0. Only true is written, as the bytes 8 and 1.
        output.WriteRawTag(8);
        output.WriteBool(Finished);
      }
      if (TutorialName.Length != 0) {
        output.WriteRawTag(18);
        output.WriteString(TutorialName);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public int CalculateSize() {
      int size = 0;
      if (Finished != false) {
        // A bool is always one varint byte after the one-byte tag, so a set flag costs a fixed 2
        // bytes.
        size += 1 + 1;
      }
      if (TutorialName.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(TutorialName);
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void MergeFrom(TutorialsState other) {
      if (other == null) {
        return;
      }
      // False in other cannot clear a true flag here. Only true values propagate through a merge.
      if (other.Finished != false) {
        Finished = other.Finished;
      }
      if (other.TutorialName.Length != 0) {
        TutorialName = other.TutorialName;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void MergeFrom(pb::CodedInputStream input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
        switch(tag) {
          default:
            input.SkipLastField();
            break;
          case 8: {
            // ReadBool reads a varint and treats any non-zero value as true.
            Finished = input.ReadBool();
            break;
          }
          case 18: {
            TutorialName = input.ReadString();
            break;
          }
        }
      }
    }

  }

  /// <summary>
  /// Carries one string. As elsewhere in this file, empty means unset.
  /// </summary>
  public sealed class UnlockItemForQuest : pb::IMessage<UnlockItemForQuest> {
    private static readonly pb::MessageParser<UnlockItemForQuest> _parser = new pb::MessageParser<UnlockItemForQuest>(() => new UnlockItemForQuest());
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static pb::MessageParser<UnlockItemForQuest> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static pbr::MessageDescriptor Descriptor {
      get { return ItemsReflection.Descriptor.MessageTypes[9]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public UnlockItemForQuest() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public UnlockItemForQuest(UnlockItemForQuest other) : this() {
      // The string is immutable, so sharing it is a complete copy.
      itemGUID_ = other.itemGUID_;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public UnlockItemForQuest Clone() {
      return new UnlockItemForQuest(this);
    }
    public const int ItemGUIDFieldNumber = 1;
    private string itemGUID_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public string ItemGUID {
      get { return itemGUID_; }
      set {
        // Null is rejected, so ItemGUID is always a usable string, even on a freshly created
        // instance.
        itemGUID_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override bool Equals(object other) {
      return Equals(other as UnlockItemForQuest);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool Equals(UnlockItemForQuest other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (ItemGUID != other.ItemGUID) return false;
      return true;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override int GetHashCode() {
      int hash = 1;
      // Only a non-empty value contributes, so a default instance hashes to 1 like every other
      // empty message here.
      if (ItemGUID.Length != 0) hash ^= ItemGUID.GetHashCode();
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void WriteTo(pb::CodedOutputStream output) {
      if (ItemGUID.Length != 0) {
        // Tag 10 is field 1, length-delimited. The string follows as a UTF-8 length prefix plus
        // its bytes.
        output.WriteRawTag(10);
        output.WriteString(ItemGUID);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public int CalculateSize() {
      int size = 0;
      if (ItemGUID.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(ItemGUID);
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void MergeFrom(UnlockItemForQuest other) {
      if (other == null) {
        return;
      }
      // An empty value in other is ignored, so the merge never clears ItemGUID.
      if (other.ItemGUID.Length != 0) {
        ItemGUID = other.ItemGUID;
      }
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
            // If field 1 repeats in the stream, the last value read wins.
            ItemGUID = input.ReadString();
            break;
          }
        }
      }
    }

  }

  #endregion
}

#endregion Designer generated code
#pragma warning restore 1591, 0612, 3021

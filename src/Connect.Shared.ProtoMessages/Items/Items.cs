/*
 * Defines the protobuf messages for the item calls, with a reflection class that builds the
 * descriptor these messages share. ItemsReflection's static constructor decodes an embedded
 * serialized descriptor, links it to CoreReflection.Descriptor and registers each message type by
 * position. Each message's static Descriptor then reads MessageTypes at a fixed index: 0 for
 * RestoreItemsRequest, 1 for RestoreItemsResponse and 2 for ProbeUnlockCodeRequest. Within each
 * message class, MergeFrom(CodedInputStream) reads tagged fields into private backing fields and
 * WriteTo emits only fields that are set or non-empty. CalculateSize follows the same checks as
 * WriteTo, so it predicts the exact byte count WriteTo will produce.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Connect.Shared.ProtoMessages.Items {

  /// <summary>
  /// Holds the file-level descriptor. The message classes below reach their own descriptors through
  /// it by index.
  /// </summary>
  public static class ItemsReflection {

    #region Descriptor
    public static pbr::FileDescriptor Descriptor {
      get { return descriptor; }
    }
    /// <summary>
    /// Assigned once by the static constructor, which the runtime runs before the Descriptor getter
    /// can return.
    /// </summary>
    private static pbr::FileDescriptor descriptor;

    static ItemsReflection() {
      // The Base64 pieces are joined into one string before a single decode, because splitting the
      // text at other points would not decode piece by piece.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "CgtJdGVtcy5wcm90bxIiQ29ubmVjdC5TaGFyZWQuUHJvdG9NZXNzYWdlcy5J",
            "dGVtcxoKQ29yZS5wcm90byJcChNSZXN0b3JlSXRlbXNSZXF1ZXN0EkUKFU9C",
            "U09MRVRFX2xhc3RfdXBkYXRlZBgBIAEoCzImLkNvbm5lY3QuU2hhcmVkLlBy",
            "b3RvTWVzc2FnZXMuVW5peFRpbWUi5AEKFFJlc3RvcmVJdGVtc1Jlc3BvbnNl",
            "EjoKCnVwZGF0ZWRfYXQYASABKAsyJi5Db25uZWN0LlNoYXJlZC5Qcm90b01l",
            "c3NhZ2VzLlVuaXhUaW1lEkwKEGl0ZW1fZGVmaW5pdGlvbnMYAiADKAsyMi5D",
            "b25uZWN0LlNoYXJlZC5Qcm90b01lc3NhZ2VzLkl0ZW1zLkl0ZW1EZWZpbml0",
            "aW9uEkIKC2l0ZW1fc3RhY2tzGAMgAygLMi0uQ29ubmVjdC5TaGFyZWQuUHJv",
            "dG9NZXNzYWdlcy5JdGVtcy5JdGVtU3RhY2siLQoWUHJvYmVVbmxvY2tDb2Rl",
            "UmVxdWVzdBITCgt1bmxvY2tfY29kZRgBIAEoCSJZChdQcm9iZVVubG9ja0Nv",
            "ZGVSZXNwb25zZRI+ChJ1bmxvY2thYmxlX2l0ZW1faWQYASABKAsyIi5Db25u",
            "ZWN0LlNoYXJlZC5Qcm90b01lc3NhZ2VzLlVVSUQiKAoRVW5sb2NrSXRlbVJl",
            "cXVlc3QSEwoLdW5sb2NrX2NvZGUYASABKAkiYQoSVW5sb2NrSXRlbVJlc3Bv",
            "bnNlEksKFHVubG9ja2VkX2l0ZW1fc3RhY2tzGAEgAygLMi0uQ29ubmVjdC5T",
            "aGFyZWQuUHJvdG9NZXNzYWdlcy5JdGVtcy5JdGVtU3RhY2sigAIKDkl0ZW1E",
            "ZWZpbml0aW9uEi4KAmlkGAEgASgLMiIuQ29ubmVjdC5TaGFyZWQuUHJvdG9N",
            "ZXNzYWdlcy5VVUlEEgwKBG5hbWUYAiABKAkSEwoLZGVzY3JpcHRpb24YAyAB",
            "KAkSOQoNaW1hZ2VfZmlsZV9pZBgEIAEoCzIiLkNvbm5lY3QuU2hhcmVkLlBy",
            "b3RvTWVzc2FnZXMuVVVJRBI+CgZyYXJpdHkYBSABKA4yLi5Db25uZWN0LlNo",
            "YXJlZC5Qcm90b01lc3NhZ2VzLkl0ZW1zLkl0ZW1SYXJpdHkSIAoYbnVtYmVy",
            "X29mX2l0ZW1zX2dsb2JhbGx5GAYgASgJIqoBCglJdGVtU3RhY2sSOQoNaXRl",
            "bV9zdGFja19pZBgBIAEoCzIiLkNvbm5lY3QuU2hhcmVkLlByb3RvTWVzc2Fn",
            "ZXMuVVVJRBI+ChJpdGVtX2RlZmluaXRpb25faWQYAiABKAsyIi5Db25uZWN0",
            "LlNoYXJlZC5Qcm90b01lc3NhZ2VzLlVVSUQSDQoFY291bnQYAyABKAUSEwoL",
            "Y3VzdG9tX2RhdGEYBCABKAwiOQoOVHV0b3JpYWxzU3RhdGUSEAoIZmluaXNo",
            "ZWQYASABKAgSFQoNdHV0b3JpYWxfbmFtZRgCIAEoCSImChJVbmxvY2tJdGVt",
            "Rm9yUXVlc3QSEAoIaXRlbUdVSUQYASABKAkqegoKSXRlbVJhcml0eRIKCgZj",
            "b21tb24QABILCgd1bnVzdWFsEAESCAoEcmFyZRACEg4KCnVsdHJhX3JhcmUQ",
            "AxINCgllcGljX3JhcmUQBBIPCgtteXN0aWNfcmFyZRAFEg0KCWxlZ2VuZGFy",
            "eRAGEgoKBnVuaXF1ZRAHYgZwcm90bzM="));
      // The dependency array lets field types defined outside this descriptor, such as UnixTime,
      // be resolved. The CLR type list and each property-name array must follow the descriptor's
      // message and field order, because MessageTypes indexes and reflection accessors are matched
      // by position.
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { CoreReflection.Descriptor, },
          new pbr::GeneratedClrTypeInfo(new[] {typeof(ItemRarity), }, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(RestoreItemsRequest), RestoreItemsRequest.Parser, new[]{ "OBSOLETELastUpdated" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(RestoreItemsResponse), RestoreItemsResponse.Parser, new[]{ "UpdatedAt", "ItemDefinitions", "ItemStacks" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(ProbeUnlockCodeRequest), ProbeUnlockCodeRequest.Parser, new[]{ "UnlockCode" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(ProbeUnlockCodeResponse), ProbeUnlockCodeResponse.Parser, new[]{ "UnlockableItemId" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(UnlockItemRequest), UnlockItemRequest.Parser, new[]{ "UnlockCode" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(UnlockItemResponse), UnlockItemResponse.Parser, new[]{ "UnlockedItemStacks" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(ItemDefinition), ItemDefinition.Parser, new[]{ "Id", "Name", "Description", "ImageFileId", "Rarity", "NumberOfItemsGlobally" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(ItemStack), ItemStack.Parser, new[]{ "ItemStackId", "ItemDefinitionId", "Count", "CustomData" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(TutorialsState), TutorialsState.Parser, new[]{ "Finished", "TutorialName" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(UnlockItemForQuest), UnlockItemForQuest.Parser, new[]{ "ItemGUID" }, null, null, null)
          }));
    }
    #endregion

  }
  #region Messages
  /// <summary>
  /// Carries one optional UnixTime sub-message as field 1; a null reference means the field is
  /// absent on the wire.
  /// </summary>
  public sealed class RestoreItemsRequest : pb::IMessage<RestoreItemsRequest> {
    /// <summary>
    /// The factory gives each parse a fresh empty instance, which MergeFrom then fills.
    /// </summary>
    private static readonly pb::MessageParser<RestoreItemsRequest> _parser = new pb::MessageParser<RestoreItemsRequest>(() => new RestoreItemsRequest());
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static pb::MessageParser<RestoreItemsRequest> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static pbr::MessageDescriptor Descriptor {
      get { return ItemsReflection.Descriptor.MessageTypes[0]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public RestoreItemsRequest() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public RestoreItemsRequest(RestoreItemsRequest other) : this() {
      // Clones the sub-message so the copy and the source never share a mutable UnixTime; null
      // stays null.
      OBSOLETELastUpdated = other.oBSOLETELastUpdated_ != null ? other.OBSOLETELastUpdated.Clone() : null;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public RestoreItemsRequest Clone() {
      return new RestoreItemsRequest(this);
    }

    public const int OBSOLETELastUpdatedFieldNumber = 1;
    /// <summary>
    /// The setter accepts null, unlike the string fields below, because null is how "not present"
    /// is represented.
    /// </summary>
    private UnixTime oBSOLETELastUpdated_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public UnixTime OBSOLETELastUpdated {
      get { return oBSOLETELastUpdated_; }
      set {
        oBSOLETELastUpdated_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override bool Equals(object other) {
      return Equals(other as RestoreItemsRequest);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool Equals(RestoreItemsRequest other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // object.Equals counts two nulls as equal and null versus non-null as unequal, then compares
      // contents.
      if (!object.Equals(OBSOLETELastUpdated, other.OBSOLETELastUpdated)) return false;
      return true;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override int GetHashCode() {
      int hash = 1;
      // A null sub-message adds nothing to the hash; equality still separates null from an empty
      // UnixTime.
      if (oBSOLETELastUpdated_ != null) hash ^= OBSOLETELastUpdated.GetHashCode();
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void WriteTo(pb::CodedOutputStream output) {
      if (oBSOLETELastUpdated_ != null) {
        // Tag 10 is field 1 shifted left by three, OR wire type 2 (length-delimited). WriteMessage
        // then writes a length prefix and the body.
        output.WriteRawTag(10);
        output.WriteMessage(OBSOLETELastUpdated);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public int CalculateSize() {
      int size = 0;
      if (oBSOLETELastUpdated_ != null) {
        // The tag 10 fits in one varint byte, hence the 1. ComputeMessageSize already counts the
        // length prefix.
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(OBSOLETELastUpdated);
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void MergeFrom(RestoreItemsRequest other) {
      // A null source merges nothing and leaves this instance unchanged.
      if (other == null) {
        return;
      }
      if (other.oBSOLETELastUpdated_ != null) {
        // An empty UnixTime is created first so that merging combines fields into it instead of
        // replacing the existing value.
        if (oBSOLETELastUpdated_ == null) {
          oBSOLETELastUpdated_ = new UnixTime();
        }
        OBSOLETELastUpdated.MergeFrom(other.OBSOLETELastUpdated);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void MergeFrom(pb::CodedInputStream input) {
      uint tag;
      // ReadTag returns 0 at the end of input, which ends the loop.
      while ((tag = input.ReadTag()) != 0) {
        switch(tag) {
          default:
            // Unrecognised tags are skipped and not kept, so writing this message back out drops
            // them.
            input.SkipLastField();
            break;
          case 10: {
            // If field 1 appears more than once, later occurrences merge into the same instance
            // rather than replacing it.
            if (oBSOLETELastUpdated_ == null) {
              oBSOLETELastUpdated_ = new UnixTime();
            }
            input.ReadMessage(oBSOLETELastUpdated_);
            break;
          }
        }
      }
    }

  }

  /// <summary>
  /// Carries an optional UpdatedAt timestamp plus two repeated lists, ItemDefinitions (field 2) and
  /// ItemStacks (field 3).
  /// </summary>
  public sealed class RestoreItemsResponse : pb::IMessage<RestoreItemsResponse> {
    private static readonly pb::MessageParser<RestoreItemsResponse> _parser = new pb::MessageParser<RestoreItemsResponse>(() => new RestoreItemsResponse());
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static pb::MessageParser<RestoreItemsResponse> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static pbr::MessageDescriptor Descriptor {
      get { return ItemsReflection.Descriptor.MessageTypes[1]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public RestoreItemsResponse() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public RestoreItemsResponse(RestoreItemsResponse other) : this() {
      UpdatedAt = other.updatedAt_ != null ? other.UpdatedAt.Clone() : null;
      // The copy gets its own list objects, so adding to or removing from the clone's lists leaves
      // the source's lists unchanged.
      itemDefinitions_ = other.itemDefinitions_.Clone();
      itemStacks_ = other.itemStacks_.Clone();
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public RestoreItemsResponse Clone() {
      return new RestoreItemsResponse(this);
    }

    public const int UpdatedAtFieldNumber = 1;
    private UnixTime updatedAt_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public UnixTime UpdatedAt {
      get { return updatedAt_; }
      set {
        updatedAt_ = value;
      }
    }

    public const int ItemDefinitionsFieldNumber = 2;
    /// <summary>
    /// Tag 18 is field 2 with wire type 2. The same codec drives writing, sizing and reading, which
    /// keeps the three in agreement.
    /// </summary>
    private static readonly pb::FieldCodec<ItemDefinition> _repeated_itemDefinitions_codec
        = pb::FieldCodec.ForMessage(18, ItemDefinition.Parser);
    /// <summary>
    /// Readonly with no setter, so the list is never null and callers change it in place.
    /// </summary>
    private readonly pbc::RepeatedField<ItemDefinition> itemDefinitions_ = new pbc::RepeatedField<ItemDefinition>();
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public pbc::RepeatedField<ItemDefinition> ItemDefinitions {
      get { return itemDefinitions_; }
    }

    public const int ItemStacksFieldNumber = 3;
    private static readonly pb::FieldCodec<ItemStack> _repeated_itemStacks_codec
        = pb::FieldCodec.ForMessage(26, ItemStack.Parser);
    private readonly pbc::RepeatedField<ItemStack> itemStacks_ = new pbc::RepeatedField<ItemStack>();
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public pbc::RepeatedField<ItemStack> ItemStacks {
      get { return itemStacks_; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override bool Equals(object other) {
      return Equals(other as RestoreItemsResponse);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool Equals(RestoreItemsResponse other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (!object.Equals(UpdatedAt, other.UpdatedAt)) return false;
      // List equality is element by element in order, so the same items in a different order are
      // not equal.
      if(!itemDefinitions_.Equals(other.itemDefinitions_)) return false;
      if(!itemStacks_.Equals(other.itemStacks_)) return false;
      return true;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override int GetHashCode() {
      int hash = 1;
      if (updatedAt_ != null) hash ^= UpdatedAt.GetHashCode();
      // The list hashes are always mixed in, including for empty lists.
      hash ^= itemDefinitions_.GetHashCode();
      hash ^= itemStacks_.GetHashCode();
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void WriteTo(pb::CodedOutputStream output) {
      if (updatedAt_ != null) {
        output.WriteRawTag(10);
        output.WriteMessage(UpdatedAt);
      }
      // Fields go out in ascending field-number order. Each list element is written with its own
      // tag, and an empty list writes nothing.
      itemDefinitions_.WriteTo(output, _repeated_itemDefinitions_codec);
      itemStacks_.WriteTo(output, _repeated_itemStacks_codec);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public int CalculateSize() {
      int size = 0;
      if (updatedAt_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(UpdatedAt);
      }
      size += itemDefinitions_.CalculateSize(_repeated_itemDefinitions_codec);
      size += itemStacks_.CalculateSize(_repeated_itemStacks_codec);
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void MergeFrom(RestoreItemsResponse other) {
      if (other == null) {
        return;
      }
      if (other.updatedAt_ != null) {
        if (updatedAt_ == null) {
          updatedAt_ = new UnixTime();
        }
        UpdatedAt.MergeFrom(other.UpdatedAt);
      }
      // Merging appends rather than replacing or removing duplicates. For example, 2 definitions
      // merged with 3 gives 5.
      itemDefinitions_.Add(other.itemDefinitions_);
      itemStacks_.Add(other.itemStacks_);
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
            if (updatedAt_ == null) {
              updatedAt_ = new UnixTime();
            }
            input.ReadMessage(updatedAt_);
            break;
          }
          case 18: {
            // Each occurrence of tag 18 adds one element, so list entries may arrive interleaved
            // with other fields.
            itemDefinitions_.AddEntriesFrom(input, _repeated_itemDefinitions_codec);
            break;
          }
          case 26: {
            itemStacks_.AddEntriesFrom(input, _repeated_itemStacks_codec);
            break;
          }
        }
      }
    }

  }

  /// <summary>
  /// Carries a single string field, UnlockCode, as field 1.
  /// </summary>
  public sealed class ProbeUnlockCodeRequest : pb::IMessage<ProbeUnlockCodeRequest> {
    private static readonly pb::MessageParser<ProbeUnlockCodeRequest> _parser = new pb::MessageParser<ProbeUnlockCodeRequest>(() => new ProbeUnlockCodeRequest());
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static pb::MessageParser<ProbeUnlockCodeRequest> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static pbr::MessageDescriptor Descriptor {
      get { return ItemsReflection.Descriptor.MessageTypes[2]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public ProbeUnlockCodeRequest() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public ProbeUnlockCodeRequest(ProbeUnlockCodeRequest other) : this() {
      // Copying the reference is enough because strings are immutable.
      unlockCode_ = other.unlockCode_;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public ProbeUnlockCodeRequest Clone() {
      return new ProbeUnlockCodeRequest(this);
    }

    public const int UnlockCodeFieldNumber = 1;
    /// <summary>
    /// Starts as the empty string so that the Length checks below never see null.
    /// </summary>
    private string unlockCode_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public string UnlockCode {
      get { return unlockCode_; }
      set {
        // CheckNotNull throws ArgumentNullException for null, which keeps the field non-null.
        unlockCode_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override bool Equals(object other) {
      return Equals(other as ProbeUnlockCodeRequest);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool Equals(ProbeUnlockCodeRequest other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (UnlockCode != other.UnlockCode) return false;
      return true;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override int GetHashCode() {
      int hash = 1;
      // An empty code adds nothing, so a default instance hashes to 1.
      if (UnlockCode.Length != 0) hash ^= UnlockCode.GetHashCode();
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void WriteTo(pb::CodedOutputStream output) {
      // An empty string is the proto3 default and is not written, so an empty code and an unset
      // one look the same on the wire.
      if (UnlockCode.Length != 0) {
        output.WriteRawTag(10);
        output.WriteString(UnlockCode);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public int CalculateSize() {
      int size = 0;
      if (UnlockCode.Length != 0) {
        // ComputeStringSize counts the length prefix plus the UTF-8 bytes. For example, "ABC"
        // gives 1 + (1 + 3) = 5 bytes.
        size += 1 + pb::CodedOutputStream.ComputeStringSize(UnlockCode);
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void MergeFrom(ProbeUnlockCodeRequest other) {
      if (other == null) {
        return;
      }
      // An empty code in the source does not overwrite a non-empty code here.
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
            // If field 1 repeats in the input, the last value read wins.
            UnlockCode = input.ReadString();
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

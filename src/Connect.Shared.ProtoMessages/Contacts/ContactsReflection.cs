/*
 * Holds the file descriptor for the contacts messages, built once from serialized descriptor bytes
 * the first time the class is touched. Each message class's static Descriptor property reads its
 * own entry from this descriptor's MessageTypes by a fixed index. The registration list in the
 * static constructor therefore ties together descriptor order, CLR types and parsers. Building
 * this descriptor also builds CoreReflection's descriptor, which is passed in as a dependency.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Connect.Shared.ProtoMessages.Contacts {

  /// <summary>
  /// The message classes reach this class through their Descriptor properties; for example,
  /// ContactUpdate reads MessageTypes[0] and ContactRequest reads MessageTypes[10].
  /// </summary>
  public static class ContactsReflection {

    #region Descriptor
    /// <summary>
    /// Set by the static constructor before any caller can read it. If construction threw, reading
    /// this property throws a TypeInitializationException instead.
    /// </summary>
    public static pbr::FileDescriptor Descriptor {
      get { return descriptor; }
    }
    private static pbr::FileDescriptor descriptor;

    /// <summary>
    /// The runtime runs this once, on first access to the class. A thread that arrives while
    /// another is running it waits for it to finish.
    /// </summary>
    static ContactsReflection() {
      // The Base64 pieces are joined and decoded into descriptor bytes. Text that does not decode
      // makes FromBase64String throw, which fails the type initializer for every later access too.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "Cg5Db250YWN0cy5wcm90bxIlQ29ubmVjdC5TaGFyZWQuUHJvdG9NZXNzYWdl",
            "cy5Db250YWN0cxoKQ29yZS5wcm90byIPCg1Db250YWN0VXBkYXRlIk0KDkNv",
            "bnRhY3RSZW1vdmVkEjsKD2NvbnRhY3RfdXNlcl9pZBgBIAEoCzIiLkNvbm5l",
            "Y3QuU2hhcmVkLlByb3RvTWVzc2FnZXMuVVVJRCJkChRSZXZlcnNlQ29udGFj",
            "dFVwZGF0ZRJMCg5jb250YWN0X3VwZGF0ZRgBIAEoCzI0LkNvbm5lY3QuU2hh",
            "cmVkLlByb3RvTWVzc2FnZXMuQ29udGFjdHMuQ29udGFjdFVwZGF0ZSKfAwoa",
            "Q29udGFjdENhdGVnb3J5QXNzaWdubWVudHMSOwoPY29udGFjdF91c2VyX2lk",
            "GAEgASgLMiIuQ29ubmVjdC5TaGFyZWQuUHJvdG9NZXNzYWdlcy5VVUlEEjgK",
            "DGNhdGVnb3J5X2lkcxgCIAMoCzIiLkNvbm5lY3QuU2hhcmVkLlByb3RvTWVz",
            "c2FnZXMuVVVJRBIbChNpbl9jYXRlZ29yeV9wcml2YXRlGAMgASgIEhsKE2lu",
            "X2NhdGVnb3J5X2ZyaWVuZHMYBCABKAgSHgoWaW5fY2F0ZWdvcnlfY29sbGVh",
            "Z3VlcxgFIAEoCBIaChJpbl9jYXRlZ29yeV9wdWJsaWMYBiABKAgSIwobaW5f",
            "Y2F0ZWdvcnlfcHJpdmF0ZV9yZXZlcnNlGAcgASgIEiMKG2luX2NhdGVnb3J5",
            "X2ZyaWVuZHNfcmV2ZXJzZRgIIAEoCBImCh5pbl9jYXRlZ29yeV9jb2xsZWFn",
            "dWVzX3JldmVyc2UYCSABKAgSIgoaaW5fY2F0ZWdvcnlfcHVibGljX3JldmVy",
            "c2UYCiABKAgiXgoMT25saW5lU3RhdHVzEhEKCWlzX29ubGluZRgBIAEoCBI7",
            "CgtsYXN0X29ubGluZRgCIAEoCzImLkNvbm5lY3QuU2hhcmVkLlByb3RvTWVz",
            "c2FnZXMuVW5peFRpbWUilQEKEk9ubGluZVN0YXR1c1VwZGF0ZRIzCgd1c2Vy",
            "X2lkGAEgASgLMiIuQ29ubmVjdC5TaGFyZWQuUHJvdG9NZXNzYWdlcy5VVUlE",
            "EkoKDW9ubGluZV9zdGF0dXMYAiABKAsyMy5Db25uZWN0LlNoYXJlZC5Qcm90",
            "b01lc3NhZ2VzLkNvbnRhY3RzLk9ubGluZVN0YXR1cyIbChlDb250YWN0TGlz",
            "dFJlc3RvcmVSZXF1ZXN0IhwKGkNvbnRhY3RMaXN0UmVzdG9yZVJlc3BvbnNl",
            "IhcKFUNvbnRhY3RSZXN0b3JlUmVxdWVzdCIYChZDb250YWN0UmVzdG9yZVJl",
            "c3BvbnNlIhAKDkNvbnRhY3RSZXF1ZXN0YgZwcm90bzM="));
      // Building this descriptor builds CoreReflection.Descriptor first, because it is a listed
      // dependency. The null first argument means no top-level enums. Each entry pairs a message
      // type in the descriptor with its CLR class, parser and property names, in the descriptor's
      // order. That position is the index each class reads, so ContactListRestoreRequest, seventh
      // here, reads [6]. Field-less messages pass null property names, and the trailing nulls mean
      // no oneofs, nested enums or nested types.
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { CoreReflection.Descriptor, },
          new pbr::GeneratedClrTypeInfo(null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(ContactUpdate), ContactUpdate.Parser, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(ContactRemoved), ContactRemoved.Parser, new[]{ "ContactUserId" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(ReverseContactUpdate), ReverseContactUpdate.Parser, new[]{ "ContactUpdate" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(ContactCategoryAssignments), ContactCategoryAssignments.Parser, new[]{ "ContactUserId", "CategoryIds", "InCategoryPrivate", "InCategoryFriends", "InCategoryColleagues", "InCategoryPublic", "InCategoryPrivateReverse", "InCategoryFriendsReverse", "InCategoryColleaguesReverse", "InCategoryPublicReverse" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(OnlineStatus), OnlineStatus.Parser, new[]{ "IsOnline", "LastOnline" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(OnlineStatusUpdate), OnlineStatusUpdate.Parser, new[]{ "UserId", "OnlineStatus" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(ContactListRestoreRequest), ContactListRestoreRequest.Parser, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(ContactListRestoreResponse), ContactListRestoreResponse.Parser, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(ContactRestoreRequest), ContactRestoreRequest.Parser, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(ContactRestoreResponse), ContactRestoreResponse.Parser, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(ContactRequest), ContactRequest.Parser, null, null, null, null)
          }));
    }
    #endregion

  }
}

#endregion Designer generated code
#pragma warning restore 1591, 0612, 3021

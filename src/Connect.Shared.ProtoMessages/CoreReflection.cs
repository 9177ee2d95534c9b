/*
 * Builds the protobuf file descriptor for the shared core messages once, in a static constructor,
 * and exposes it through Descriptor. PID, Any, RemotingMessage, UUID and UnixTime are each
 * registered with their parser, so protobuf reflection and JSON formatting can resolve them.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Connect.Shared.ProtoMessages {

  public static class CoreReflection {

    #region Descriptor
    public static pbr::FileDescriptor Descriptor {
      get { return descriptor; }
    }
    private static pbr::FileDescriptor descriptor;

    /// <summary>
    /// The runtime runs this once, before Descriptor is first read, so the getter never returns an
    /// unset field unless type initialization itself failed.
    /// </summary>
    static CoreReflection() {
      // The Base64 text decodes to the serialized descriptor bytes, which FromGeneratedCode parses
      // below.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "CgpDb3JlLnByb3RvEhxDb25uZWN0LlNoYXJlZC5Qcm90b01lc3NhZ2VzIgUK",
            "A1BJRCIvCgNBbnkSEQoJdHlwZV9uYW1lGAEgASgJEhUKDW1lc3NhZ2VfYnl0",
            "ZXMYAiABKAwiEQoPUmVtb3RpbmdNZXNzYWdlIhUKBFVVSUQSDQoFdmFsdWUY",
            "ASABKAwiCgoIVW5peFRpbWViBnByb3RvMw=="));
      // The empty dependency array declares no imported files. FromGeneratedCode pairs the
      // type-info entries with the descriptor's messages by position, so reordering them would
      // attach parsers and property names to the wrong messages. A null property list binds no
      // fields for that type.
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { },
          new pbr::GeneratedClrTypeInfo(null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(PID), PID.Parser, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(Any), Any.Parser, new[]{ "TypeName", "MessageBytes" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(RemotingMessage), RemotingMessage.Parser, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(UUID), UUID.Parser, new[]{ "Value" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(UnixTime), UnixTime.Parser, null, null, null, null)
          }));
    }
    #endregion

  }
}

#endregion Designer generated code
#pragma warning restore 1591, 0612, 3021

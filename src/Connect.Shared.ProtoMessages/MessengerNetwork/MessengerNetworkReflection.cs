/*
 * Builds and exposes the single FileDescriptor from which every MessengerNetwork message class
 * reads its MessageDescriptor. The static constructor decodes an embedded Base64 descriptor. It
 * then calls FileDescriptor.FromGeneratedCode with no dependencies and one GeneratedClrTypeInfo
 * per message class, in the order that the classes' Descriptor properties index into. Construction
 * happens once, on first access to the class, and Descriptor only returns the stored result.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Connect.Shared.ProtoMessages.MessengerNetwork {

  public static class MessengerNetworkReflection {

    #region Descriptor
    public static pbr::FileDescriptor Descriptor {
      get { return descriptor; }
    }
    /// <summary>
    /// Only the static constructor assigns this field. The language guarantees that constructor has
    /// finished before Descriptor can return it.
    /// </summary>
    private static pbr::FileDescriptor descriptor;

    static MessengerNetworkReflection() {
      // The Base64 pieces are concatenated and decoded into the serialized descriptor bytes that
      // FromGeneratedCode parses.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "ChZNZXNzZW5nZXJOZXR3b3JrLnByb3RvEi1Db25uZWN0LlNoYXJlZC5Qcm90",
            "b01lc3NhZ2VzLk1lc3Nlbmdlck5ldHdvcmsiEQoPUmVnaXN0ZXJOZXR3b3Jr",
            "IgoKCFVzZXJJbmZvIg4KDENvbnZlcnNhdGlvbiINCgtDaGF0TWVzc2FnZSIS",
            "ChBDaGF0TWVzc2FnZUV2ZW50IhkKF0xvYWRNb3JlTWVzc2FnZXNSZXF1ZXN0",
            "IhQKElNlbmRNZXNzYWdlUmVxdWVzdCIVChNTZW5kTWVzc2FnZVJlc3BvbnNl",
            "Ii0KEU1hcmtBc1JlYWRSZXF1ZXN0EhgKEGNoYXRfbWVzc2FnZV9pZHMYASAD",
            "KAliBnByb3RvMw=="));
      // The empty FileDescriptor array means no imported files. Each type entry pairs a CLR type
      // with its Parser. Only MarkAsReadRequest lists a field property name, ChatMessageIds.
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { },
          new pbr::GeneratedClrTypeInfo(null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(RegisterNetwork), RegisterNetwork.Parser, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(UserInfo), UserInfo.Parser, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(Conversation), Conversation.Parser, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(ChatMessage), ChatMessage.Parser, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(ChatMessageEvent), ChatMessageEvent.Parser, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(LoadMoreMessagesRequest), LoadMoreMessagesRequest.Parser, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(SendMessageRequest), SendMessageRequest.Parser, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(SendMessageResponse), SendMessageResponse.Parser, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(MarkAsReadRequest), MarkAsReadRequest.Parser, new[]{ "ChatMessageIds" }, null, null, null)
          }));
    }
    #endregion

  }
}

#endregion Designer generated code
#pragma warning restore 1591, 0612, 3021

using System;

namespace Connect.Shared.ProtoMessages {
	/// <summary>
	/// A UUID carries a Guid as its 16 bytes, in Guid.ToByteArray order.
	/// </summary>
	public static class UUIDExtensions {
		public static Guid ToGuid(this UUID uuid) => new Guid(uuid.Value.Span);
		public static UUID ToUUID(this Guid guid) => new UUID{Value = Google.Protobuf.ByteString.CopyFrom(guid.ToByteArray())};
	}
}

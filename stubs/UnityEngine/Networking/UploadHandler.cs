// Stand-in for the Unity engine's UnityEngine.Networking upload handlers (the engine is not available here).
namespace UnityEngine.Networking
{
	public class UploadHandler
	{
		internal UploadHandler(byte[] data)
		{
			this.data = data;
		}

		/// <summary>The request body.</summary>
		internal byte[] data { get; }

		/// <summary>Sent as Content-Type unless the request sets that header itself.</summary>
		public string contentType { get; set; }
	}

	public sealed class UploadHandlerRaw : UploadHandler
	{
		public UploadHandlerRaw(byte[] data) : base(data)
		{
		}
	}
}

// Stand-in for the Unity engine's UnityEngine.Networking download handlers (the engine is not available here).
// UnityWebRequest calls ReceiveContentLength, ReceiveData (once per received chunk) and CompleteContent
// on the frame loop (UniRx.MainThreadDispatcher).
using System.IO;

namespace UnityEngine.Networking
{
	public class DownloadHandler
	{
		internal DownloadHandler()
		{
		}

		public byte[] data
		{
			get { return GetData(); }
		}

		/// <summary>The data as text (UTF-8 unless a byte order mark says otherwise).</summary>
		public string text
		{
			get
			{
				var bytes = GetData();
				return bytes == null ? null : TextAsset.Decode(bytes);
			}
		}

		protected virtual byte[] GetData()
		{
			return null;
		}

		/// <summary>Takes one received chunk; returning false aborts the request.</summary>
		protected internal virtual bool ReceiveData(byte[] data, int dataLength)
		{
			return true;
		}

		/// <summary>Called once the whole body was received (not after an error or abort).</summary>
		protected internal virtual void CompleteContent()
		{
		}

		/// <summary>Called with the Content-Length before the first chunk, when the server sends one.</summary>
		protected internal virtual void ReceiveContentLength(int contentLength)
		{
		}
	}

	/// <summary>Keeps the whole body in memory.</summary>
	public sealed class DownloadHandlerBuffer : DownloadHandler
	{
		readonly MemoryStream buffer = new MemoryStream();

		protected internal override bool ReceiveData(byte[] data, int dataLength)
		{
			buffer.Write(data, 0, dataLength);
			return true;
		}

		protected override byte[] GetData()
		{
			return buffer.ToArray();
		}
	}

	/// <summary>Base for handlers that take the body chunk by chunk (override ReceiveData etc.).</summary>
	public class DownloadHandlerScript : DownloadHandler
	{
	}
}

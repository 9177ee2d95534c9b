// Stand-in for the Unity engine's UnityEngine.Networking download handlers (the engine is not available here).
// UnityWebRequest calls ReceiveContentLength, ReceiveData (once per received chunk) and CompleteContent
// on the frame loop (UniRx.MainThreadDispatcher).
using System;
using System.IO;

namespace UnityEngine.Networking
{
	public class DownloadHandler : IDisposable
	{
		internal DownloadHandler()
		{
		}

		/// <summary>True once all content was received.</summary>
		public bool isDone { get; private set; }

		public byte[] data
		{
			get { return GetData(); }
		}

		public string text
		{
			get { return GetText(); }
		}

		protected virtual byte[] GetData()
		{
			return null;
		}

		/// <summary>The data as text (UTF-8 unless a byte order mark says otherwise).</summary>
		protected virtual string GetText()
		{
			var bytes = GetData();
			if (bytes == null)
				return null;
			using (var reader = new StreamReader(new MemoryStream(bytes), true))
				return reader.ReadToEnd();
		}

		/// <summary>Takes one received chunk; returning false aborts the request.</summary>
		protected virtual bool ReceiveData(byte[] data, int dataLength)
		{
			return true;
		}

		/// <summary>Called once the whole body was received (not after an error or abort).</summary>
		protected virtual void CompleteContent()
		{
		}

		/// <summary>Called with the Content-Length before the first chunk, when the server sends one.</summary>
		protected virtual void ReceiveContentLength(int contentLength)
		{
		}

		public virtual void Dispose()
		{
		}

		internal bool OnData(byte[] data, int dataLength)
		{
			return ReceiveData(data, dataLength);
		}

		internal void OnContentLength(int contentLength)
		{
			ReceiveContentLength(contentLength);
		}

		internal void OnComplete()
		{
			isDone = true;
			CompleteContent();
		}
	}

	/// <summary>Keeps the whole body in memory.</summary>
	public sealed class DownloadHandlerBuffer : DownloadHandler
	{
		readonly MemoryStream buffer = new MemoryStream();

		protected override bool ReceiveData(byte[] data, int dataLength)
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
		public DownloadHandlerScript()
		{
		}
	}
}

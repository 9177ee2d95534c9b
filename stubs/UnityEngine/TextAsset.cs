// Stand-in for the Unity engine's UnityEngine.TextAsset (the engine is not available here).
using System.IO;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		internal TextAsset(byte[] bytes)
		{
			this.bytes = bytes;
		}

		public byte[] bytes { get; }

		/// <summary>The bytes as text (UTF-8 unless a byte order mark says otherwise).</summary>
		public string text
		{
			get { return Decode(bytes); }
		}

		internal static string Decode(byte[] bytes)
		{
			using (var reader = new StreamReader(new MemoryStream(bytes), true))
				return reader.ReadToEnd();
		}
	}
}

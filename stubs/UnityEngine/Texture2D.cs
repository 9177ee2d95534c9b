// Stand-in for the Unity engine's UnityEngine.Texture2D (the engine is not available here).
// Holds the encoded image as loaded and its size; pixels are never decoded (nothing draws them).
namespace UnityEngine
{
	public class Texture2D : Object
	{
		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
		}

		public int width { get; private set; }
		public int height { get; private set; }

		/// <summary>The PNG or JPEG bytes last given to LoadImage (stand-in only), null before.</summary>
		public byte[] EncodedBytes { get; private set; }

		/// <summary>Takes a PNG or JPEG image: its size from the header; false (texture unchanged) for other data.</summary>
		public bool LoadImage(byte[] data)
		{
			int w, h;
			if (!ReadPngSize(data, out w, out h) && !ReadJpegSize(data, out w, out h))
				return false;
			width = w;
			height = h;
			EncodedBytes = data;
			return true;
		}

		static readonly byte[] PngSignature = { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A };

		// PNG: the signature, then the IHDR chunk (length, "IHDR", width, height as big-endian 32-bit).
		static bool ReadPngSize(byte[] d, out int w, out int h)
		{
			w = h = 0;
			if (d == null || d.Length < 24)
				return false;
			for (int i = 0; i < PngSignature.Length; i++)
				if (d[i] != PngSignature[i])
					return false;
			if (d[12] != 'I' || d[13] != 'H' || d[14] != 'D' || d[15] != 'R')
				return false;
			w = BigEndian(d, 16, 4);
			h = BigEndian(d, 20, 4);
			return w > 0 && h > 0;
		}

		// JPEG: segments after the SOI marker (FF D8) until a start-of-frame marker
		// (C0..CF but not C4, C8, CC), which holds precision, height, width.
		static bool ReadJpegSize(byte[] d, out int w, out int h)
		{
			w = h = 0;
			if (d == null || d.Length < 4 || d[0] != 0xFF || d[1] != 0xD8)
				return false;
			int i = 2;
			while (i + 1 < d.Length)
			{
				if (d[i] != 0xFF)
					return false;
				byte marker = d[i + 1];
				i += 2;
				if (marker == 0xFF)
				{
					i--; // fill byte: the next FF starts the marker
					continue;
				}
				if (marker == 0x01 || (marker >= 0xD0 && marker <= 0xD7))
					continue; // markers without a length
				if (marker == 0xD9 || marker == 0xDA || i + 2 > d.Length)
					return false; // end of image or scan data before any frame header
				int length = BigEndian(d, i, 2);
				if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
				{
					if (length < 7 || i + 7 > d.Length)
						return false;
					h = BigEndian(d, i + 3, 2);
					w = BigEndian(d, i + 5, 2);
					return w > 0 && h > 0;
				}
				if (length < 2)
					return false;
				i += length;
			}
			return false;
		}

		static int BigEndian(byte[] d, int offset, int count)
		{
			int value = 0;
			for (int i = 0; i < count; i++)
				value = (value << 8) | d[offset + i];
			return value;
		}
	}
}

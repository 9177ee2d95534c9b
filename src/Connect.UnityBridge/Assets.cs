/*
 * Loads a TextAsset by its Resources path and returns its contents as text or raw bytes.
 */
using UnityEngine;

namespace Connect.UnityBridge
{
	public static class Assets
	{
		public static string ReadAssetText(string relativeFilePath)
		{
			return ((TextAsset)Resources.Load(relativeFilePath)).text;
		}

		public static byte[] ReadAssetBytes(string relativeFilePath)
		{
			return ((TextAsset)Resources.Load(relativeFilePath)).bytes;
		}
	}
}

// Stand-in for the Unity engine's UnityEngine.Resources (the engine is not available here).
// Assets are files under <Application.dataPath>/Resources/, named by path without extension:
// .png/.jpg/.jpeg load as Texture2D, any other file as TextAsset; missing gives null.
using System;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Resources
	{
		/// <summary>The first file at the path that loads (files tried in name order).</summary>
		public static Object Load(string path)
		{
			return Files(path).Select(LoadFile).FirstOrDefault(asset => asset != null);
		}

		public static ResourceRequest LoadAsync(string path)
		{
			return new ResourceRequest(Load(path));
		}

		static string[] Files(string path)
		{
			var full = Path.Combine(Application.dataPath, "Resources", path);
			var folder = Path.GetDirectoryName(full);
			var name = Path.GetFileName(full);
			if (name.Length == 0 || !Directory.Exists(folder))
				return Array.Empty<string>();
			return Directory.EnumerateFiles(folder, name + ".*")
				.Where(f => Path.GetFileNameWithoutExtension(f) == name && Path.GetExtension(f) != ".meta")
				.OrderBy(f => f, StringComparer.Ordinal)
				.ToArray();
		}

		static Object LoadFile(string file)
		{
			var bytes = File.ReadAllBytes(file);
			var name = Path.GetFileNameWithoutExtension(file);
			switch (Path.GetExtension(file).ToLowerInvariant())
			{
			case ".png":
			case ".jpg":
			case ".jpeg":
				var texture = new Texture2D(2, 2) { name = name };
				return texture.LoadImage(bytes) ? texture : null;
			default:
				return new TextAsset(bytes) { name = name };
			}
		}
	}
}

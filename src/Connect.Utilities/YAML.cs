using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using YamlDotNet.Serialization;

namespace Connect.Utilities
{
	/// <summary>
	/// A YAML file read as a tree of nested maps with string keys. Every call reads the file, and
	/// Set writes it back at once.
	/// </summary>
	public class YAML
	{
		private readonly string FilePath;

		public YAML(string filePath)
		{
			FilePath = filePath;
		}

		/// <summary>
		/// The value at the key path, e.g. ["ConnectServer", "Port"]. Throws when a key is missing or
		/// the text does not convert to T (enums by name).
		/// </summary>
		public T Get<T>(string[] path)
		{
			object node = Load();
			foreach (var key in path)
			{
				var map = node as Dictionary<object, object>;
				if (map == null || !map.TryGetValue(key, out node))
					throw new KeyNotFoundException($"{string.Join("/", path)} not found in {FilePath}");
			}

			var text = node as string;
			if (text == null)
				throw new FormatException($"{string.Join("/", path)} in {FilePath} is not a single value");
			return (T)TypeDescriptor.GetConverter(typeof(T)).ConvertFromInvariantString(text);
		}

		/// <summary>
		/// Stores the value at the key path, creating the maps on the way, and writes the file.
		/// </summary>
		public void Set<T>(T value, string[] path)
		{
			var root = Load();
			var map = root;
			for (var i = 0; i < path.Length - 1; i++)
			{
				map.TryGetValue(path[i], out var child);
				if (!(child is Dictionary<object, object> childMap))
					map[path[i]] = childMap = new Dictionary<object, object>();
				map = childMap;
			}
			map[path[path.Length - 1]] = value;

			Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(FilePath)));
			File.WriteAllText(FilePath, new SerializerBuilder().Build().Serialize(root));
		}

		private Dictionary<object, object> Load()
		{
			if (!File.Exists(FilePath))
				return new Dictionary<object, object>();
			var tree = new DeserializerBuilder().Build().Deserialize<object>(File.ReadAllText(FilePath));
			return tree as Dictionary<object, object> ?? new Dictionary<object, object>();
		}
	}
}

using System;

namespace Connect.GUISupport
{
	/// <summary>
	/// A location as a URL string: file:// for local files, http(s):// for remote ones.
	/// </summary>
	public class URL
	{
		private readonly string _url;

		public URL(string url)
		{
			_url = url;
		}

		public string Url => _url;

		public override string ToString() => _url;

		public override bool Equals(object obj) => obj is URL other && other._url == _url;

		public override int GetHashCode() => _url?.GetHashCode() ?? 0;
	}

	public static class ExtensionMethods
	{
		/// <summary>
		/// A local path becomes a file:// URL; a string that already is a URL is kept as it is.
		/// </summary>
		public static URL ToURL(this string pathOrUrl)
		{
			if (pathOrUrl == null) return null;
			if (pathOrUrl.Contains("://")) return new URL(pathOrUrl);
			return new URL(new Uri(System.IO.Path.GetFullPath(pathOrUrl)).AbsoluteUri);
		}

		public static string ToFilePath(this URL url)
		{
			var uri = new Uri(url.ToString());
			if (!uri.IsFile) throw new ArgumentException($"Not a file URL: {url}");
			return uri.LocalPath;
		}
	}
}

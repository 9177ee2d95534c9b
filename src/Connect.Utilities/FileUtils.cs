using System.IO;

namespace Connect.Utilities
{
	public static class FileUtils
	{
		/// <summary>
		/// Copies every file and subfolder of source into target (created when missing), replacing
		/// files of the same name.
		/// </summary>
		public static void CopyDirectoryContents(string source, string target)
		{
			Directory.CreateDirectory(target);
			foreach (var file in Directory.GetFiles(source))
				File.Copy(file, Path.Combine(target, Path.GetFileName(file)), true);
			foreach (var directory in Directory.GetDirectories(source))
				CopyDirectoryContents(directory, Path.Combine(target, Path.GetFileName(directory)));
		}
	}
}

using System;
using System.IO;
using System.Runtime.InteropServices;

using UnityEngine;

namespace Connect.UnityBridge
{
	public static class Storage
    {
		private static readonly string unityAssetPath;
		private static readonly string dataPath;
        private static readonly string persistentDataPath;
		private static readonly string usersPicturesDataPathPC;
        static Storage()
		{
            // Known folders exist only on desktop Windows; on other platforms this field stays
            // null and the matching path method just returns the relative path.
            if (!Application.isMobilePlatform && !Application.isConsolePlatform)
			{
				// User-specific folder for pictures
				usersPicturesDataPathPC = GetKnownFolderPath(new Guid("33E28130-4E1E-4676-835A-98395C3BC3BB")) + "/";
            }

			// Every base path ends with a slash so callers pass only a relative path with no
			// leading separator.
			unityAssetPath = Application.dataPath + "/";

			// Data is located in "<data path>/Connect/Resources/"
			dataPath = Application.dataPath + "/Connect/Resources/";

            // Persistent data is located in the platform's persistent data folder
            persistentDataPath = Application.persistentDataPath + "/";
		}

		#region KNOWN FOLDER API
		/// <summary>
		/// Gets the full path of the known folder which identified by the
		/// specified Known Folder ID.
		/// </summary>
		/// <param name="knownFolderId">An identifier that is associated with
		/// a Known Folder.</param>
		/// <returns>The full path of the specified known folder.</returns>
		/// <exception cref="System.Runtime.InteropServices.ExternalException">
		/// Thrown when the function returns a unsuccessful HRESULT.</exception>
		private static string GetKnownFolderPath(Guid knownFolderId)
		{
			IntPtr pathPtr = IntPtr.Zero;
			try
			{
				// A negative HRESULT means failure; zero or above is success.
				int result = SHGetKnownFolderPath(
					knownFolderId, 0, IntPtr.Zero, out pathPtr);
				if (result >= 0)
				{
					return Marshal.PtrToStringAuto(pathPtr);
				}
				else
				{
					throw Marshal.GetExceptionForHR(result);
				}
			}
			finally
			{
				// The shell allocates the returned string, so it must be freed with the COM task
				// allocator even when the call fails, which is why this sits in finally.
				if (pathPtr != IntPtr.Zero)
				{
					Marshal.FreeCoTaskMem(pathPtr);
				}
			}
		}

		/// <summary>
		/// Windows-only import; it is only reached on non-mobile, non-console platforms.
		/// </summary>
		[DllImport("shell32.dll")]
		private static extern int SHGetKnownFolderPath(
				[MarshalAs(UnmanagedType.LPStruct)] Guid rfid,
				uint dwFlags,
				IntPtr hToken,
				out IntPtr ppszPath);
        #endregion
        public static string UnityAssetFilePath(string relativePath)
        {
            return EnsureCreated(unityAssetPath + relativePath);
        }

        public static string DataFilePath(string relativePath)
		{
			return EnsureCreated(dataPath + relativePath);
		}

        public static string PersistentFilePath(string relativePath)
        {
            return EnsureCreated(persistentDataPath + relativePath);
        }

        public static string UsersPicturesFilePathPC(string relativePath)
        {
            return EnsureCreated(usersPicturesDataPathPC + relativePath);
        }

        /// <summary>
        /// Creates the parent directory of the file, not the file itself, and returns the path
        /// unchanged. Creation errors are only logged, so a later write to the path can still fail.
        /// </summary>
        private static string EnsureCreated(string fullPath)
        {
			var directoryPath = Path.GetDirectoryName(fullPath);
			try
			{
				// GetDirectoryName returns null for a root path, and nothing is created then.
				if (directoryPath != null)
				{
					Directory.CreateDirectory(directoryPath);
				}
			}
			catch (Exception e)
			{
				Debug.Log($"Failed to create directory {directoryPath}: {e.Message}");
			}

			return fullPath;
		}

		/// <summary>
		/// Forces initialization of static fields.
		/// </summary>
		public static void Initialize()
		{
		}
	}
}

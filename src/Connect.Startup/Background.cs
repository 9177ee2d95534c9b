/*
 * Holds one background texture per startup screen as a shared reactive property, loaded once when
 * its class is first touched. Each static constructor prefers an image previously persisted at
 * FilePath and falls back to a bundled default asset otherwise. UpdateFromFile copies a new image
 * over the persisted file and feeds the freshly loaded texture into the same property, so view
 * models that already hold Texture see the change. Texture has no setter, so its instance is fixed
 * once the static constructor has run.
 */
using System.IO;
using Connect.GUISupport;
using Connect.UnityBridge;
using Connect.Utilities.ExtensionMethods.Reactive;
using UniRx;
using UnityEngine;

namespace Connect.Startup
{
	public static class OptionalModuleNotLoadingInfoBackground
	{
		/// <summary>
		/// Expression-bodied, so the path is recomputed on every access rather than stored.
		/// </summary>
		public static string FilePath => Storage.PersistentFilePath("Resources/xyz.png");
		public static ReactiveProperty<Texture2D> Texture { get; }

		/// <summary>
		/// Runs once, before the first access to any member; a persisted file wins over the bundled
		/// asset, and the early return keeps the asset load from replacing it.
		/// </summary>
		static OptionalModuleNotLoadingInfoBackground()
		{
			if (File.Exists(FilePath)) {
				Texture = TextureUtils.LoadFromURL(FilePath.ToURL()).ToReactiveProperty();
				return;
			}

			if (Application.isMobilePlatform)
				Texture = TextureUtils.LoadFromAsset("DefaultTextures/Optional_Module_Not_Loaded_mobile").ToReactiveProperty();
			else
				Texture = TextureUtils.LoadFromAsset("DefaultTextures/Optional_Module_Not_Loaded_mobile").ToReactiveProperty();
		}

		public static void UpdateFromFile(URL fileURL)
		{
			// Overwrites any earlier copy; File.Copy throws if the source is missing, and then
			// Texture keeps its old image.
			File.Copy(fileURL.ToFilePath(), FilePath, overwrite: true);
			// Loads from the caller's URL rather than from the copy just written, and feeds the
			// result into the existing Texture instance instead of replacing it.
			TextureUtils.LoadFromURL(fileURL).Subscribe(Texture);
		}
	}

	public static class MediaLoadingQueryBackground
	{
		public static string FilePath => Storage.PersistentFilePath("Resources/xyz.png");
		public static ReactiveProperty<Texture2D> Texture { get; }

		static MediaLoadingQueryBackground()
		{
			if (File.Exists(FilePath)) {
				Texture = TextureUtils.LoadFromURL(FilePath.ToURL()).ToReactiveProperty();
				return;
			}

			if (Application.isMobilePlatform)
				Texture = TextureUtils.LoadFromAsset("DefaultTextures/connect_Media_screen_mobile").ToReactiveProperty();
			else
				Texture = TextureUtils.LoadFromAsset("DefaultTextures/connect_Media_screen_mobile").ToReactiveProperty();
		}

		public static void UpdateFromFile(URL fileURL)
		{
			File.Copy(fileURL.ToFilePath(), FilePath, overwrite: true);
			TextureUtils.LoadFromURL(fileURL).Subscribe(Texture);
		}
	}

	public static class HomeLoadingQueryBackground
	{
		public static string FilePath => Storage.PersistentFilePath("Resources/xyz.png");
		public static ReactiveProperty<Texture2D> Texture { get; }

		static HomeLoadingQueryBackground()
		{
			if (File.Exists(FilePath)) {
				Texture = TextureUtils.LoadFromURL(FilePath.ToURL()).ToReactiveProperty();
				return;
			}

			if (Application.isMobilePlatform)
				Texture = TextureUtils.LoadFromAsset("DefaultTextures/connect_Home_screen_mobile").ToReactiveProperty();
			else
				Texture = TextureUtils.LoadFromAsset("DefaultTextures/connect_Home_screen_mobile").ToReactiveProperty();
		}

		public static void UpdateFromFile(URL fileURL)
		{
			File.Copy(fileURL.ToFilePath(), FilePath, overwrite: true);
			TextureUtils.LoadFromURL(fileURL).Subscribe(Texture);
		}
	}

	public static class NotebookBackground
	{
		/// <summary>
		/// A writable field, unlike the computed path of the screen backgrounds; UpdateFromFile
		/// copies to whatever value it holds at call time, while the constructor used the initial
		/// one.
		/// </summary>
		public static string FilePath;
		public static ReactiveProperty<Texture2D> Texture { get; }

		static NotebookBackground()
		{
			// Set first, then reassigned below by platform: mobile keeps the persistent-storage
			// path, other platforms use the user's pictures folder.
			FilePath = Storage.PersistentFilePath("Resources/default_background_notebook_pc");
			if (UnityEngine.Application.isMobilePlatform)
				FilePath = Storage.PersistentFilePath("Resources/default_background_notebook_pc");
			else
				FilePath = Storage.UsersPicturesFilePathPC("Resources/default_background_notebook_pc");

			if (File.Exists(FilePath)) {
				Texture = TextureUtils.LoadFromURL(FilePath.ToURL()).ToReactiveProperty();
				return;
			}

			if (Application.isMobilePlatform)
				Texture = TextureUtils.LoadFromAsset("DefaultTextures/default_background_notebook_pc").ToReactiveProperty();
			else
				Texture = TextureUtils.LoadFromAsset("DefaultTextures/default_background_notebook_pc").ToReactiveProperty();
		}

		public static void UpdateFromFile(URL fileURL)
		{
			// Same copy-then-load sequence as the screen backgrounds, targeting the
			// platform-specific path.
			File.Copy(fileURL.ToFilePath(), FilePath, overwrite: true);
			TextureUtils.LoadFromURL(fileURL).Subscribe(Texture);
		}
	}

	public static class PhoneBackground
	{
		/// <summary>
		/// Chosen the same way as NotebookBackground.FilePath, with the phone file name.
		/// </summary>
		public static string FilePath;
		public static ReactiveProperty<Texture2D> Texture { get; }

		static PhoneBackground()
		{
			FilePath = Storage.PersistentFilePath("Resources/default_background_phone_mobile");
			if (Application.isMobilePlatform)
				FilePath = Storage.PersistentFilePath("Resources/default_background_phone_mobile");
			else
				FilePath = Storage.UsersPicturesFilePathPC("Resources/default_background_phone_mobile");

			if (File.Exists(FilePath)) {
				Texture = TextureUtils.LoadFromURL(FilePath.ToURL()).ToReactiveProperty();
				return;
			}

			if (Application.isMobilePlatform)
				Texture = TextureUtils.LoadFromAsset("DefaultTextures/default_background_phone_mobile").ToReactiveProperty();
			else
				Texture = TextureUtils.LoadFromAsset("DefaultTextures/default_background_phone_mobile").ToReactiveProperty();
		}

		public static void UpdateFromFile(URL fileURL)
		{
			File.Copy(fileURL.ToFilePath(), FilePath, overwrite: true);
			TextureUtils.LoadFromURL(fileURL).Subscribe(Texture);
		}
	}
}

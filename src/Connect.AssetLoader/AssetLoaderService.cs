/*
 * Finds the asset bundles of the enabled load levels that have no file under persistent
 * AssetBundles/ yet, and downloads them from the server's static/AssetBundles/. Both public
 * methods use MissingAssetBundles; HasDownloadedRelevantAssets first waits for the settings to be
 * loaded, since the load-level settings decide which bundles count.
 */
using System.Linq;
using Connect.Configuration;
using Connect.Files;
using Connect.Persistence.Entities;
using Connect.Settings;
using Connect.UnityBridge;
using Connect.UnityBridge.Provider;
using Connect.Utilities.ExtensionMethods.Reactive;
using UniRx;
using Zenject;
using File = System.IO.File;

namespace Connect.AssetLoader
{
	internal class AssetLoaderService : IAssetLoaderService
	{
		[Inject] private ILoadLevelAssetBundleProvider LoadLevelAssetBundleProvider;
		[Inject] private IFileService FileService;
		[Inject] private AppSettings AppSettings;

		public IObservable<bool> HasDownloadedRelevantAssets()
		{
			return AppSettings.SettingsAreLoaded.FirstTrue().Select(_ => MissingAssetBundles().Length == 0);
		}

		public IObservable<DownloadProgress> DownloadRelevantAssets(bool forceDownload)
		{
			// Deferred so the missing list is worked out at each subscription, not at the call,
			// and bundles already downloaded by then are left out.
			return Observable.Defer(() =>
			{
				var paths = MissingAssetBundles()
					.Select(name => new Paths(GlobalConfiguration.Instance.ConnectServer.MakeURL($"static/AssetBundles/{name}"), LocalPath(name)))
					.ToArray();
				return paths.Length == 0 ? Observable.Empty<DownloadProgress>() : FileService.DownloadFiles(paths, forceDownload);
			});
		}

		/// <summary>
		/// Basic is always loaded; Media and Home unless their setting is NEVER.
		/// </summary>
		private string[] MissingAssetBundles()
		{
			var levels = new[] { LoadLevel.Basic }
				.Concat(AppSettings.LoadLevelMedia.Value != LoadLevelLoadType.NEVER ? new[] { LoadLevel.Media } : new LoadLevel[0])
				.Concat(AppSettings.LoadLevelHome.Value != LoadLevelLoadType.NEVER ? new[] { LoadLevel.Home } : new LoadLevel[0]);
			// For example, with Media set to NEVER, only the Basic and Home bundle names are
			// checked.
			return levels
				.SelectMany(LoadLevelAssetBundleProvider.GetAssetBundles)
				.Where(name => !File.Exists(LocalPath(name)))
				.ToArray();
		}

		private static string LocalPath(string name) => Storage.PersistentFilePath($"AssetBundles/{name}");
	}
}

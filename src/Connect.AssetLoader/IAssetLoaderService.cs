using Connect.Files;
using UniRx;

namespace Connect.AssetLoader
{
	/// <summary>
	/// The asset bundles of the load levels the settings enable, kept under persistent AssetBundles/.
	/// </summary>
	public interface IAssetLoaderService
	{
		/// <summary>
		/// Emits once the settings are loaded: whether every relevant bundle is downloaded.
		/// </summary>
		IObservable<bool> HasDownloadedRelevantAssets();

		/// <summary>
		/// Downloads the relevant bundles still missing from the server's static/AssetBundles/;
		/// completes at once when none is missing.
		/// </summary>
		IObservable<DownloadProgress> DownloadRelevantAssets(bool forceDownload);
	}
}

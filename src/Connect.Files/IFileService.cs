/*
 * Contract for resolving file IDs to URLs, registering local files for optional upload, and
 * downloading sets of remote files with progress reports.
 */
using UniRx;

namespace Connect.Files
{

public interface IFileService
{
	IObservable<GUISupport.URL> GetURL(System.Guid id);

	System.Guid AddFileToUpload(GUISupport.URL fileURL);

    System.Guid AddFileWithoutUpload(GUISupport.URL fileURL);

	IObservable<DownloadProgress> DownloadFiles(Paths[] paths, bool forceDownload);

	IReadOnlyReactiveProperty<bool> IsDownloadingAllowed { get; }
}

public struct Paths
{
	public string RemoteURL { get; }
	
	public string LocalFilePath { get; }
	/// <summary>
	/// Download writes here first and moves the file to LocalFilePath only when the request
	/// succeeds.
	/// </summary>
	internal string LocalTempPath => LocalFilePath + ".download";

	public Paths(string remoteURL, string localFilePath)
	{
		RemoteURL = remoteURL;
		LocalFilePath = localFilePath;
	}
}

}

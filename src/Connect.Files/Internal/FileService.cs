/*
 * Implements IFileService by forwarding file lookups and additions to FileRepository, and
 * downloads and the allow flag to FileDownloader.
 */
using System;
using UniRx;
using Zenject;
using Connect.GUISupport;
using Connect.Utilities.Assertions;

namespace Connect.Files.Internal
{

internal class FileService : IFileService
{
	[Inject]
	private FileRepository FileRepository;

	[Inject]
	private FileDownloader FileDownloader;

	public IObservable<URL> GetURL(Guid id)
	{
		// An empty ID is rejected before any lookup.
		Assert.That(id != Guid.Empty);

		return FileRepository.GetFile(id).Select(x => x.URL);
	}

	public Guid AddFileToUpload(URL fileURL)
		=> FileRepository.AddFileToUpload(fileURL);

	public Guid AddFileWithoutUpload(URL fileURL)
		=> FileRepository.AddFileWithoutUpload(fileURL);

	public IObservable<DownloadProgress> DownloadFiles(Paths[] paths, bool forceDownload)
		=> FileDownloader.DownloadFiles(paths, forceDownload);

	public IReadOnlyReactiveProperty<bool> IsDownloadingAllowed
		=> FileDownloader.IsDownloadingAllowed;
}

}

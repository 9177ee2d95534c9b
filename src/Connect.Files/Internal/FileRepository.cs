/*
 * Stores file records and moves files between device and server. Added files are copied into
 * persistent storage under a new ID and saved as a File row; uploads also get a FileToUpload row.
 * Uploads run one at a time, draining the queue whenever the server is reachable or a file is
 * added. Lookups read the database first, then fall back to downloading from the server and saving
 * to disk.
 */
using System;
using System.IO;
using System.Linq;
using UniRx;
using Zenject;
using Connect.ServerProxy._Generated.DTOs;
using Connect.ServerProxy._Generated.WebServices;
using Connect.Logging;
using Connect.Networking;
using Connect.Persistence.Contexts;
using Connect.Persistence.Entities;
using Connect.Persistence.Types;
using Connect.Utilities.Collections;
using Connect.Utilities.ExtensionMethods.Reactive;
using Connect.GUISupport;
using Connect.ThreadSupport;
using Connect.UnityBridge;
using File = Connect.Persistence.Entities.File;

namespace Connect.Files.Internal
{

internal class FileRepository
{
	private readonly ReactiveCache<Guid, File> _fileCache = new ReactiveCache<Guid, File>(TimeSpan.Zero);

	/// <summary>
	/// True from reading the next queued file until its upload ends; a second chain started meanwhile
	/// would upload the same file again.
	/// </summary>
	private bool _isUploading;

	[Inject]
	private FileWebService FileWebService;

	[Inject]
	private void Init() => NetworkStatus.IsServerReachable
		.WhereTrue()
		.Subscribe(_ => UploadNextFile());

	public IObservable<File> GetFile(Guid fileID)
	{
		// DownloadFile is the alternative source when the database read gives no row.
		return _fileCache.Lookup(fileID, () =>
				Database.Read(db => db.Files.SingleOrDefault(x => x.ID == fileID))
				.Or(() => DownloadFile(fileID)));
	}

	public Guid AddFileToUpload(URL fileURL)
	{
		var id = System.Guid.NewGuid();
		var originalFilePath = fileURL.ToFilePath();
		// For example, photo.jpg becomes Files/{id}.jpg, so the queue and record point at an
		// app-owned copy, not the caller's file.
		var copiedFilePath = Storage.PersistentFilePath($"Files/{id}{Path.GetExtension(originalFilePath)}");
		System.IO.File.Copy(originalFilePath, copiedFilePath);
		fileURL = copiedFilePath.ToURL();
		Log.Verbose("Adding file to upload {url}", fileURL);
		// Both rows share the ID that is returned to the caller.
		Database.Save(new FileToUpload { ID = id, URL = fileURL });
		Database.Save(new File { ID = id, FileName = Path.GetFileName(originalFilePath), URL = fileURL });
		UploadNextFile();
		return id;
	}
	
	public Guid AddFileWithoutUpload(URL fileURL)
	{
		var id = System.Guid.NewGuid();
		var originalFilePath = fileURL.ToFilePath();
		var copiedFilePath = Storage.PersistentFilePath($"Files/{id}{Path.GetExtension(originalFilePath)}");
		System.IO.File.Copy(originalFilePath, copiedFilePath);
		fileURL = copiedFilePath.ToURL();
		Log.Verbose("Adding file without upload {url}", fileURL);
		Database.Save(new File { ID = id, FileName = Path.GetFileName(originalFilePath), URL = fileURL });
		return id;
	}

	private void UploadNextFile()
	{
		if (!NetworkStatus.IsServerReachable.Value || _isUploading) return;
		_isUploading = true;

		Database.Read(db => db.FilesToUpload.FirstOrDefault())
			.Do(entity => _isUploading = entity != null)
			.WhereNotNull()
			.Then(UploadSingleFile)
			.Subscribe(_ =>
			{
				_isUploading = false;
				// Each success recurses into the next queued file; on error the flag is cleared
				// and the remaining rows wait for the next trigger.
				UploadNextFile();
			}, _ => _isUploading = false);
	}

	private IObservable<Unit> UploadSingleFile(FileToUpload entity)
	{
		var filePath = entity.URL.ToFilePath();
		var dto = new FileDTOU
		{
			FileID = entity.ID,
			Content = System.IO.File.ReadAllBytes(filePath),
			FileName = Path.GetFileName(filePath)
		};
		// The queue row is removed only after the server accepts the upload, so a failed file
		// stays first in line.
		return FileWebService.UploadFile(dto).Do(_ => Database.Remove<FileToUpload>(entity.ID));
	}

	private IObservable<File> DownloadFile(Guid fileID)
	{
		return FileWebService.DownloadFile(fileID)
			.SelectTuple(dto => SaveFileToDisk(fileID, dto))
			.Select(tuple => new File { ID = fileID, FileName = tuple.Item1.FileName, URL = tuple.Item2.ToURL() })
			.Do(Database.Save);
	}

	private IObservable<string> SaveFileToDisk(Guid fileID, FileDTOD dto)
	{
		// The disk write runs on the background worker, and the path is returned.
		return BackgroundWorkerThread.Enqueue(() =>
		{
			var extension = Path.GetExtension(dto.FileName);
			var destinationPath = Storage.PersistentFilePath($"Files/{fileID}{extension}");
			System.IO.File.WriteAllBytes(destinationPath, dto.Content);
			return destinationPath;
		});
	}
}

}

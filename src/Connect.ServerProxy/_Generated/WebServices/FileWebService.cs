using System;
using Connect.ServerProxy._Generated.DTOs;
using UniRx;

namespace Connect.ServerProxy._Generated.WebServices
{
	public class FileWebService
	{
		public IObservable<Unit> UploadFile(FileDTOU file) =>
			WebServiceClient.PostIgnoringResult("File/UploadFile", file);

		/// <summary>Ends in an error when the server has no file with that ID.</summary>
		public IObservable<FileDTOD> DownloadFile(Guid fileID) =>
			WebServiceClient.Post<FileDTOD>("File/DownloadFile", new { FileID = fileID });
	}
}

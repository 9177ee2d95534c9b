using System;
using Connect.Shared.ProtoMessages.Videos;

namespace Connect.VideoGallery
{
	public interface IVideoGalleryService
	{
		/// <summary>
		/// The server's videos of the category; asked each time the server becomes reachable, so a
		/// subscriber waits while it is not.
		/// </summary>
		IObservable<VideoInfo[]> Videos(VideoCategory category);
	}
}

using System;
using System.Linq;
using Connect.Logging;
using Connect.Networking;
using Connect.Shared.ProtoMessages.Videos;
using Connect.Utilities.ExtensionMethods.Reactive;
using UniRx;

namespace Connect.VideoGallery
{
	/// <summary>
	/// Video infos from the server's GetVideoInfosRequest; the URLs it gives are absolute.
	/// </summary>
	public class VideoGalleryService : IVideoGalleryService
	{
		public IObservable<VideoInfo[]> Videos(VideoCategory category) =>
			NetworkStatus.IsServerReachable.WhereTrue()
				.SelectMany(_ => Remoting.Call<GetVideoInfosResponse>(new GetVideoInfosRequest { Category = category })
					// A failed request waits for the next time the server becomes reachable.
					.CatchIgnore((Exception error) => Log.Warning("Getting the video list failed: {error}", error.Message)))
				.Select(response => response.VideoInfos.ToArray());
	}
}

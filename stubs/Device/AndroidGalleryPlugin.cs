// Stand-in for the Android device's photo gallery picker (the device is not available here): the
// "picked" image is the newest image file in <persistentDataPath>/Gallery/; none there is a cancelled pick.
using System;
using System.IO;
using System.Linq;
using Connect.GUISupport;
using Connect.MediaGallery;
using UniRx;
using UnityEngine;

namespace Connect.NativePluginInteraction.Plugins
{
	public class AndroidGalleryPlugin : IMediaGalleryService
	{
		private static readonly string[] ImageExtensions = { ".png", ".jpg", ".jpeg" };

		public IObservable<URL> SelectSingleImage()
		{
			return Observable.Defer(() =>
			{
				var gallery = new DirectoryInfo(Path.Combine(Application.persistentDataPath, "Gallery"));
				var newest = gallery.Exists
					? gallery.GetFiles()
						.Where(file => ImageExtensions.Contains(file.Extension.ToLowerInvariant()))
						.OrderByDescending(file => file.LastWriteTimeUtc)
						.FirstOrDefault()
					: null;
				return newest == null ? Observable.Empty<URL>() : Observable.Return(newest.FullName.ToURL());
			});
		}
	}
}

using System;
using Connect.GUISupport;

namespace Connect.MediaGallery
{
	public interface IMediaGalleryService
	{
		/// <summary>
		/// Lets the user pick one image from the device's gallery; emits its file URL once, or
		/// completes without a value when nothing was picked.
		/// </summary>
		IObservable<URL> SelectSingleImage();
	}
}

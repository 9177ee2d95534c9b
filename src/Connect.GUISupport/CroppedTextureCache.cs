using System;
using Connect.Utilities.Collections;
using UniRx;
using UnityEngine;

namespace Connect.GUISupport
{
	/// <summary>
	/// Square crops of the image at a URL (e.g. a profile photo). The image is loaded once, on
	/// first use, and each resolution is made once; later calls replay the result.
	/// </summary>
	public class CroppedTextureCache
	{
		private readonly IObservable<Texture2D> _original;
		private readonly ReactiveCache<int, Texture2D> _cropped = new ReactiveCache<int, Texture2D>(TimeSpan.Zero);

		public CroppedTextureCache(URL url)
		{
			_original = new ReactiveCache<URL, Texture2D>(TimeSpan.Zero).Lookup(url, () => TextureUtils.LoadFromURL(url));
		}

		public IObservable<Texture2D> LoadCroppedAndScaled(int resolution)
		{
			return _cropped.Lookup(resolution, () => _original.Select(texture => TextureUtils.CropAndScale(texture, resolution)));
		}
	}
}

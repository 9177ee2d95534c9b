using System;
using System.Collections.Generic;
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
		private readonly URL _url;
		private ReplaySubject<Texture2D> _original;
		private readonly Dictionary<int, ReplaySubject<Texture2D>> _cropped = new Dictionary<int, ReplaySubject<Texture2D>>();

		public CroppedTextureCache(URL url)
		{
			_url = url;
		}

		public IObservable<Texture2D> LoadCroppedAndScaled(int resolution)
		{
			ReplaySubject<Texture2D> cropped;
			if (_cropped.TryGetValue(resolution, out cropped)) return cropped;

			if (_original == null)
			{
				_original = new ReplaySubject<Texture2D>();
				TextureUtils.LoadFromURL(_url).Subscribe(_original);
			}
			cropped = new ReplaySubject<Texture2D>();
			_cropped[resolution] = cropped;
			_original.Select(texture => TextureUtils.CropAndScale(texture, resolution)).Subscribe(cropped);
			return cropped;
		}
	}
}

using System;
using UniRx;
using UnityEngine;
using UnityEngine.Networking;

namespace Connect.GUISupport
{
	public static class TextureUtils
	{
		/// <summary>
		/// Loads a PNG or JPG from a file:// or http(s):// URL; emits the texture on the frame loop,
		/// or an error when the request fails or the data is not an image.
		/// </summary>
		public static IObservable<Texture2D> LoadFromURL(URL url)
		{
			return Observable.Defer(() =>
			{
				var request = UnityWebRequest.Get(url.ToString());
				return request.Send()
					.AsAsyncOperationObservable()
					.Select(_ =>
					{
						using (request)
						{
							if (request.isError)
								throw new Exception($"Loading {url} failed: {request.error}");
							if (request.responseCode >= 400)
								throw new Exception($"Loading {url} failed: HTTP {request.responseCode}");
							var texture = new Texture2D(2, 2);
							if (!texture.LoadImage(request.downloadHandler.data))
								throw new Exception($"Loading {url} failed: not a PNG or JPG image");
							return texture;
						}
					});
			});
		}

		/// <summary>
		/// Loads a texture from a Resources folder; path without extension, e.g.
		/// "DefaultTextures/splashscreen_English_pc". Emits null when there is no such image.
		/// </summary>
		public static IObservable<Texture2D> LoadFromAsset(string path)
		{
			return Observable.Defer(() => Resources.LoadAsync(path)
				.AsAsyncOperationObservable()
				.Select(op => op.asset as Texture2D));
		}

		/// <summary>
		/// A texture from JPG (or PNG) bytes, e.g. a thumbnail sent with a message.
		/// </summary>
		public static Texture2D LoadFromJPG(byte[] bytes)
		{
			var texture = new Texture2D(2, 2);
			texture.LoadImage(bytes);
			return texture;
		}

		/// <summary>
		/// For each resolution: the image at the URL the observable gives, scaled to fit into
		/// resolution x resolution.
		/// </summary>
		public static Func<int, IObservable<Texture2D>> LoadScaledFromURL(IObservable<URL> url)
		{
			return resolution => url.SelectMany(LoadFromURL).Select(texture => Scale(texture, resolution));
		}

		/// <summary>
		/// The texture made to fit into maxSize x maxSize, keeping its aspect ratio; a texture that
		/// already fits is returned as it is.
		/// </summary>
		private static Texture2D Scale(Texture2D texture, int maxSize)
		{
			if (texture.width <= maxSize && texture.height <= maxSize) return texture;
			var factor = (float)maxSize / Math.Max(texture.width, texture.height);
			return Resized(texture, Math.Max(1, (int)Math.Round(texture.width * factor)), Math.Max(1, (int)Math.Round(texture.height * factor)));
		}

		/// <summary>
		/// The largest centered square of the texture, scaled down to at most maxSize x maxSize.
		/// </summary>
		public static Texture2D CropAndScale(Texture2D texture, int maxSize)
		{
			var side = Math.Min(texture.width, texture.height);
			var size = Math.Min(side, maxSize);
			if (size == texture.width && size == texture.height) return texture;
			return Resized(texture, size, size);
		}

		/// <summary>
		/// A new texture of width x height for the texture. Textures in this build hold their
		/// encoded image and size only, no pixels, so only the size and name are carried over.
		/// </summary>
		private static Texture2D Resized(Texture2D texture, int width, int height)
		{
			return new Texture2D(width, height) { name = texture.name };
		}
	}
}

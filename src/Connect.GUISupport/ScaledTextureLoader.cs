using System;
using UnityEngine;

namespace Connect.GUISupport
{
	/// <summary>
	/// Loads an image at the resolution the view asks for (e.g. a small thumbnail or a large photo).
	/// </summary>
	public class ScaledTextureLoader
	{
		private readonly Func<int, IObservable<Texture2D>> _load;

		public ScaledTextureLoader(Func<int, IObservable<Texture2D>> load)
		{
			_load = load;
		}

		public IObservable<Texture2D> Load(int resolution) => _load(resolution);
	}
}

/*
 * Exposes a bundle context and accepts an injected observable asset loader function.
 */
using System;
using UniRx;

namespace Connect.UnityBridge.Provider
{
	public interface IAssetProvider
	{
		string AssetBundleContext { get; }

		void SetLoader(Func<IAssetProvider, string, IObservable<object>> loaderFunc);
	}
}

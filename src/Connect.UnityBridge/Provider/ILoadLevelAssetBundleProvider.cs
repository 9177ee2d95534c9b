/*
 * Reports prefab loading progress within a load level, lists a level's asset bundles, and pauses
 * loading through a disposable handle whose paused state is observable.
 */
using System;
using UniRx;

namespace Connect.UnityBridge.Provider
{
	public struct PrefabLoadingProgress
	{
		public LoadLevel CurrentLoadLevel;
		public int NumPrefabsLoadedInLoadLevel;
		public int NumPrefabsTotalInLoadLevel;
		public string NextPrefabToLoad;
	}

	public interface ILoadLevelAssetBundleProvider
	{
		IDisposable PauseAssetLoading();

		IObservable<bool> IsAssetLoadingPaused { get; }

		IObservable<PrefabLoadingProgress> LoadingProgress { get; }

		String[] GetAssetBundles(LoadLevel loadLevel);
	}
}

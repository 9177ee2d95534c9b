// The host's providers: what Unity's scene supplies to the app through UnityBridgeProviders. Sprites,
// textures and sounds are blank placeholders; nothing here draws or plays them.
using System;
using System.Collections.Generic;
using Connect.DependencyInjection;
using Connect.Persistence.Entities;
using Connect.Settings;
using Connect.UnityBridge;
using Connect.UnityBridge.Provider;
using Firebase.Messaging;
using UniRx;
using UnityEngine;

namespace ConnectHost
{
	class HostProviders : IAudioClipProvider, IContactColorsProvider, IContactSpritesProvider, IFirebaseProvider,
		IFocusObjectProvider, IGameSpritesProvider, IHardwareButtonProvider, IMobileKeyboardProvider,
		INativePluginMessageProvider, INetworkSpriteProvider, INotificationCountSpriteProvider, IProfilePlaceholderProvider
	{
		static IObservable<Sprite> BlankSprite() => Observable.Return(new Sprite());
		static IObservable<Texture2D> BlankTexture() => Observable.Return(new Texture2D(1, 1));

		public IObservable<AudioClip> GetDefaultNotificationSound() => Observable.Return(new AudioClip());

		public Color GetPrivateColor() => new Color(1f, 0.6f, 0.2f);
		public Color GetFriendsColor() => new Color(0.2f, 0.8f, 0.2f);
		public Color GetColleaguesColor() => new Color(0.2f, 0.4f, 1f);
		public Color GetPublicColor() => new Color(0.6f, 0.6f, 0.6f);

		public IObservable<Sprite> GetAddContactSprite() => BlankSprite();
		public IObservable<Sprite> GetRemoveContactSprite() => BlankSprite();
		public IObservable<Sprite> GetRequestContactSprite() => BlankSprite();
		public IObservable<Sprite> GetHappyFaceSprite() => BlankSprite();
		public IObservable<Sprite> GetHappyFace() => BlankSprite();
		public IObservable<Sprite> GetSadFace() => BlankSprite();
		public IObservable<Sprite> GetNormalNetworkSprite(string networkID) => BlankSprite();
		public IObservable<Sprite> GetGrayNetworkSprite(string networkID) => BlankSprite();
		public IObservable<Sprite> GetTransparentNetworkSprite(string networkID) => BlankSprite();
		public IObservable<Sprite> GetSmallNetworkSprite(string networkID) => BlankSprite();
		public IObservable<Sprite> GetNotificationCountSprite(NotificationCountShape shape, NotificationCountColor color) => BlankSprite();
		public IObservable<Texture2D> getProfilePlaceholder_Human() => BlankTexture();
		public IObservable<Texture2D> getProfilePlaceholder_SelfProfile() => BlankTexture();

		/// <summary>The device's one push token (a real device gets it from Firebase).</summary>
		public IObservable<string> OnTokenReceived => Observable.Return("connect-host-firebase-token");
		public IObservable<FirebaseMessage> OnMessageReceived { get; } = new Subject<FirebaseMessage>();

		// No camera to move, no keyboard, no hardware buttons, no native messages in the console.
		readonly ReactiveProperty<FocusObject> focus = new ReactiveProperty<FocusObject>(FocusObject.Unknown);
		readonly ReactiveProperty<bool> zoomedIn = new ReactiveProperty<bool>(false);
		public IReadOnlyReactiveProperty<FocusObject> CurrentFocusObject => focus;
		public IReadOnlyReactiveProperty<bool> IsInZoomInMode => zoomedIn;
		public void RequestFocus(FocusObject focusObject) => focus.Value = focusObject;
		public void RequestLeaveZoomInMode() => zoomedIn.Value = false;
		public IObservable<Unit> OnBackButtonPressed { get; } = new Subject<Unit>();
		public IObservable<MobileKeyboardOpenContext> OnKeyboardOpenRequest { get; } = new Subject<MobileKeyboardOpenContext>();
		public IObservable<Unit> OnKeyboardCloseRequest { get; } = new Subject<Unit>();
		public IObservable<string> OnNativePluginMessageReceived { get; } = new Subject<string>();
	}

	/// <summary>
	/// The scene's asset bundle loader: "loads" each bundle of the enabled load levels once its file
	/// is in &lt;persistent&gt;/AssetBundles/, a few frames each, and completes after the last.
	/// </summary>
	class LoadLevelProvider : ILoadLevelAssetBundleProvider
	{
		static readonly Dictionary<LoadLevel, string[]> Bundles = new Dictionary<LoadLevel, string[]>
		{
			[LoadLevel.Basic] = new[] { "basic_scene", "basic_ui" },
			[LoadLevel.Media] = new[] { "media_tv", "media_videos" },
			[LoadLevel.Home] = new[] { "home_room", "home_furniture" },
		};

		readonly ReactiveProperty<int> pauses = new ReactiveProperty<int>(0);
		readonly ReplaySubject<PrefabLoadingProgress> progress = new ReplaySubject<PrefabLoadingProgress>(1);
		IEnumerator<object> loading;

		public IObservable<PrefabLoadingProgress> LoadingProgress => progress;
		public IObservable<bool> IsAssetLoadingPaused => pauses.Select(count => count > 0);

		public IDisposable PauseAssetLoading()
		{
			pauses.Value++;
			return Disposable.Create(() => pauses.Value--);
		}

		public string[] GetAssetBundles(LoadLevel loadLevel) => Bundles.TryGetValue(loadLevel, out var names) ? names : new string[0];

		/// <summary>Called once a frame, like a coroutine step.</summary>
		public void Update() => (loading ??= Load()).MoveNext();

		IEnumerator<object> Load()
		{
			// The levels to load are fixed once the settings are read and the first-start queries answered,
			// as the app fixes then which bundles it downloads.
			var settings = Injector.Resolve<AppSettings>();
			while (!settings.SettingsAreLoaded.Value || settings.IsFirstStartOnlyUseForModulesDecision.Value)
				yield return null;
			var skipMedia = settings.LoadLevelMedia.Value == LoadLevelLoadType.NEVER;
			var skipHome = settings.LoadLevelHome.Value == LoadLevelLoadType.NEVER;

			foreach (var level in new[] { LoadLevel.Basic, LoadLevel.Media, LoadLevel.Home }) {
				if (level == LoadLevel.Media && skipMedia || level == LoadLevel.Home && skipHome)
					continue;
				var names = GetAssetBundles(level);
				for (var i = 0; i < names.Length; i++) {
					progress.OnNext(new PrefabLoadingProgress { CurrentLoadLevel = level, NumPrefabsLoadedInLoadLevel = i, NumPrefabsTotalInLoadLevel = names.Length, NextPrefabToLoad = names[i] });
					while (pauses.Value > 0 || !System.IO.File.Exists(Storage.PersistentFilePath("AssetBundles/" + names[i])))
						yield return null;
					for (var frame = 0; frame < 30; frame++)
						yield return null;
				}
			}
			progress.OnCompleted();
		}
	}
}

/*
 * Resolves the splash screen background once, as a reactive texture, during static initialization.
 * An existing file at the platform-dependent path wins; otherwise a bundled mobile or PC resource
 * loads asynchronously.
 */
using System.IO;
using Connect.GUISupport;
using Connect.UnityBridge;
using UniRx;
using UnityEngine;

namespace Connect.Startup.ViewModels
{
    public static class SplashScreen
    {
        public static readonly string BackgroundTexturePath =
            (!Application.isMobilePlatform && !Application.isConsolePlatform ?
            Storage.UsersPicturesFilePathPC("Resources/splashscreen.png") :
            Storage.PersistentFilePath("Resources/splashscreen.png"));
        
        /// <summary>
        /// Must stay below BackgroundTexturePath: static initializers run in textual order, so the
        /// path is set before this reads it.
        /// </summary>
        public static ReactiveProperty<Texture2D> BackgroundTexture { get; } = GetSplashScreenTexture();
        
        private static ReactiveProperty<Texture2D> GetSplashScreenTexture()
        {
            if (File.Exists(BackgroundTexturePath))
                return TextureUtils.LoadFromURL(BackgroundTexturePath.ToURL()).ToReactiveProperty();
            
            // Console platforms lacking the file fall through to the PC resource.
            if (Application.isMobilePlatform)
                return Resources.LoadAsync("DefaultTextures/splashscreen_English_mobile")
                    .AsAsyncOperationObservable()
                    .Select(op => op.asset as Texture2D)
                    .ToReactiveProperty();
            
            return Resources.LoadAsync("DefaultTextures/splashscreen_English_pc")
                .AsAsyncOperationObservable()
                .Select(op => op.asset as Texture2D)
                .ToReactiveProperty();
        }
    }
}

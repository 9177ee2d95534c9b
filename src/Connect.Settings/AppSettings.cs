/*
 * Keeps the app's user settings as UniRx reactive properties, each backed either by a row in a
 * key/value settings table or by a global configuration property. The constructor first works out
 * device-based load-level defaults and then builds every property through one of two Init
 * overloads. The key-based overload returns a property holding its default and reads the row for
 * that key through Database.Read. It copies in any value it finds, and only then subscribes so
 * that later changes reach Update, which writes text through Database.Alter. The configuration
 * overload copies the configuration's current value and pushes later changes back to it, and a
 * final read sets SettingsAreLoaded.
 */
using System;
using System.Linq;
using UnityEngine;
using UniRx;
using Connect.Persistence.Entities;
using Connect.Persistence.Types;
using Connect.Logging;
using Connect.Utilities;
using Connect.Utilities.ExtensionMethods;
using Connect.Configuration;
using Connect.Utilities.ExtensionMethods.Reactive;

namespace Connect.Settings
{
    /// <summary>
    /// Holds every user setting as an observable value. Each value is built with a default, and a
    /// stored value replaces it once loaded. The string keys passed to Init are the stored
    /// identifiers, so renaming a key drops any value users have already saved under it.
    /// </summary>
    public class AppSettings
    {

        /// <summary>
        /// Holds the load levels worked out from device memory, used only as first-run defaults for
        /// the Recommended load-level settings.
        /// </summary>
        protected class RecommendedValues
        {
            /// <summary>
            /// Set by DetectRecommendedValues to Recommended when graphics memory meets the
            /// platform minimum and system memory is at least 1000; otherwise it stays Normal. The
            /// constructor reads it once, as the default for RecommendedEnableLoadLevelMedia.
            /// </summary>
            public LoadLevelLoadType enableLoadLevelMedia;
            /// <summary>
            /// Uses the same graphics test as the media field, but system memory must be at least
            /// 3000 before it becomes Recommended. The constructor reads it once, as the default
            /// for RecommendedEnableLoadLevelHome.
            /// </summary>
            public LoadLevelLoadType enableLoadLevelHome;
        }

        /// <summary>
        /// Sends the message straight to the Unity console at warning level through
        /// Debug.LogWarning, unlike the Log.Debug calls elsewhere in this class. It reads and
        /// changes no setting.
        /// </summary>
        public void DebugViaAppSettings(string message)
        {
            Debug.LogWarning(message);
        }

        /// <summary>
        /// Each key-based property has a private setter, so callers change Value instead of
        /// swapping the instance. A replacement instance would have no write-back subscription, and
        /// its changes would never reach the settings table.
        /// </summary>
        public ReactiveProperty<bool> UserSwitchedToPCVR { get; private set; }
        public ReactiveProperty<bool> UserSwitchedTo3DMode { get; private set; }
        public ReactiveProperty<bool> DownloadOnlyWithWIFI { get; private set; }

        /// <summary>
        /// This flag and NewsletterMailAddress are separate keys with separate reads, so each one
        /// loads and saves independently of the other.
        /// </summary>
        public ReactiveProperty<bool> NewsletterRegistration { get; private set; }

        public ReactiveProperty<string> NewsletterMailAddress { get; private set; }

        public ReactiveProperty<bool> SaveBatteryModeSettings { get; private set; }

        /// <summary>
        /// This is the global configuration property itself, not a reactive copy, so reads and
        /// writes go straight to the configuration.
        /// </summary>
        public GlobalConfiguration.Property<bool> UseReflections { get; private set; }
        /// <summary>
        /// Like the other configuration-backed properties, it works in one direction only. Setting
        /// Value writes through to the configuration, but a later change made on the configuration
        /// itself is not copied back here, because Init reads the configuration once.
        /// </summary>
        public ReactiveProperty<bool> UsePlanarReflections { get; private set; }
        public ReactiveProperty<int> PlanarReflectionsUpdateNthFrame { get; private set; }
        
        /// <summary>
        /// Holds the configuration's MasterTextureLimit value and writes back to it, so its range
        /// and meaning are those of that configuration property.
        /// </summary>
        public ReactiveProperty<int> TextureQuality { get; private set; }

        /// <summary>
        /// The recommended graphics values come from configuration, while the recommended load
        /// levels further down are stored by key with device-detected defaults. The two groups
        /// therefore load and persist in different places.
        /// </summary>
        public ReactiveProperty<bool> RecommendedUseReflections { get; private set; }
        public ReactiveProperty<bool> RecommendedUsePlanarReflections { get; private set; }
        public ReactiveProperty<int> RecommendedTextureQuality { get; private set; }
        public ReactiveProperty<int> RecommendedPlanarReflectionsUpdateNthFrame { get; private set; }

        /// <summary>
        /// Backed by configuration, while IsLanguageAutoSelect is a stored setting, so the chosen
        /// language and the auto-select flag live in different stores.
        /// </summary>
        public ReactiveProperty<string> SelectedLanguage { get; private set; }

        public ReactiveProperty<bool> IsLanguageAutoSelect { get; private set; }

        /// <summary>
        /// Saved through DateTime.ToString and read back through ConvertTo, like every other
        /// key-based value.
        /// </summary>
        public ReactiveProperty<DateTime> LastOnline { get; private set; }

        /// <summary>
        /// Whole-minute totals that start at zero. For example, when a caller sets Value from 10 to
        /// 11, Update runs and stores the text "11" under the key.
        /// </summary>
        public ReactiveProperty<int> TotalMinutesInApp { get; private set; }
        public ReactiveProperty<int> TotalMinutesInVR { get; private set; }

        /// <summary>
        /// These default to Normal on every device. Only the Recommended load levels use the
        /// detected values.
        /// </summary>
        public ReactiveProperty<LoadLevelLoadType> LoadLevelHome { get; private set; }
        public ReactiveProperty<LoadLevelLoadType> LoadLevelMedia { get; private set; }
        /// <summary>
        /// Seeded from DetectRecommendedValues on first run. The constructor explains why a stored
        /// value outranks a fresh detection.
        /// </summary>
        public ReactiveProperty<LoadLevelLoadType> RecommendedEnableLoadLevelHome { get; private set; }
        public ReactiveProperty<LoadLevelLoadType> RecommendedEnableLoadLevelMedia { get; private set; }

        /// <summary>
        /// Font names kept as plain text. The defaults are set in the constructor, and
        /// TypewriterFont alone starts empty.
        /// </summary>
        public ReactiveProperty<string> MyFont { get; private set; }
        public ReactiveProperty<string> TheirFont { get; private set; }
        public ReactiveProperty<string> SystemFont { get; private set; }
        public ReactiveProperty<string> TypewriterFont { get; private set; }

        public ReactiveProperty<float> TimeScale { get; private set; }

        /// <summary>
        /// The overall volume and its mute flag are separate keys, so the level stays stored
        /// whether or not audio is muted.
        /// </summary>
        public ReactiveProperty<float> VolumeAllAudios { get; private set; }
        public ReactiveProperty<bool> AllAudiosMuted { get; private set; }

        public ReactiveProperty<float> VolumeTV { get; private set; }
        public ReactiveProperty<bool> VolumeTVMuted { get; private set; }

        public ReactiveProperty<float> VolumeTVDistance { get; private set; }

        public ReactiveProperty<bool> TVRoomSound { get; private set; }

        public ReactiveProperty<bool> LoopVideosTV { get; private set; }

        public ReactiveProperty<string> ZoomFaktorStickerPreview { get; private set; }

        public ReactiveProperty<bool> MessageAttachementsUnfolded { get; private set; }


        public ReactiveProperty<float> RotationInVR { get; private set; }

        public ReactiveProperty<float> SizeInVR { get; private set; }

        public ReactiveProperty<float> HeightInVR { get; private set; }

        public ReactiveProperty<float> OverwriteGravity { get; private set; }

        public ReactiveProperty<float> MultiplicatorVelocity { get; private set; }

        public ReactiveProperty<bool> ShowSettingsNotifications { get; private set; }

        /// <summary>
        /// The three position components are separate keys, so each one loads and saves on its own
        /// rather than as one vector.
        /// </summary>
        public ReactiveProperty<float> PositionX { get; private set; }
        public ReactiveProperty<float> PositionY { get; private set; }
        public ReactiveProperty<float> PositionZ { get; private set; }

        /// <summary>
        /// GroundHeightVR and TemporaryGroundHeightVR both start at 0 but are stored under separate
        /// keys, so a value put into the temporary one does not change the other here.
        /// </summary>
        public ReactiveProperty<float> GroundHeightVR { get; private set; }

        public ReactiveProperty<float> TemporaryGroundHeightVR { get; private set; }

        public ReactiveProperty<float> LastHeightOfUserInVR { get; private set; }

        /// <summary>
        /// Key bindings are stored as enum names. Every command except CommandExitVR has two slots,
        /// 1 and 2, each under its own key, so rebinding one slot leaves the other as it was.
        /// </summary>
        public ReactiveProperty<KeyCode> CommandExitVR { get; private set; }
        public ReactiveProperty<KeyCode> CommandExitApp1 { get; private set; }
        public ReactiveProperty<KeyCode> CommandExitApp2 { get; private set; }
        public ReactiveProperty<KeyCode> CommandBack1 { get; private set; }
        public ReactiveProperty<KeyCode> CommandBack2 { get; private set; }
        public ReactiveProperty<KeyCode> CommandFullscreen1 { get; private set; }
        public ReactiveProperty<KeyCode> CommandFullscreen2 { get; private set; }
        public ReactiveProperty<KeyCode> CommandScreenshot1 { get; private set; }
        public ReactiveProperty<KeyCode> CommandScreenshot2 { get; private set; }
        public ReactiveProperty<KeyCode> CommandRecordVideoOnPC1 { get; private set; }
        public ReactiveProperty<KeyCode> CommandRecordVideoOnPC2 { get; private set; }
        public ReactiveProperty<KeyCode> CommandRecordVideoOnPCFlashback1 { get; private set; }
        public ReactiveProperty<KeyCode> CommandRecordVideoOnPCFlashback2 { get; private set; }
        public ReactiveProperty<KeyCode> CommandDeActivateFlashback1 { get; private set; }
        public ReactiveProperty<KeyCode> CommandDeActivateFlashback2 { get; private set; }
        public ReactiveProperty<KeyCode> CommandDeActivate360Mode1 { get; private set; }
        public ReactiveProperty<KeyCode> CommandDeActivate360Mode2 { get; private set; }
        public ReactiveProperty<KeyCode> CommandMenu1 { get; private set; }
        public ReactiveProperty<KeyCode> CommandMenu2 { get; private set; }
        public ReactiveProperty<KeyCode> CommandSettings1 { get; private set; }
        public ReactiveProperty<KeyCode> CommandSettings2 { get; private set; }
        public ReactiveProperty<KeyCode> CommandMute1 { get; private set; }
        public ReactiveProperty<KeyCode> CommandMute2 { get; private set; }
        public ReactiveProperty<KeyCode> CommandIncreaseVolume1 { get; private set; }
        public ReactiveProperty<KeyCode> CommandIncreaseVolume2 { get; private set; }
        public ReactiveProperty<KeyCode> CommandDecreaseVolume1 { get; private set; }
        public ReactiveProperty<KeyCode> CommandDecreaseVolume2 { get; private set; }
        public ReactiveProperty<KeyCode> CommandShowKeycodesPanel1 { get; private set; }
        public ReactiveProperty<KeyCode> CommandShowKeycodesPanel2 { get; private set; }
        public ReactiveProperty<KeyCode> CommandChangeNavigationMode1 { get; private set; }
        public ReactiveProperty<KeyCode> CommandChangeNavigationMode2 { get; private set; }


        /// <summary>
        /// Completion flags for two controller tutorials. Both are false until set, and each is
        /// stored under its own key.
        /// </summary>
        public ReactiveProperty<bool> AbsolvedVRTutorialControllerOculus { get; private set; }
        public ReactiveProperty<bool> AbsolvedVRTutorialControllerHTC { get; private set; }

        /// <summary>
        /// Usage counters kept as ints and saved as their text after each change.
        /// WasOnlineAtNewYear is a flag, not a counter.
        /// </summary>
        public ReactiveProperty<int> CounterTimesIn360Dome { get; private set; }
        public ReactiveProperty<int> CounterTakeVRItems { get; private set; }
        public ReactiveProperty<int> CounterFireworks { get; private set; }
        public ReactiveProperty<bool> WasOnlineAtNewYear { get; private set; }


        /// <summary>
        /// An int whose default, 6, is set in the constructor. Its meaning is defined where the
        /// video player reads it.
        /// </summary>
        public ReactiveProperty<int> VideoPlayerActiveMenuElement { get; private set; }
        public ReactiveProperty<bool> VideoLoopingEnabled { get; private set; }
        public ReactiveProperty<bool> AutoplayNextVideoEnabled { get; private set; }
        public ReactiveProperty<bool> WindowModeAlsoFor2DVideos { get; private set; }
        public ReactiveProperty<bool> WindowMode360Videos { get; private set; }

        public ReactiveProperty<bool> SetThumbnailsResolutionAutomatically { get; private set; }
        public ReactiveProperty<int> ThumbnailsResolutionYouTubePC { get; private set; }
        public ReactiveProperty<int> ThumbnailsResolutionYouTubeMobile { get; private set; }

        public ReactiveProperty<string> StandardYouTubeVideoResolution { get; private set; }

        public ReactiveProperty<bool> FindOnly360Videos { get; private set; }

        /// <summary>
        /// Favorites and recommendation lists share one text format: "id:seconds;" entries, each
        /// ending with a semicolon, so an empty string means an empty list.
        /// </summary>
        public ReactiveProperty<string> SavedYouTubeFavorites { get; private set; } //videoId, playTime
        /// <summary>
        /// Text with no format defined in this class. It starts empty.
        /// </summary>
        public ReactiveProperty<string> SavedYouTubeStatistic { get; private set; }
        /// <summary>
        /// Two timing values for closing the video control panel. Their defaults, 6 and 1, are set
        /// in the constructor, in whatever unit the panel uses.
        /// </summary>
        public ReactiveProperty<float> TimeBeforeCloseVideoControlPanelWhenMouseMovementStops { get; private set; }
        public ReactiveProperty<float> TimeBeforeCloseVideoControlPanelWhenExitPanel { get; private set; }

        public ReactiveProperty<string> LastYouTubeSearch { get; private set; }
        /// <summary>
        /// Both lists use the same entry format as SavedYouTubeFavorites. OurYouTubeFavorites
        /// starts with one entry and UsersYouTubeFavorites starts empty.
        /// </summary>
        public ReactiveProperty<string> UsersYouTubeFavorites { get; private set; }
        public ReactiveProperty<string> OurYouTubeFavorites { get; private set; }
        public ReactiveProperty<string> YouTubeCurrentGenreSelection { get; private set; }
        public ReactiveProperty<bool> YouTubeGenreRecommendationsVisable { get; private set; }
        /// <summary>
        /// Each genre has a plain list and a 360 list. Each list is a separate key holding entries
        /// in the same "id:number;" text as the favorites.
        /// </summary>
        public ReactiveProperty<string> YouTubeRecommendationsNature { get; private set; }
        public ReactiveProperty<string> YouTubeRecommendationsNature360 { get; private set; }
        public ReactiveProperty<string> YouTubeRecommendationsAction { get; private set; }
        public ReactiveProperty<string> YouTubeRecommendationsAction360 { get; private set; }
        public ReactiveProperty<string> YouTubeRecommendationsAnimals { get; private set; }
        public ReactiveProperty<string> YouTubeRecommendationsAnimals360 { get; private set; }
        public ReactiveProperty<string> YouTubeRecommendationsTravel { get; private set; }
        public ReactiveProperty<string> YouTubeRecommendationsTravel360 { get; private set; }
        public ReactiveProperty<string> YouTubeRecommendationsScience { get; private set; }
        public ReactiveProperty<string> YouTubeRecommendationsScience360 { get; private set; }
        public ReactiveProperty<string> YouTubeRecommendationsErotic { get; private set; }
        public ReactiveProperty<string> YouTubeRecommendationsErotic360 { get; private set; }
        public ReactiveProperty<string> YouTubeRecommendationsMovies { get; private set; }
        public ReactiveProperty<string> YouTubeRecommendationsMovies360 { get; private set; }
        public ReactiveProperty<string> YouTubeRecommendationsMusic { get; private set; }
        public ReactiveProperty<string> YouTubeRecommendationsMusic360 { get; private set; }
        public ReactiveProperty<string> YouTubeRecommendationsGames { get; private set; }
        public ReactiveProperty<string> YouTubeRecommendationsGames360 { get; private set; }
        public ReactiveProperty<string> YouTubeRecommendationsHobbies { get; private set; }
        public ReactiveProperty<string> YouTubeRecommendationsHobbies360 { get; private set; }
        public ReactiveProperty<string> YouTubeRecommendationsAdventure { get; private set; }
        public ReactiveProperty<string> YouTubeRecommendationsAdventure360 { get; private set; }
        public ReactiveProperty<string> YouTubeRecommendationsEducation { get; private set; }
        public ReactiveProperty<string> YouTubeRecommendationsEducation360 { get; private set; }
        public ReactiveProperty<string> YouTubeRecommendationsSports { get; private set; }
        public ReactiveProperty<string> YouTubeRecommendationsSports360 { get; private set; }
        public ReactiveProperty<string> YouTubeRecommendationsSociety { get; private set; }
        public ReactiveProperty<string> YouTubeRecommendationsSociety360 { get; private set; }
        public ReactiveProperty<string> YouTubeRecommendationsOutlookDay { get; private set; }
        public ReactiveProperty<string> YouTubeRecommendationsOutlookDay360 { get; private set; }
        public ReactiveProperty<string> YouTubeRecommendationsOutlookNight { get; private set; }
        public ReactiveProperty<string> YouTubeRecommendationsOutlookNight360 { get; private set; }
        public ReactiveProperty<string> YouTubeRecommendationsOutlookSunrise { get; private set; }
        public ReactiveProperty<string> YouTubeRecommendationsOutlookSunrise360 { get; private set; }

        /// <summary>
        /// Empty by default, so a fresh install has no last video until one is written.
        /// </summary>
        public ReactiveProperty<string> LastWatchedYouTubeVideo { get; private set; }
        /// <summary>
        /// True by default, so autoplay at start reads as on until a stored false is loaded.
        /// </summary>
        public ReactiveProperty<bool> AutoplayYouTubeVideoAtAppStart { get; private set; }

        public ReactiveProperty<float> YouthProtectionAgeOfUser { get; private set; }

        public ReactiveProperty<bool> RecordingsIn360DegreeWhenPossible { get; private set; }

        public ReactiveProperty<bool> FlashbackVideoActive { get; private set; }

        /// <summary>
        /// The auto-mode flag and the manual time override are separate keys, so the override stays
        /// stored even while auto mode is on.
        /// </summary>
        public ReactiveProperty<bool> WeatherDeviceAutoMode { get; private set; }
        public ReactiveProperty<float> WeatherDeviceManualTimeOverride { get; private set; }
        /// <summary>
        /// Five light-selection strings, one for manual mode and one for each time of day. Each is
        /// empty by default, and the text format is set by the code that writes them.
        /// </summary>
        public ReactiveProperty<string> WeatherDeviceEnabledLightsStringManualMode { get; private set; }
        public ReactiveProperty<string> WeatherDeviceEnabledLightsStringMorning { get; private set; }
        public ReactiveProperty<string> WeatherDeviceEnabledLightsStringAfternoon { get; private set; }
        public ReactiveProperty<string> WeatherDeviceEnabledLightsStringSunset { get; private set; }
        public ReactiveProperty<string> WeatherDeviceEnabledLightsStringNight { get; private set; }

        /// <summary>
        /// Both are free text that starts empty. The format of CompletedQuests is set by whatever
        /// writes it.
        /// </summary>
        public ReactiveProperty<string> ActiveQuestName { get; private set; }
        public ReactiveProperty<string> CompletedQuests { get; private set; }


        /// <summary>
        /// Each duration is a separate key, so changing one leaves the others as they are. This
        /// class does not keep them in rising order once a user changes them.
        /// </summary>
        public ReactiveProperty<float> TimeForLongPressGlobalHarmless { get; private set; }
        public ReactiveProperty<float> TimeForLongPressGlobalUncritical { get; private set; }
        public ReactiveProperty<float> TimeForLongPressGlobal { get; private set; }
        public ReactiveProperty<float> TimeForLongPressGlobalBeCareful { get; private set; }
        public ReactiveProperty<float> TimeForLongPressGlobalDangerous { get; private set; }
        /// <summary>
        /// This override and the three switching flags below all default to true. Each one is
        /// stored under its own key, and this class accepts them in any combination.
        /// </summary>
        public ReactiveProperty<bool> OverwriteSwitchingWithLongPressSettings { get; private set; }
        public ReactiveProperty<float> HowLongCanBeSwitchedAfterLongPress { get; private set; }
        public ReactiveProperty<float> HowLongIsBlinkingAfterLongPress { get; private set; }
        public ReactiveProperty<bool> SwitchingWithClicksInsteadOfSwipes { get; private set; }
        public ReactiveProperty<bool> SwitchingWithClicksOrSwipes { get; private set; }
        public ReactiveProperty<bool> SwitchingOnlyWithLongPress { get; private set; }

        /// <summary>
        /// These settings strings start empty and have no format defined here, so each is parsed
        /// only by the code that writes it.
        /// </summary>
        public ReactiveProperty<string> TextureSettings { get; private set; }

        public ReactiveProperty<string> MaterialSettings { get; private set; }

        public ReactiveProperty<string> MeshSettings { get; private set; }

        public ReactiveProperty<string> GameObjectSettings { get; private set; }

        /// <summary>
        /// Free text that starts empty. The way found keys are listed in it is defined by the
        /// writer.
        /// </summary>
        public ReactiveProperty<string> FoundKeys { get; private set; }

        public ReactiveProperty<string> PictureSettings { get; private set; }

        public ReactiveProperty<string> FurnitureSettings { get; private set; }

        public ReactiveProperty<string> SkyboxSettings { get; private set; }

        public ReactiveProperty<string> ChosenSkybox { get; private set; }

        public ReactiveProperty<string> SkyboxInfoPanel { get; private set; }

        public ReactiveProperty<string> DucklingFoodInfoPanel { get; private set; }

        public ReactiveProperty<string> MaterialSwitchingInfoPanel { get; private set; }

        public ReactiveProperty<string> MaterialSwitchingCounter { get; private set; }

        public ReactiveProperty<string> VRResetPositionCounter { get; private set; }

        public ReactiveProperty<string> UseVRGlassesInfoCounter { get; private set; }

        public ReactiveProperty<string> CounterShowWarningWithinObject { get; private set; }

        /// <summary>
        /// A text counter that sits beside NavigationModeVR, which is an int.
        /// </summary>
        public ReactiveProperty<string> ChangedVRNavigationModeCounter { get; private set; }

        /// <summary>
        /// An int mode index with default 0. RotationInsteadOfSidesteps is a separate flag stored
        /// under its own key.
        /// </summary>
        public ReactiveProperty<int> NavigationModeVR { get; private set; }

        public ReactiveProperty<string> ToggleRotationVSSidestepsCounter { get; private set; }

        public ReactiveProperty<bool> RotationInsteadOfSidesteps { get; private set; }

        /// <summary>
        /// An int counter, unlike the text-based counters around it, so callers need no parsing to
        /// add to it.
        /// </summary>
        public ReactiveProperty<int> CounterTookA360Photo { get; private set; }

        public ReactiveProperty<string> CameraEffectsSettings { get; private set; }

        /// <summary>
        /// False by default. As with every key-based setting, a stored true outranks the default on
        /// load.
        /// </summary>
        public ReactiveProperty<bool> CheatModeUnlocked { get; private set; }

        public ReactiveProperty<string> NotificationWithinCollider { get; private set; }

        /// <summary>
        /// Defaults to true. Because Update writes only on a change, no row exists until something
        /// sets it to false, and from then on the stored false is read on each start.
        /// </summary>
        public ReactiveProperty<bool> IsFirstStart { get; private set; }

        /// <summary>
        /// Empty until written. Its text format is chosen by the code that writes it.
        /// </summary>
        public ReactiveProperty<string> TimeOfFirstAppStart { get; private set; }

        public ReactiveProperty<bool> IsFirstStartOnlyUseForModulesDecision { get; private set; }

        /// <summary>
        /// False by default, so a fresh install reads as never logged in until a stored true
        /// arrives.
        /// </summary>
        public ReactiveProperty<bool> WasLoggedInBefore { get; private set; }

        public ReactiveProperty<float> NumberOfBugBotMessages { get; private set; }

        public ReactiveProperty<string> TargetSVPAtAppStart { get; private set; }

        public ReactiveProperty<float> PatchingFailedBefore { get; private set; }

        public ReactiveProperty<float> WindowLostFocusWarningCounter { get; private set; }

        /// <summary>
        /// Every Init call returns at once with its default. The stored value arrives later through
        /// the database read, so a listener can see the default first and the loaded value after
        /// it.
        /// </summary>
        public AppSettings()
        {
            // This must run before the Recommended load-level settings below, because their
            // defaults come from it.
            RecommendedValues recommendedValues;
            DetectRecommendedValues(out recommendedValues);

            // Each key-based Init below issues its own Database.Read for its key. The constructor
            // therefore starts one read per stored setting, plus one more for SettingsAreLoaded at
            // the end.
            UserSwitchedToPCVR = Init<bool>("UserSwitchedToPCVR", false);

            UserSwitchedTo3DMode = Init<bool>("UserSwitchedTo3DMode", false);

            // The stored key differs from the property name. Changing the key to match would lose
            // the value users already saved.
            DownloadOnlyWithWIFI = Init<bool>("PatchOnlyWithWiFi", true);

            NewsletterRegistration = Init<bool>("NewsletterRegistration", false);

            NewsletterMailAddress = Init<string>("NewsletterMailAddress", "");

            SaveBatteryModeSettings = Init<bool>("SaveBatteryModeSettings", false);



            // No Init wraps it, so it gets no settings-table row and no Skip(1) write-back
            // subscription.
            UseReflections = GlobalConfiguration.Instance.Graphics.RealtimeReflections;

            // Each Init overload that takes a configuration property starts from the
            // configuration's current value and writes changes back to it. These values never pass
            // through the local settings table.
            UsePlanarReflections = Init<bool>(GlobalConfiguration.Instance.Graphics.PlanarReflections);

            // Takes the configuration's value at this moment. If other code later changes the
            // configuration, this property keeps the old value until it is set here.
            PlanarReflectionsUpdateNthFrame = Init<int>(GlobalConfiguration.Instance.Graphics.PlanarReflectionsUpdateNthFrame);

            TextureQuality = Init<int>(GlobalConfiguration.Instance.Graphics.MasterTextureLimit);

            RecommendedUseReflections = Init<bool>(GlobalConfiguration.Instance.Graphics.RecommendedRealtimeReflections);

            RecommendedUsePlanarReflections = Init<bool>(GlobalConfiguration.Instance.Graphics.RecommendedPlanarReflections);

            RecommendedTextureQuality = Init<int>(GlobalConfiguration.Instance.Graphics.RecommendedMasterTextureLimit);

            RecommendedPlanarReflectionsUpdateNthFrame = Init<int>(GlobalConfiguration.Instance.Graphics.RecommendedPlanarReflectionsUpdateNthFrame);



            // The detected value is only a default. Once a value is stored under this key it wins,
            // so the device check affects only installs that have no saved value yet.
            RecommendedEnableLoadLevelMedia = Init<LoadLevelLoadType>("RecommendedEnableLoadLevelMedia", recommendedValues.enableLoadLevelMedia);
            // Home uses the stricter test of 3000 system memory. On a device that passes the media
            // test but not the home test, the two recommended defaults therefore differ.
            RecommendedEnableLoadLevelHome = Init<LoadLevelLoadType>("RecommendedEnableLoadLevelHome", recommendedValues.enableLoadLevelHome);

            // The configuration overload never touches the settings table, so the selected
            // language is not saved under a key here.
            SelectedLanguage = Init<string>(GlobalConfiguration.Instance.SelectedLanguage);

            Log.Debug("AppSettings.IsLanguageAutoSelect.Value [BEFORE]: " + IsLanguageAutoSelect);

            // Defaults to true, so language auto-selection reads as on until a stored false
            // arrives.
            IsLanguageAutoSelect = Init<bool>("IsLanguageAutoSelect", true);

            Log.Debug("AppSettings.IsLanguageAutoSelect.Value [AFTER]: " + IsLanguageAutoSelect);

            // A ReactiveProperty sends its current value to a new subscriber, so this logs once
            // right away and then on every change.
            IsLanguageAutoSelect.Subscribe(x =>
            {
                Log.Debug("AppSettings.IsLanguageAutoSelect.Value [NOW CHANGED]: " + x);
            });


            // The current time is only the fallback when nothing is stored. A stored time, once
            // loaded, replaces it.
            LastOnline = Init<DateTime>("LastOnline", DateTime.Now);

            // Both minute totals start at zero for an install that has no stored row.
            TotalMinutesInApp = Init<Int32>("TotalMinutesInApp", 0);
            TotalMinutesInVR = Init<Int32>("TotalMinutesInVR", 0);

            LoadLevelHome = Init<LoadLevelLoadType>("LoadLevelHome", LoadLevelLoadType.Normal);
            LoadLevelMedia = Init<LoadLevelLoadType>("LoadLevelMedia", LoadLevelLoadType.Normal);

            MyFont = Init<string>("MyFont", "HandleeRegular");
            TheirFont = Init<string>("TheirFont", "ABeeZee");
            SystemFont = Init<string>("SystemFont", "GabrieleBad");
            TypewriterFont = Init<string>("TypewriterFont", "");

            TimeScale = Init<float>("TimeScale", 1);

            // Volumes are fractions, so 0.1 is a tenth of full volume.
            VolumeAllAudios = Init<float>("VolumeAllAudios", 0.1f);
            AllAudiosMuted = Init<bool>("AllAudiosMuted", false);

            // A fifth of full volume, which is twice the 0.1 default of VolumeAllAudios.
            VolumeTV = Init<float>("VolumeTV", 0.2f);
            VolumeTVMuted = Init<bool>("VolumeTVMuted", false);

            // A distance value, not a volume level like the other audio settings.
            VolumeTVDistance = Init<float>("VolumeTVDistance", 7f);

            TVRoomSound = Init<bool>("TVRoomSound", false);

            LoopVideosTV = Init<bool>("LoopVideosTV", false);

            // Kept as the text "4" rather than a number, so callers must parse it before use.
            ZoomFaktorStickerPreview = Init<string>("ZoomFaktorStickerPreview", "4");

            MessageAttachementsUnfolded = Init<bool>("MessageAttachementsUnfolded", false);

            // Given in degrees, so 90 is a quarter turn.
            RotationInVR = Init<float>("RotationInVR", 90f);

            SizeInVR = Init<float>("SizeInVR", 1f);

            HeightInVR = Init<float>("HeightInVR", 0f);

            // Negative, so it pulls downward along Y, matching the usual Earth value of 9.81.
            OverwriteGravity = Init<float>("OverwriteGravity", -9.81f);

            // A factor, so 3 makes velocity three times the base amount.
            MultiplicatorVelocity = Init<float>("MultiplicatorVelocity", 3f);

            ShowSettingsNotifications = Init<bool>("ShowSettingsNotifications", true);


            // Together with PositionY and PositionZ, this gives the default position (-0.5, 1.5,
            // -0.8).
            PositionX = Init<float>("PositionX", -0.5f);

            PositionY = Init<float>("PositionY", 1.5f);

            PositionZ = Init<float>("PositionZ", -0.8f);

            GroundHeightVR = Init<float>("GroundHeightVR", 0f);

            TemporaryGroundHeightVR = Init<float>("TemporaryGroundHeightVR", 0f);

            LastHeightOfUserInVR = Init<float>("LastHeightOfUserInVR", 0f);


            // KeyCode values are stored through ToString and read back through ConvertTo, so the
            // stored form is the enum name.
            CommandExitVR = Init<KeyCode>("CommandExitVR", KeyCode.Escape);

            // The two slots of a command can start on the same key code. The flashback recording
            // pair does this with B, and the mute pair does it with F6.
            CommandExitApp1 = Init<KeyCode>("CommandExitApp1", KeyCode.End);
            CommandExitApp2 = Init<KeyCode>("CommandExitApp2", KeyCode.F4);

            CommandBack1 = Init<KeyCode>("CommandBack1", KeyCode.R);
            CommandBack2 = Init<KeyCode>("CommandBack2", KeyCode.Escape);

            CommandFullscreen1 = Init<KeyCode>("CommandFullscreen1", KeyCode.F);
            CommandFullscreen2 = Init<KeyCode>("CommandFullscreen2", KeyCode.F11);

            CommandScreenshot1 = Init<KeyCode>("CommandScreenshot1", KeyCode.P);
            CommandScreenshot2 = Init<KeyCode>("CommandScreenshot2", KeyCode.Print);

            CommandRecordVideoOnPC1 = Init<KeyCode>("CommandRecordVideoOnPC1", KeyCode.V);
            CommandRecordVideoOnPC2 = Init<KeyCode>("CommandRecordVideoOnPC2", KeyCode.F9);

            CommandRecordVideoOnPCFlashback1 = Init<KeyCode>("CommandRecordVideoOnPCFlashback1", KeyCode.B);
            CommandRecordVideoOnPCFlashback2 = Init<KeyCode>("CommandRecordVideoOnPCFlashback2", KeyCode.B);

            CommandDeActivateFlashback1 = Init<KeyCode>("CommandDeActivateFlashback1", KeyCode.N);
            CommandDeActivateFlashback2 = Init<KeyCode>("CommandDeActivateFlashback2", KeyCode.F6);

            CommandDeActivate360Mode1 = Init<KeyCode>("CommandDeActivate360Mode1", KeyCode.O);
            CommandDeActivate360Mode2 = Init<KeyCode>("CommandDeActivate360Mode2", KeyCode.F10);

            CommandMenu1 = Init<KeyCode>("CommandMenu1", KeyCode.M);
            CommandMenu2 = Init<KeyCode>("CommandMenu2", KeyCode.F1);

            CommandSettings1 = Init<KeyCode>("CommandSettings1", KeyCode.G);
            CommandSettings2 = Init<KeyCode>("CommandSettings2", KeyCode.F5);

            // Mute, volume up and volume down each start with the same key in both slots, so by
            // default the second slot adds no new key.
            CommandMute1 = Init<KeyCode>("CommandMute1", KeyCode.F6);
            CommandMute2 = Init<KeyCode>("CommandMute2", KeyCode.F6);
            CommandIncreaseVolume1 = Init<KeyCode>("CommandIncreaseVolume1", KeyCode.F8);
            CommandIncreaseVolume2 = Init<KeyCode>("CommandIncreaseVolume2", KeyCode.F8);
            CommandDecreaseVolume1 = Init<KeyCode>("CommandDecreaseVolume1", KeyCode.F7);
            CommandDecreaseVolume2 = Init<KeyCode>("CommandDecreaseVolume2", KeyCode.F7);

            // The keycodes-panel pair and the navigation-mode pair also start with one shared key
            // each, F2 and F3.
            CommandShowKeycodesPanel1 = Init<KeyCode>("CommandShowKeycodesPanel1", KeyCode.F2);
            CommandShowKeycodesPanel2 = Init<KeyCode>("CommandShowKeycodesPanel2", KeyCode.F2);
            CommandChangeNavigationMode1 = Init<KeyCode>("CommandChangeNavigationMode1", KeyCode.F3);
            CommandChangeNavigationMode2 = Init<KeyCode>("CommandChangeNavigationMode2", KeyCode.F3);

            AbsolvedVRTutorialControllerOculus = Init<bool>("AbsolvedVRTutorialControllerOculus", false);
            AbsolvedVRTutorialControllerHTC = Init<bool>("AbsolvedVRTutorialControllerHTC", false);



            // These three counters start at zero. Like every int here, they are saved as text and
            // parsed back through ConvertTo.
            CounterTimesIn360Dome = Init<Int32>("CounterTimesIn360Dome", 0);
            CounterTakeVRItems = Init<Int32>("CounterTakeVRItems", 0);
            CounterFireworks = Init<Int32>("CounterFireworks", 0);
            WasOnlineAtNewYear = Init<bool>("WasOnlineAtNewYear", false);


            VideoPlayerActiveMenuElement = Init<Int32>("VideoPlayerActiveMenuElement", 6);
            VideoLoopingEnabled = Init<bool>("VideoLoopingEnabled", false);
            AutoplayNextVideoEnabled = Init<bool>("AutoplayNextVideoEnabled", true);
            WindowModeAlsoFor2DVideos = Init<bool>("WindowModeAlsoFor2DVideos", true);

            SetThumbnailsResolutionAutomatically = Init<bool>("SetThumbnailsResolutionAutomatically", true);
            // The PC and mobile thumbnail resolutions are separate keys with defaults 3 and 2.
            // Which sizes those numbers select is decided where they are read.
            ThumbnailsResolutionYouTubePC = Init<Int32>("ThumbnailsResolutionYouTubePC", 3);
            ThumbnailsResolutionYouTubeMobile = Init<Int32>("ThumbnailsResolutionYouTubeMobile", 2);

            WindowMode360Videos = Init<bool>("WindowMode360Videos", true);

            // A resolution name kept as text, with the default "UHD1440".
            StandardYouTubeVideoResolution = Init<string>("StandardYouTubeVideoResolution", "UHD1440");

            FindOnly360Videos = Init<bool>("FindOnly360Videos", false);

            
            // SavedYouTubeFavorites starts as the empty list, and SavedYouTubeStatistic also
            // starts empty.
            SavedYouTubeFavorites = Init<string>("SavedYouTubeFavorites", "");
            SavedYouTubeStatistic = Init<string>("SavedYouTubeStatistic", "");

            // The default search text is used only until a stored search is read.
            LastYouTubeSearch = Init<string>("LastYouTubeSearch", "360 degree national geogaphic");
            TimeBeforeCloseVideoControlPanelWhenMouseMovementStops = Init<float>("TimeBeforeCloseVideoControlPanelWhenMouseMovementStops", 6f);
            TimeBeforeCloseVideoControlPanelWhenExitPanel = Init<float>("TimeBeforeCloseVideoControlPanelWhenExitPanel", 1f);
            UsersYouTubeFavorites = Init<string>("UsersYouTubeFavorites", "");
            // Starts with a single "id:number;" entry, so the list already holds one entry on a
            // first run.
            OurYouTubeFavorites = Init<string>("OurYouTubeFavorites", "sPyAQQklc1s:0;");

            YouTubeCurrentGenreSelection = Init<string>("YouTubeCurrentGenreSelection", "Favorites");
            YouTubeGenreRecommendationsVisable = Init<bool>("YouTubeGenreRecommendationsVisable", true);

            // A recommendation default applies only while no row is stored for its key. Update
            // writes only after a change, so a list the user never changed has no row. Editing a
            // default here therefore reaches those users, but not users who changed that list.
            YouTubeRecommendationsNature = Init<string>("YouTubeRecommendationsNature", "lM02vNMRRB0:0;rN6nlNC9WQA:0;1La4QzGeaaQ:8;mHUOCxVT5ro:0;1XTvrXLfheI:0;xn3SzCGPzKc:0;8Z1eMy2FoX4:0;");
            // Each entry is an id, a colon, a whole number and a semicolon. The string splits on
            // semicolons into entries, and each entry splits on its colon into two parts.
            YouTubeRecommendationsNature360 = Init<string>("YouTubeRecommendationsNature360", "0R7Dsf2ylMQ:12;c_ixEmkNiac:25;QkZq9YWvtvU:30;jTN5lr877Cw:7;L_tqK4eqelA:10;esPVs1R6rCQ:12;VPnUjIK1R8Y:7;NMljfJqkjYc:7;uFdFvlS74f8:9;aePXpV8Z10Y:14;ZS8aG415A8c:5;bp5Riq-1y9I:13;2BSWWWPYE-Y:9;n0lm4crJ8cc:21;2x3G7_7XYR4:12;P8TOJS3AwWE:0;o3a1fkLsNS4:4;7AkbUfZjS5k:18;MgJITGvVfR0:3;t3gur-osvzY:12;WsMjBMxpUTc:12;Sq-Yg4qNSa0:0;f7wTolIlK_s:41;b6vQQit2ZU8:6;vZe18Fa2dgo:9;jz2CZZeJsDc:5;FZxA6oQz1ZM:7;A5ubcGt8Gfo:4;MK4qJC8rp6U:90;X5GVaYYaoR4:4;");
            YouTubeRecommendationsAction = Init<string>("YouTubeRecommendationsAction", "3Rm4yKUlX-0:7;LDiHoFssJno:15;9aFVSkncq00:0;");
            YouTubeRecommendationsAction360 = Init<string>("YouTubeRecommendationsAction360", "53exljAYaaI:0;znP8OeMt5Vw:0;tTeZI_p7E6k:56;odXAzTEmFAk:0;p0hAcQTv21o:80;8lsB-P8nGSM:80;srZPyChQ0UQ:90;0wC3x_bnnps:9;UnkkWdEyEk4:10;m9pbCzUPmY8:7;JnaIm6OpAGs:7;esGz-HrB-Js:10;hfTibDbDtGM:5;S5XXsRuMPIU:150;rrMxsuAOC6U:0;ncIffTnx41M:0;_Z0I2TwgCK4:0;H6SsB3JYqQg:0;qCEH-mVMKCk:0;R1UMjiQ6AuU:5;t99N223fqCo:0;K8OYgEM_bVc:30;FEwC798hNyI:10;7E3XcO9DozY:0;lgHMYJO13IU:10;HyNyTspJta4:23;Dv_feK8Stk0:0;Facladg2qhA:0;H1iR7BeRa5U:0;QKm-SOOMC4c:0;xjJCMSSYCgQ:3;JtAzMFcUQ90:16;F52Q0hjFsAs:0;XVHquvxev1k:30;AX4hWfyHr5g:0;");
            YouTubeRecommendationsAnimals = Init<string>("YouTubeRecommendationsAnimals", "0XrH2WO1Mzs:0;LXb3EKWsInQ:0;Lo9SOZr5aQU:0;RK1K2bCg4J8:0;8zqJP-anCLc:0;jxR3HxA_WZY:0;");
            YouTubeRecommendationsAnimals360 = Init<string>("YouTubeRecommendationsAnimals360", "sPyAQQklc1:7;_X0oAFdl4A4:6;XPhmpfiWEEw:18;GdP1NnbtkAc:0;v64KOxKVLVg:5;WwRjPP-ANzs:5;G4yaPWhmaM8:19;jz2CZZeJsDc:90;nywsA8wCCfY:80;T-aOVE22lEw:5;Ynka2out5C0:0;Jc7mqsD_sWM:0;3tuhQIKuDzs:0;xMg6KRWti1E:0;FjQCf3pTCxg:0;MWMgcbU6T2s:5;QjqGlLVIAtg:40;caTe12xaiso:10;IdMg7okx-h4:0;jvtvFHPRcsY:10;UurqxfTnZMA:0;t88g8sZaVi4:0;XnRnY5UZvvI:6;OkLa7jkFXpU:6;mlOiXMvMaZo:45;G5Y_X9VeNrw:0;3WIS6N_9gjA:10;1E6hrDg8D_g:0;osX-JP0ZL6g:0;BbT_e8lWWdo:27;WZXXAmpqCcM:5;R28IlpZjzFI:0;2bpICIClAIg:5;PiSOVGZjous:0;hwG8OD3e1vY:10;rG4jSz_2HDY:5;sPyAQQklc1s:8;");
            YouTubeRecommendationsTravel = Init<string>("YouTubeRecommendationsTravel", "O6NTF4s5UoI:16;0YjLf8T0lUs:0;CbdARMu6lCA:0;");
            YouTubeRecommendationsTravel360 = Init<string>("YouTubeRecommendationsTravel360", "0eY329jWkKo:0;neKawdNY78Y:3;TY66xNKNWGE:0;Tkho9hsrfzU:6;YPgF-BX4Gts:0;FzrkpXlRP1M:5;3Cf2DzewQKo:38;OR_Y7vj66PU:10;hwsxynIfrhI:12;7f7MvEzBeDk:10;0n9uRpwuZ84:0;S4DipNcIWMo:8;YCEypD3gOkM:5;8bc0jE4igAc:5;lJype_TafRk:10;_ezmZakArjQ:9;0TJmvNECOtc:0;EssuuYdDJZ4:8;Ac8uBHhcDso:6;YwkkaFzqpts:18;VCObIPRU4B0:0;ofZOo4IISiQ:7;3cr7CjYBOqY:10;LpqDex9azbk:8;-Z-950xQb9Y:0;2eHPm5vV3uw:0;pwivE6bvD8w:7;m9EClKA1VeQ:5;1ziMH_lAUW0:5;swkwX0LMF5I:0;YM6GTu_RcWM:0;CecZb5DjGKg:0;lbBnkFM0lxE:5;2pQ-pHbRPiQ:7;3HS97Iesll4:18;7AkemYCvjoc:3;MD8U6QV7Pb8:0;");
            YouTubeRecommendationsScience = Init<string>("YouTubeRecommendationsScience", "8UjNOB97_I4:0;_8JW6deQD9M:0;pznWo8f020I:0;UzT3Tkwx17A:0;GuK2yMV3VY4:0;rnBAdnNIIXk:0;Y-toxfQBGrY:0;8nt3edWLgIg:0;2yhtnVJSc9M:0;i2FNh6vIn8Y:12;dlmYHbg5i_w:0;G2masZNYyfU:0;MnT1xgZgkpk:0;sTR5HnOxfC4:0;-Xn6IDytVGw:0;xhkG4VqyUUA:0;Pls_q2aQzHg:0;2KK_kzrJPS8:0;");
            YouTubeRecommendationsScience360 = Init<string>("YouTubeRecommendationsScience360", "DA6C11qtKi8:7;-tI7RIqNbVQ:10;9IdkurdiSpU:0;KDK5TF2BOhQ:0;zZ-923ooXuY:0;tBhuSTXMCaI:25;1tA7ColD8IQ:5;nkMM61e8Ajw:0;LrdBp11e5Z8:0;ME_T4B1rxCg:90;rfh-64s5va4:5;d_OeQxoKocU:11;OBp2EWPjotk:180;A1fcDP8L4gs:30;sjMuAFxFu6U:45;");
            // A list can be as short as one entry, and that entry still ends with its semicolon.
            YouTubeRecommendationsErotic = Init<string>("YouTubeRecommendationsErotic", "Va-gLP7xf7A:0;");
            YouTubeRecommendationsErotic360 = Init<string>("YouTubeRecommendationsErotic360", "JWf75wFdQhM:0;qxiXroY75kw:0;coHofxmSlBM:0;ZsKDhcEIK5c:0;6Ymrb0kz7LI:16;rVRysD20IAs:14;ekChi6tocog:0;Fvr2w2ZLEzw:20;Ub6Hm5egc14:0;XMoeO0HMB0g:7;P9E1HDCLC9M:4;ngyRsGVdDoM:7;4IHGOU0v7uM:7;oZOFjvN7TIo:7;oj_aH7gCzl8:7;");
            YouTubeRecommendationsMovies = Init<string>("YouTubeRecommendationsMovies", "9Yam5B_iasY:0;O9EvBdzHvqI:0;cSp1dM2Vj48:0;v5gsVRxzzI4:5;");
            YouTubeRecommendationsMovies360 = Init<string>("YouTubeRecommendationsMovies360", "Ymct41TF2Ak:0;G1cVbfyFdf0:18;");
            YouTubeRecommendationsGames = Init<string>("YouTubeRecommendationsGames", "4gCAeDu5Ziw:0;C2kejE-6Nl8:0;7l0XOf5i1hQ:0;uz7LtabOeew:0;XBN4xvsJlcs:0;");
            YouTubeRecommendationsGames360 = Init<string>("YouTubeRecommendationsGames360", "TqB_tzOAiDs:0;gOTAdZRh2wY:0;OSYc25vNC0Q:20;nZQtT906MOg:0;zzc7oZVIwfc:32;");
            YouTubeRecommendationsSports = Init<string>("YouTubeRecommendationsSports", "xsRvPO8uhOc:8;");
            YouTubeRecommendationsSports360 = Init<string>("YouTubeRecommendationsSports360", "imvPlRqT18w:10;HtxR814-7Tk:0;qpDkOfdgbP0:6;JTWdUBIvOFY:13;yV6CBGKn8is:0;20wrZHSEzdE:5;AcSOse4i1oE:0;pFzHrgdUTdc:0;QmLDoKYJ7t4:19;0wC3x_bnnps:8;t99N223fqCo:0;MKWWhf8RAV8:14;");
            YouTubeRecommendationsEducation = Init<string>("YouTubeRecommendationsEducation", "Dtw2vfKihXA:0;Uvpw6Jh1WGQ:0;");
            YouTubeRecommendationsEducation360 = Init<string>("YouTubeRecommendationsEducation360", "bXR9EEmb-JU:0;oNEW4qPacGw:5;s-AJRFQuAtE:0;fkELQyDb6T0:0;Bj1aVW3LuVo:3;OUpviBx5YlE:0;m7h4XuvLrmg:0;faL7mfng6Yw:9;9vpZ-tJEdTo:5;LXEIiqTfIAA:30;-iUJZxUVEkc:10;R6154BEyKs0:0;");
            YouTubeRecommendationsSociety = Init<string>("YouTubeRecommendationsSociety", "xpyrefzvTpI:0;mNDA-o9yJNw:0;");
            YouTubeRecommendationsSociety360 = Init<string>("YouTubeRecommendationsSociety360", "PuMBxaHKKxE:0;oysEuHn_Ygs:0;");
            YouTubeRecommendationsHobbies = Init<string>("YouTubeRecommendationsHobbies", "5y-TXre7wFE:0;");
            YouTubeRecommendationsHobbies360 = Init<string>("YouTubeRecommendationsHobbies360", "YJq_mhMA6mE:0;wfNvZwN87Hg:10;ot_npm2OaK8:16;");
            YouTubeRecommendationsAdventure = Init<string>("YouTubeRecommendationsAdventure", "yekWI59YWTg:0;zxQU55pItxU:6;");
            YouTubeRecommendationsAdventure360 = Init<string>("YouTubeRecommendationsAdventure360", "jLw2KUtcPFw:0;ViFMPONVufs:0;xdPxH5Doscw:75;VkzVgiYUEIM:0;FRGF77fBAeM:170;");
            YouTubeRecommendationsMusic = Init<string>("YouTubeRecommendationsMusic", "APmBMN7p2R4:0;ujVNKQrYSuk:0;PSeJckOUZrs:0;TqmDn2URAvc:0;vSkb0kDacjs:0;LDTxfgSORMg:0;JNkAAMyJbaU:0;iMkCXuZiYaw:0;YyoX05rx1U0:0;");
            YouTubeRecommendationsMusic360 = Init<string>("YouTubeRecommendationsMusic360", "0yVWswo1niU:0;");
            YouTubeRecommendationsOutlookDay = Init<string>("YouTubeRecommendationsOutlookDay", "30cSb3wTc7U:0;tLv4gxnC4NE:0;z3byVTFTyec:13;GjoGf82nN6E:11;WAjze4R4Y5w:0;1t7g690boao:0;vy2ngS3Il1Q:0;ID3A4GvWJd4:0;lE6RYpe9IT0:0;g_3cIWgZ5C8:0;");
            YouTubeRecommendationsOutlookDay360 = Init<string>("YouTubeRecommendationsOutlookDay360", "2MTDeLNuBGo:0;rtSKWM-PAf0:0;B9-SN3gvqTo:0;7AkbUfZjS5k:17;PyinSyTq-HQ:5;prK3gduLafg:0;");
            YouTubeRecommendationsOutlookNight = Init<string>("YouTubeRecommendationsOutlookNight", "OkYP12DtW-c:0;dkaSMim9LJM:0;Ftm2uv7-Ybw:0;");
            YouTubeRecommendationsOutlookNight360 = Init<string>("YouTubeRecommendationsOutlookNight360", "N8_ntIUfdW0:0;6V4wGmUiWvE:7;");
            YouTubeRecommendationsOutlookSunrise = Init<string>("YouTubeRecommendationsOutlookSunrise", "TcqOznJWK0Q:0;jEnd8JIMii4:0;");
            YouTubeRecommendationsOutlookSunrise360 = Init<string>("YouTubeRecommendationsOutlookSunrise360", "lKOU2PoZNVs:0;zuQUpVLZbOY:0;ESRz3-btZIA:30;Z17nq_OFx-I:0;");

            LastWatchedYouTubeVideo = Init<string>("LastWatchedYouTubeVideo", "");
            AutoplayYouTubeVideoAtAppStart = Init<bool>("AutoplayYouTubeVideoAtAppStart", true);

            YouthProtectionAgeOfUser = Init<float>("YouthProtectionAgeOfUser", 8f);

            RecordingsIn360DegreeWhenPossible = Init<bool>("RecordingsIn360DegreeWhenPossible", true);

            FlashbackVideoActive = Init<bool>("FlashbackVideoActive", false);


            WeatherDeviceAutoMode = Init<bool>("WeatherDeviceAutoMode", true);
            // A float default of 15.4, saved as float text and parsed back through ConvertTo on
            // load.
            WeatherDeviceManualTimeOverride = Init<float>("WeatherDeviceManualTimeOverride", 15.4f);
            WeatherDeviceEnabledLightsStringManualMode = Init<string>("WeatherDeviceEnabledLightsStringManualMode", "");
            WeatherDeviceEnabledLightsStringMorning = Init<string>("WeatherDeviceEnabledLightsStringMorning", "");
            WeatherDeviceEnabledLightsStringAfternoon = Init<string>("WeatherDeviceEnabledLightsStringAfternoon", "");
            WeatherDeviceEnabledLightsStringSunset = Init<string>("WeatherDeviceEnabledLightsStringSunset", "");
            WeatherDeviceEnabledLightsStringNight = Init<string>("WeatherDeviceEnabledLightsStringNight", "");

            ActiveQuestName = Init<string>("ActiveQuestName", "");                                        
            CompletedQuests = Init<string>("CompletedQuests", "");

            // The long-press durations rise in steps of 0.5, from harmless (0.5) to dangerous
            // (2.5), so riskier actions need a longer hold.
            TimeForLongPressGlobalHarmless = Init<float>("TimeForLongPressGlobalHarmless", 0.5f);
            TimeForLongPressGlobalUncritical = Init<float>("TimeForLongPressGlobalUncritical", 1f);
            TimeForLongPressGlobal = Init<float>("TimeForLongPressGlobal", 1.5f);
            TimeForLongPressGlobalBeCareful = Init<float>("TimeForLongPressGlobalBeCareful", 2f);
            TimeForLongPressGlobalDangerous = Init<float>("TimeForLongPressGlobalDangerous", 2.5f);
            // The defaults 20 and 2 set the switching window and the blink time after a long
            // press, in whatever unit the long-press code uses.
            HowLongCanBeSwitchedAfterLongPress = Init<float>("HowLongCanBeSwitchedAfterLongPress", 20f);
            HowLongIsBlinkingAfterLongPress = Init<float>("HowLongIsBlinkingAfterLongPress", 2f);
            SwitchingOnlyWithLongPress = Init<bool>("SwitchingOnlyWithLongPress", true);
            SwitchingWithClicksInsteadOfSwipes = Init<bool>("SwitchingWithClicksInsteadOfSwipes", true);
            SwitchingWithClicksOrSwipes = Init<bool>("SwitchingWithClicksOrSwipes", true);
            OverwriteSwitchingWithLongPressSettings = Init<bool>("OverwriteSwitchingWithLongPressSettings", true);

            TextureSettings = Init<string>("TextureSettings", "");

            MaterialSettings = Init<string>("MaterialSettings", "");

            MeshSettings = Init<string>("MeshSettings", "");

            GameObjectSettings = Init<string>("GameObjectSettings", "");

            FoundKeys = Init<string>("FoundKeys", "");

            PictureSettings = Init<string>("PictureSettings", "");

            FurnitureSettings = Init<string>("FurnitureSettings", "");

            SkyboxSettings = Init<string>("SkyboxSettings", "");

            // Starts as the text "360photos" rather than empty, so a skybox value is present even
            // on a first run.
            ChosenSkybox = Init<string>("ChosenSkybox", "360photos");

            // Several counters and info-panel flags are kept as numeric text starting at "0".
            // Callers must parse them and store them back as text.
            SkyboxInfoPanel = Init< string>("SkyboxInfoPanel", "0");

            DucklingFoodInfoPanel = Init< string>("DucklingFoodInfoPanel", "0");

            MaterialSwitchingInfoPanel = Init<string>("MaterialSwitchingInfoPanel", "0");

            MaterialSwitchingCounter = Init<string>("MaterialSwitchingCounter", "0");

            VRResetPositionCounter = Init<string>("VRResetPositionCounter", "0");

            UseVRGlassesInfoCounter = Init<string>("UseVRGlassesInfoCounter", "0");

            CounterShowWarningWithinObject = Init<string>("CounterShowWarningWithinObject", "0");

            CounterTookA360Photo = Init<Int32>("CounterTookA360Photo", 0);

            ChangedVRNavigationModeCounter = Init<string>("ChangedVRNavigationModeCounter", "0");

            NavigationModeVR = Init< Int32>("NavigationModeVR", 0);

            ToggleRotationVSSidestepsCounter = Init<string>("ToggleRotationVSSidestepsCounter", "0");

            // False by default. Its change counter is kept separately, as text, in
            // ToggleRotationVSSidestepsCounter.
            RotationInsteadOfSidesteps = Init<bool>("RotationInsteadOfSidesteps", false);

            CameraEffectsSettings = Init<string>("CameraEffectsSettings", "");

            CheatModeUnlocked = Init<bool>("CheatModeUnlocked", false);

            NotificationWithinCollider = Init<string>("NotificationWithinCollider", "");



            IsFirstStart = Init<bool>("IsFirstStart", true);

            TimeOfFirstAppStart = Init<string>("TimeOfFirstAppStart", "");

            // A second first-start flag stored under its own key, so clearing IsFirstStart leaves
            // this one true until it is set separately.
            IsFirstStartOnlyUseForModulesDecision = Init<bool>("IsFirstStartOnlyUseForModulesDecision", true);

            WasLoggedInBefore = Init<bool>("WasLoggedInBefore", false);

            // A counter kept as a float that starts at 0 and is saved as float text.
            NumberOfBugBotMessages = Init<float>("NumberOfBugBotMessages", 0f);

            TargetSVPAtAppStart = Init<string>("TargetSVPAtAppStart", "letter");

            PatchingFailedBefore = Init<float>("PatchingFailedBefore", 0f);

            // This is the last key-based Init. The read issued right after it carries only true
            // and is subscribed to SettingsAreLoaded, so code that needs stored values rather than
            // defaults can wait for SettingsAreLoaded to turn true.
            WindowLostFocusWarningCounter = Init<float>("WindowLostFocusWarningCounter", 0f);

            // after all settings have been read, this property is set to true
           Database.Read(db => true).Subscribe(SettingsAreLoaded);
        }

        /// <summary>
        /// Recommends loading levels from memory sizes in megabytes. Both levels start at Normal
        /// and are only raised, never lowered.
        /// </summary>
        protected void DetectRecommendedValues (out RecommendedValues recommendedValues) {

            // A fresh object is created on each call, filled in below and handed back through the
            // out parameter.
            recommendedValues = new RecommendedValues();

            // Normal stays when a test fails. For example, a desktop with 256 graphics memory
            // keeps both levels Normal whatever its system memory is.
            recommendedValues.enableLoadLevelMedia = LoadLevelLoadType.Normal;
            recommendedValues.enableLoadLevelHome = LoadLevelLoadType.Normal;

            bool isMobile = Application.isMobilePlatform;
            // For example, a desktop reporting 512 graphics memory and 8192 system memory meets
            // the 512 minimum and both system tests, so both levels become Recommended.
            int graphicsMem = SystemInfo.graphicsMemorySize;
            // Mobile needs twice the graphics memory of desktop: 1024 versus 512.
            int minGraphicsMem = (isMobile ? 1024 : 512);
            
            // System memory is tested against two fixed thresholds, 1000 and 3000, which are the
            // same on every platform.
            int sysMem = SystemInfo.systemMemorySize;

            // Media needs at least 1000 of system memory. For example, a phone with 2048 graphics
            // and 2000 system memory gets Recommended for media but stays Normal for home.
            if(graphicsMem >= minGraphicsMem && sysMem >= 1000) { 
                // A desktop with 1024 graphics memory and 1500 system memory stops here, with
                // media Recommended and home left at Normal.
                recommendedValues.enableLoadLevelMedia = LoadLevelLoadType.Recommended;
            }
            
            // Home needs at least 3000 of system memory, so any device that qualifies for home
            // also qualifies for media.
            if(graphicsMem >= minGraphicsMem && sysMem >= 3000) {
                // Both tests share the graphics check, so a device that fails it stays Normal for
                // both levels, however much system memory it has.
                recommendedValues.enableLoadLevelHome = LoadLevelLoadType.Recommended;        
            }
            
            

        }

        /// <summary>
        /// Links a reactive value to a global configuration property. Skip(1) drops the value the
        /// ReactiveProperty replays on subscribe, so building it does not write the configuration
        /// back with its own value.
        /// </summary>
        ReactiveProperty<T> Init<T>(GlobalConfiguration.Property<T> property)
        {
            // property.Get() is called once, here, so the starting value is this snapshot.
            var r = new ReactiveProperty<T>(property.Get());

            // A UniRx ReactiveProperty raises only when the new value differs from the current
            // one. Assigning the same value again therefore does not call property.Set.
            r.Skip(1).Subscribe(property.Set);
            return r;
        }
        /// <summary>
        /// Starts false. As an auto-property initializer it runs before the constructor body, so it
        /// already exists when the constructor's last read is subscribed to it.
        /// </summary>
        public ReactiveProperty<bool> SettingsAreLoaded { get; private set; } = new ReactiveProperty<bool>(false);

        /// <summary>
        /// Returns a property holding initialValue at once and overwrites it when the stored row is
        /// read. It is not persisted until the read finishes, so an assignment made before then is
        /// not saved and is replaced by the stored value if one exists.
        /// </summary>
        ReactiveProperty<T> Init<T>(string key, T initialValue)
        {

            // The same instance is returned and later updated in place, so a subscriber attached
            // by the caller sees the loaded value arrive as a change.
            var rp = new ReactiveProperty<T>(initialValue);
            
            // SingleOrDefault gives null when the key is absent and throws when it matches more
            // than one row. Update keeps one row per key by only adding a row when none is found.
            Database.Read(db => db.Settings.SingleOrDefault(e => e.Key == key))
                .Subscribe(entity =>
                {
                    // With no stored row, the default stays in place and nothing is written until
                    // the value first changes.
                    if (entity != null)
                    {
                        // Assigned before the write-back subscription exists, so it reaches
                        // listeners on rp but does not call Update. For example, a stored "False"
                        // for IsLanguageAutoSelect turns the default true into false here, and
                        // listeners see that change.
                        rp.Value = entity.Value.ConvertTo<T>();

                        // Logged only when a stored row is found. A missing row logs nothing.
                        Log.Debug("Settings value " + key + "set to " + rp.Value);
                    }

                    // Skip(1) drops the replay of the current value, so a loaded or default value
                    // is not written straight back. Only later changes call Update.
                    rp.Skip(1).Subscribe(newValue => Update(key, newValue));
                });

            return rp;
        }

        /// <summary>
        /// Writes one setting, inserting a row for the key the first time and updating it after
        /// that.
        /// </summary>
        void Update<T>(string key, T value)
        {
            // Each Update is its own Database.Alter call, so every change to a setting does one
            // lookup and one write for its key.
            Database.Alter(db =>
            {
                // The same lookup as in Init: null means there is no row yet, and more than one
                // row with this key makes SingleOrDefault throw.
                var entity = db.Settings.SingleOrDefault(e => e.Key == key);
                // A new row gets its key here and its Value on the next line, inside the same
                // Alter call.
                if (entity == null)
                    db.Add(entity = new Setting { Key = key });
                // Every type is stored as its ToString text. A type can only be used here if
                // ConvertTo<T> can turn that text back into the same value.
                entity.Value = value.ToString();
            });
        }


    }
}

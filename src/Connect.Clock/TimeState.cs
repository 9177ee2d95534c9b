/*
 * Controls the app clock's speed and time by writing the scale and offset that TimeOfDay.Scaled
 * reads, mirroring the scale in TimeScale and optionally saving both to AppSettings. Once
 * injected, it waits for settings to load and then applies first-start, manual or automatic time;
 * later, deactivating the weather device item returns the clock to real time. On first start,
 * switching to 3D or PCVR speeds the clock up and begins a repeating 10-second check that sets the
 * speed by the hour.
 */
using System;
using Connect.Items;
using Connect.Settings;
using Connect.Utilities.ExtensionMethods.Reactive;
using UniRx;
using Zenject;

namespace Connect.Clock {
	public class TimeState {

        protected static readonly Guid WEATHERDEVICE_ITEM_ID = new Guid("91f91258-7141-11e7-8cf7-a6006ad3dba0");

        protected AppSettings _AppSettings;
        protected IItemService _ItemService;

		/// <summary>
		/// Observable mirror of TimeOfDay._scale; only SetTimeScale updates both.
		/// </summary>
		readonly ReactiveProperty<float> _scale = new ReactiveProperty<float>(1);
		public IReadOnlyReactiveProperty<float> TimeScale => _scale;

		public void SetAbsoluteTime(float hour)
        {
            SetAbsoluteTime(hour, true);

        }
		public void SetAbsoluteTime(float hour, bool saveChanges) {

			// The offset is chosen so the scaled hour equals the requested one at once: real hour
			// 10, scale 1, request 21 gives offset 11 and (10 + 11) % 24 = 21.
			float currentHour = TimeOfDay.Current.Value.Hour * TimeOfDay._scale;
			TimeOfDay._offset = WrapTo24Hours(hour - currentHour);

            if (saveChanges) _AppSettings.WeatherDeviceManualTimeOverride.Value = hour;
        }

		public void SetTimeScale(float scale)
        {
            SetTimeScale(scale, true);
        }

        public void SetTimeScale(float scale, bool saveChanges) {

			// Keeps the scaled hour continuous and changes only its rate. With scaled hour 21,
			// real hour 10 and new scale 2, the offset becomes 1, so 10 × 2 + 1 is still 21.
			TimeOfDay._offset = WrapTo24Hours (TimeOfDay.Scaled.Value.Hour - TimeOfDay.Current.Value.Hour * scale);
			TimeOfDay._scale = scale;

            _scale.Value = scale;

            if (saveChanges)
            {
                _AppSettings.TimeScale.Value = scale;
            }
		}

		/// <summary>
		/// C# % keeps the sign of the dividend, so -3 becomes 21 and 30 becomes 6.
		/// </summary>
		public static float WrapTo24Hours (float hourValue) {
			float r = hourValue % 24f;
			return r < 0 ? r + 24f : r;
		}

        private void FirstAppStartCheckTimeOfDayAndChangeSpeed()
        {
            // The method re-arms itself before checking, so it repeats every 10 seconds. The hour
            // bands (4, 6], (6, 8] and (8, 11] give speeds 20, 150 and 350, and any other hour
            // gives 5. None of these is saved.
            Observable.Timer(TimeSpan.FromSeconds(10)).Subscribe(_ =>
            {
                FirstAppStartCheckTimeOfDayAndChangeSpeed();

                if (TimeOfDay.CurrentScaledHour() > 4f && TimeOfDay.CurrentScaledHour() <= 6f)
                {
                    SetTimeScale(20f, false);
                }

                if (TimeOfDay.CurrentScaledHour() > 6f && TimeOfDay.CurrentScaledHour() <= 8f)
                {
                    SetTimeScale(150f, false);
                }
                else if (TimeOfDay.CurrentScaledHour() > 8f && TimeOfDay.CurrentScaledHour() <= 11f)
                {
                    SetTimeScale(350f, false);
                }
                else if (TimeOfDay.CurrentScaledHour() > 11f || TimeOfDay.CurrentScaledHour() <= 4f)
                {
                    SetTimeScale(5f, false);
                }
            });
        }




        [Inject]
        void Init (AppSettings appSettings, IItemService itemService) {
            _AppSettings = appSettings;
            _ItemService = itemService;


            var weatherdeviceGuidInArray = new[] {WEATHERDEVICE_ITEM_ID};



            // On first start the clock runs at real speed from 21:00. With auto mode off, the
            // saved scale and hour are restored and saved again. Auto mode keeps scale 1 and
            // offset 0, the real clock.
            _AppSettings.SettingsAreLoaded.FirstTrue().Subscribe(_ =>
            {
                if (appSettings.IsFirstStart.Value)
                {
                    SetTimeScale(1f, false);
                    SetAbsoluteTime(21f, false);
                }
                else if (!appSettings.WeatherDeviceAutoMode.Value)
                {
                    SetTimeScale(appSettings.TimeScale.Value);
                    SetAbsoluteTime(appSettings.WeatherDeviceManualTimeOverride.Value);
                }

                TimeOfDay.IsTimeCompletelyInitialized.Value = true;

                // Skip(1) drops the first emission, so only later activation changes react.
                // Deactivating the weather device turns auto mode back on.
                _ItemService.GetActivatedItems(weatherdeviceGuidInArray).Skip(1).Subscribe(items =>
                {
                    bool isWeatherDeviceActive = items.Length > 0;

                    if (!isWeatherDeviceActive)
                    {
                        if (!this._AppSettings.IsFirstStart.Value)
                        {
                            appSettings.WeatherDeviceAutoMode.Value = true;

                            SetTimeScale(1f);
                            // Set after SetTimeScale, which had computed a continuity offset, so
                            // Scaled matches the system clock again.
                            TimeOfDay._offset = 0;
                        }
                    }
                });
            });

            //set speed from mode 3d
            _AppSettings.UserSwitchedTo3DMode.FirstTrue().ContinueWith(_ => _AppSettings.SettingsAreLoaded.FirstTrue()).Subscribe(_ =>
            {
                // On first start, entering 3D mode runs the clock at 25x, and the periodic speed
                // check begins 10 seconds later. IsFirstStart is read once the stored settings are
                // loaded, as a stored switch arrives before it.
                if (_AppSettings.IsFirstStart.Value)
                {
                    SetTimeScale(25, false);

                    Observable.Timer(TimeSpan.FromSeconds(10)).Subscribe(__ =>
                    {
                        this.FirstAppStartCheckTimeOfDayAndChangeSpeed();
                    });
                }
            });

            //set speed from mode pcvr
            _AppSettings.UserSwitchedToPCVR.FirstTrue().ContinueWith(_ => _AppSettings.SettingsAreLoaded.FirstTrue()).Subscribe(_ =>
            {
                // Same as the 3D handler; each switch that fires on first start begins its own
                // repeating check.
                if (_AppSettings.IsFirstStart.Value)
                {
                    SetTimeScale(25, false);

                    Observable.Timer(TimeSpan.FromSeconds(10)).Subscribe(__ =>
                    {
                        this.FirstAppStartCheckTimeOfDayAndChangeSpeed();
                    });
                }
            });
        }
    }
}

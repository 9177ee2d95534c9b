/*
 * Tests the clock module: the watch shown for owned items, the TimeOfDay fractions, and TimeState,
 * which turns the real time into a scaled hour from the time scale, manual time, first-start rules
 * and the weather device item. TimeState instances are built through reflection with test-owned
 * AppSettings and a TestItems service, so the tests push item results and setting changes
 * themselves and then pump the frame loop until the clock ticks. WithSettings snapshots six
 * settings and restores them afterwards, because the values the tests change are stored and a new
 * AppSettings reads them back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Connect.Clock;
using Connect.Clock.ViewModels;
using Connect.Configuration;
using Connect.DependencyInjection;
using Connect.Items;
using Connect.Networking;
using Connect.ServerProxy._Generated.WebServices;
using Connect.Settings;
using Connect.Shared.ProtoMessages;
using Connect.Shared.ProtoMessages.Items;
using Connect.ThreadSupport;
using ConnectServer;
using UniRx;
using Xunit;

namespace Connect.Tests
{
	public class ClockTests
	{
		// The data file's test account: a steel watch and the weather device.
		const string TestAccountPhone = "+4915112345678";
		/// <summary>
		/// Item definition ids; the server data and the TestItems results name items by these.
		/// </summary>
		static readonly Guid Steel = new Guid("91f91906-7141-11e7-8cf7-a6006ad3dba0");
		static readonly Guid Gold = new Guid("91f919e2-7141-11e7-8cf7-a6006ad3dba0");
		static readonly Guid WeatherDevice = new Guid("91f91258-7141-11e7-8cf7-a6006ad3dba0");

		static ClockTests() => BackgroundWorkerThread.Start();

		/// <summary>Item results sent by the test.</summary>
		class TestItems : IItemService
		{
			/// <summary>
			/// Each OnNext stands for one answer of the item service; every TimeState built with
			/// this object subscribes to the same subject.
			/// </summary>
			public readonly Subject<ItemStack[]> Results = new Subject<ItemStack[]>();
			public IObservable<ItemStack[]> GetActivatedItems(Guid[] itemDefinitionIds) => Results;
		}

		/// <summary>
		/// Count 1 per id, so every listed item counts as owned.
		/// </summary>
		static ItemStack[] Owned(params Guid[] ids) =>
			ids.Select(id => new ItemStack { ItemDefinitionId = id.ToUUID(), Count = 1 }).ToArray();

		/// <summary>The server drops out and comes back, so the item service restores the items again.</summary>
		static void ServerComesBack()
		{
			var config = GlobalConfiguration.Instance.ConnectServer;
			// The simulated loss and return make the item service fetch again; waiting for each
			// status change keeps the two steps in order.
			config.SimulateOfflineEnvironment.Set(true);
			TestLoop.PumpUntil(() => !NetworkStatus.IsServerReachable.Value);
			config.SimulateOfflineEnvironment.Set(false);
			TestLoop.PumpUntil(() => NetworkStatus.IsServerReachable.Value);
		}

		/// <summary>Hours equal within 36 seconds, across midnight too.</summary>
		static void Near(float expected, float actual)
		{
			// Modulo and Min take the shorter way round the dial: expected 23.995 and shown 0.001
			// differ by 23.994, and 24 minus that is 0.006, which passes; 0.01 of an hour is the
			// 36 seconds.
			var difference = Math.Abs(expected - actual) % 24f;
			Assert.True(Math.Min(difference, 24f - difference) < 0.01f, $"expected hour {expected}, shown {actual}");
		}

		/// <summary>
		/// The scaled hour that TimeState drives, unlike TimeOfDay.Current, which follows real
		/// time.
		/// </summary>
		static float Shown => TimeOfDay.Scaled.Value.Hour;

		/// <summary>Pumps until the clock has moved on (it moves in whole milliseconds).</summary>
		static void NextTick()
		{
			var before = TimeOfDay.Current.Value;
			// Without this wait, a value read right after a TimeState change may still belong to
			// the frame before it.
			TestLoop.PumpUntil(() => !TimeOfDay.Current.Value.Equals(before));
		}

		/// <summary>A TimeState injected as the injector does, with the test's settings and items.</summary>
		static TimeState Made(AppSettings settings, IItemService items)
		{
			var state = new TimeState();
			// Init is non-public; invoking it on the loop builds the state with the test's
			// settings and items instead of the injector's.
			var init = typeof(TimeState).GetMethod("Init", BindingFlags.Instance | BindingFlags.NonPublic);
			TestLoop.Run(() => init.Invoke(state, new object[] { settings, items }));
			return state;
		}

		/// <summary>Runs the test with loaded settings; the clock's stored settings are put back after.</summary>
		static void WithSettings(Action<AppSettings> test)
		{
			// Pumps the loop until the new instance has read the stored values.
			static AppSettings Loaded()
			{
				var loaded = new AppSettings();
				TestLoop.PumpUntil(() => loaded.SettingsAreLoaded.Value);
				return loaded;
			}
			var settings = Loaded();
			var s = settings;
			// Snapshot of every setting the tests below change.
			var saved = (s.IsFirstStart.Value, s.WeatherDeviceAutoMode.Value, s.TimeScale.Value, s.WeatherDeviceManualTimeOverride.Value, s.UserSwitchedTo3DMode.Value, s.UserSwitchedToPCVR.Value);
			try {
				test(settings);
			} finally {
				// Fresh settings, so no TimeState of the test reacts to the restored values.
				var r = Loaded();
				// Writing back through a fresh instance on the loop stores the values for later
				// runs.
				TestLoop.Run(() => (r.IsFirstStart.Value, r.WeatherDeviceAutoMode.Value, r.TimeScale.Value, r.WeatherDeviceManualTimeOverride.Value, r.UserSwitchedTo3DMode.Value, r.UserSwitchedToPCVR.Value) = saved);
			}
		}

		[Fact]
		public void ClockViewStack_ShowsTheOwnedWatchSkinWithUnscaledTime_EmptyWithoutWatch()
		{
			var server = ServerFixture.Server;
			// Registers and activates the data file's phone account so the server sends that
			// account's items to the app.
			var created = TestLoop.Await(new AccountWebService().CreateAccount(new AccountWebService.AccountInfo { PhoneNumber = TestAccountPhone }, new AccountWebService.DeviceInfo()));
			Assert.Null(created.ErrorMessage);
			TestLoop.Await(new SessionWebService().ActivateSession(server.State.LastActivationCode(TestAccountPhone)));
			var items = server.State.Data.Items;
			var fromDataFile = items[TestAccountPhone];
			try {
				// A drop and return makes the app fetch the account's items, from which the clock
				// stack picks the watch.
				ServerComesBack();
				var clock = TestLoop.Run(Injector.Resolve<ClockViewStack>);
				TestLoop.PumpUntil(() => clock.CurrentViewModel.Value is Watch);
				var watch = (Watch)clock.CurrentViewModel.Value;
				Assert.Equal(Watch.SkinType.Steel, watch.Skin);
				Assert.Same(TimeOfDay.Current, watch.TimeOfDay);

				// The first stack becomes a gold watch; fromDataFile[1] keeps the data file's
				// second stack.
				items[TestAccountPhone] = new List<ServerData.ItemStack> { new(Guid.NewGuid(), Gold, 1), fromDataFile[1] };
				ServerComesBack();
				TestLoop.PumpUntil(() => (clock.CurrentViewModel.Value as Watch)?.Skin == Watch.SkinType.Gold);

				// Empty stacks are not owned.
				items[TestAccountPhone] = new List<ServerData.ItemStack> { new(Guid.NewGuid(), Gold, 0), new(Guid.NewGuid(), Steel, 0), fromDataFile[1] };
				ServerComesBack();
				TestLoop.PumpUntil(() => clock.CurrentViewModel.Value == null);
			} finally {
				items[TestAccountPhone] = fromDataFile;
			}
		}

		[Fact]
		public void TimeOfDay_FractionsCascadeUpAndDown_CurrentFollowsTheFrameLoop()
		{
			// 14:30:36 gives Minute = 30 + 36/60 = 30.6 and Hour = 14 + 30.6/60 = 14.51.
			var time = new TimeOfDay(new DateTime(2024, 3, 4, 14, 30, 36));
			Assert.Equal(36f, time.Second, 0.001f);
			Assert.Equal(30.6f, time.Minute, 0.001f);
			Assert.Equal(14.51f, time.Hour, 0.001f);
			// The other direction: 0.75 of an hour is 45 minutes and no seconds.
			var fromHour = new TimeOfDay(21.75f);
			Assert.Equal(45f, fromHour.Minute, 0.001f);
			Assert.Equal(0f, fromHour.Second, 0.001f);

			NextTick();
			// Current must follow the real clock as the loop runs.
			Near(new TimeOfDay(DateTime.Now).Hour, TimeOfDay.Current.Value.Hour);
		}

		[Fact]
		public void TimeState_SetTimeAndScale_KeepTheShownHour_SaveUnlessTold_ScaledWrapsAt24()
		{
			WithSettings(settings => {
				TestLoop.Run(() => {
					settings.IsFirstStart.Value = false;
					settings.WeatherDeviceAutoMode.Value = true;
					settings.TimeScale.Value = 1f;
					settings.WeatherDeviceManualTimeOverride.Value = 15f;
				});
				var state = Made(settings, new TestItems());

				NextTick();
				// With save false the shown hour changes, but the stored override (15) and scale
				// (1) stay as they were.
				TestLoop.Run(() => state.SetAbsoluteTime(14f, false));
				NextTick();
				// Changing the scale keeps the hour shown at 14 instead of making it jump.
				TestLoop.Run(() => state.SetTimeScale(3f, false));
				NextTick();
				Near(14f, Shown);
				Assert.Equal(3f, state.TimeScale.Value);
				Assert.Equal(1f, settings.TimeScale.Value);
				Assert.Equal(15f, settings.WeatherDeviceManualTimeOverride.Value);

				// Without the false argument, both values are written to the settings.
				TestLoop.Run(() => state.SetAbsoluteTime(2.5f));
				NextTick();
				TestLoop.Run(() => state.SetTimeScale(0.5f));
				NextTick();
				Near(2.5f, Shown);
				Assert.Equal(0.5f, settings.TimeScale.Value);
				Assert.Equal(2.5f, settings.WeatherDeviceManualTimeOverride.Value);

				// Wraps by adding or removing 24: -3 becomes 21, and 25 becomes 1.
				Assert.Equal(21f, TimeState.WrapTo24Hours(-3f));
				Assert.Equal(1f, TimeState.WrapTo24Hours(25f));

				// At 360x an hour passes in 10 real seconds: the shown hour runs past midnight.
				var real = 0f;
				TestLoop.Run(() => {
					state.SetTimeScale(360f, false);
					state.SetAbsoluteTime(23.95f, false);
					// The real hour at the moment the scaled hour is set, used below to measure
					// the elapsed real time.
					real = TimeOfDay.Current.Value.Hour;
				});
				NextTick();
				TestLoop.PumpUntil(() => Shown < 12f);
				// Expected hour: 23.95 plus the real elapsed hours times 360, wrapped; only 0.05
				// of an hour is left before midnight, which is half a real second at this speed.
				Near(TimeState.WrapTo24Hours(23.95f + (TimeOfDay.Current.Value.Hour - real) * 360f), Shown);
			});
		}

		[Fact]
		public void TimeState_AfterLoading_FirstStartAt21_LaterManualStartStored_LosingWeatherDeviceGoesAuto()
		{
			WithSettings(settings => {
				TestLoop.Run(() => {
					settings.IsFirstStart.Value = true;
					settings.WeatherDeviceAutoMode.Value = false;
					settings.TimeScale.Value = 4f;
					settings.WeatherDeviceManualTimeOverride.Value = 15.25f;
					settings.UserSwitchedTo3DMode.Value = false;
					settings.UserSwitchedToPCVR.Value = false;
					// Reset so the test can see that TimeState sets it during Init.
					TimeOfDay.IsTimeCompletelyInitialized.Value = false;
				});
				var items = new TestItems();
				var first = Made(settings, items);
				Assert.True(TimeOfDay.IsTimeCompletelyInitialized.Value);
				NextTick();
				// A first start shows 21:00 at scale 1, whatever the stored manual time and scale
				// are, and writes neither back.
				Near(21f, Shown);
				Assert.Equal(1f, first.TimeScale.Value);
				Assert.Equal(4f, settings.TimeScale.Value);
				Assert.Equal(15.25f, settings.WeatherDeviceManualTimeOverride.Value);
				// On a first start losing the weather device changes nothing.
				TestLoop.Run(() => { items.Results.OnNext(Owned(WeatherDevice)); items.Results.OnNext(Owned()); });
				Assert.False(settings.WeatherDeviceAutoMode.Value);

				TestLoop.Run(() => {
					settings.IsFirstStart.Value = false;
					settings.UserSwitchedTo3DMode.Value = true;
				});
				// A later start: the stored settings arrive one by one, the 3D switch before IsFirstStart.
				var stored = new AppSettings();
				items = new TestItems();
				var later = Made(stored, items);
				var scales = new List<float>();
				// Records every scale value, to prove the 25x first-start speed never appears
				// while the stored settings load.
				TestLoop.Run(() => later.TimeScale.Subscribe(scales.Add));
				TestLoop.PumpUntil(() => stored.SettingsAreLoaded.Value);
				NextTick();
				// In manual mode the stored 15.25 and scale 4 take effect once loading is done.
				Near(15.25f, Shown);
				Assert.Equal(4f, later.TimeScale.Value);
				Assert.DoesNotContain(25f, scales);

				// The first result is not a loss; a later one without the weather device is.
				TestLoop.Run(() => items.Results.OnNext(Owned()));
				Assert.False(stored.WeatherDeviceAutoMode.Value);
				// This second result without the weather device switches to auto mode, resets the
				// scale to 1 in both places, and makes the shown hour follow real time.
				TestLoop.Run(() => items.Results.OnNext(Owned()));
				Assert.True(stored.WeatherDeviceAutoMode.Value);
				Assert.Equal(1f, later.TimeScale.Value);
				Assert.Equal(1f, stored.TimeScale.Value);
				NextTick();
				Near(TimeOfDay.Current.Value.Hour, Shown);
			});
		}

		[Fact]
		public void TimeState_SwitchingTo3DOrPCVR_RunsTheClockAt25x_OnlyOnAFirstStart()
		{
			WithSettings(settings => {
				TestLoop.Run(() => {
					settings.IsFirstStart.Value = false;
					settings.WeatherDeviceAutoMode.Value = true;
					settings.UserSwitchedTo3DMode.Value = false;
					settings.UserSwitchedToPCVR.Value = false;
				});
				var later = Made(settings, new TestItems());
				// Not a first start, so the 3D switch leaves the scale at 1.
				TestLoop.Run(() => settings.UserSwitchedTo3DMode.Value = true);
				Assert.Equal(1f, later.TimeScale.Value);

				TestLoop.Run(() => {
					settings.IsFirstStart.Value = true;
					settings.UserSwitchedTo3DMode.Value = false;
				});
				var first = Made(settings, new TestItems());
				Assert.Equal(1f, first.TimeScale.Value);
				// On a first start the 3D switch raises the scale to 25.
				TestLoop.Run(() => settings.UserSwitchedTo3DMode.Value = true);
				Assert.Equal(25f, first.TimeScale.Value);

				// Put back to 1, the scale jumps to 25 again when the PCVR switch follows.
				TestLoop.Run(() => {
					first.SetTimeScale(1f, false);
					settings.UserSwitchedToPCVR.Value = true;
				});
				Assert.Equal(25f, first.TimeScale.Value);

				// The first-start speed check, 20 s after the switch: from 11:00 to 4:00 the clock runs at 5x.
				TestLoop.Run(() => first.SetAbsoluteTime(12f, false));
				TestLoop.PumpUntil(() => first.TimeScale.Value == 5f, 60000);
			});
		}
	}
}

/*
 * Tests the notebook view stack resolved from the injector. Powering on the switched-off notebook
 * leads to a NotebookTutorial whose video depends on platform and headset, and powering on waits
 * while the server is unreachable. A long click sets the background from the newest gallery image,
 * and the video player shows play, pause or force load by state and Wi-Fi. Stack, SwitchedOff and
 * PowerOn bring the resolved stack to a known view model before each step, because the stack keeps
 * state from test to test. Unity statics and offline simulation are changed per test and reset in
 * finally blocks.
 */
using System;
using System.IO;
using Connect.Configuration;
using Connect.DependencyInjection;
using Connect.Networking;
using Connect.Notebook;
using Connect.Notebook.ViewModels;
using Connect.Shared.ProtoMessages.Videos;
using Connect.Startup;
using UnityEngine;
using UnityEngine.VR;
using Xunit;

namespace Connect.Tests
{
	public class NotebookTests
	{
		/// <summary>
		/// Builds the absolute URL of a video under static/Videos on the configured server, for
		/// comparison with the player's URL.
		/// </summary>
		static string VideoURL(string file) => GlobalConfiguration.Instance.ConnectServer.MakeURL("static/Videos/" + file);

		static NotebookViewStack Stack()
		{
			// The server is started first so that the stack's later calls go to the loopback
			// server. Resolution runs on the loop thread through TestLoop.Run.
			_ = ServerFixture.Server;
			return TestLoop.Run(Injector.Resolve<NotebookViewStack>);
		}

		/// <summary>The stack's switched-off notebook; a tutorial left by an earlier test is powered off.</summary>
		static InactiveNotebook SwitchedOff(NotebookViewStack stack)
		{
			if (stack.CurrentViewModel.Value is NotebookTutorial tutorial)
				TestLoop.Run(() => tutorial.PowerOffCommand.Execute());
			// IsType both asserts and casts, so any other current view model fails the test here.
			return Assert.IsType<InactiveNotebook>(stack.CurrentViewModel.Value);
		}

		static NotebookTutorial PowerOn(NotebookViewStack stack)
		{
			var notebook = SwitchedOff(stack);
			// Execute returns true when the command ran. The tutorial only appears after the video
			// list arrives, hence the PumpUntil.
			TestLoop.Run(() => Assert.True(notebook.PowerOnCommand.Execute()));
			TestLoop.PumpUntil(() => stack.CurrentViewModel.Value is NotebookTutorial);
			return (NotebookTutorial)stack.CurrentViewModel.Value;
		}

		[Fact]
		public void PowerOnShowsTheMobileTutorialOnceAndPowerOffSwitchesBack()
		{
			var stack = Stack();
			var notebook = SwitchedOff(stack);

			TestLoop.Run(() => Assert.True(notebook.PowerOnCommand.Execute()));
			// Pressed again while the list is pending: single use.
			TestLoop.Run(() => Assert.False(notebook.PowerOnCommand.Execute()));
			TestLoop.PumpUntil(() => stack.CurrentViewModel.Value is NotebookTutorial);
			var tutorial = (NotebookTutorial)stack.CurrentViewModel.Value;
			// The statics default to mobile with no headset, so the mobile tutorial is chosen.
			Assert.Equal(VideoURL("tutorial_mobile.mp4"), tutorial.VideoPlayer.VideoURL);

			TestLoop.Run(() => tutorial.PowerOffCommand.Execute());
			// Powering off builds a fresh InactiveNotebook, not the one used before. Its power-on
			// command can run again, unlike the single-use one above.
			var switchedOff = Assert.IsType<InactiveNotebook>(stack.CurrentViewModel.Value);
			Assert.NotSame(notebook, switchedOff);
			Assert.True(switchedOff.PowerOnCommand.CanExecute.Value);
		}

		[Fact]
		public void PowerOnWaitsForTheServerAndPicksTheVideoForTheDevice()
		{
			var stack = Stack();
			var config = GlobalConfiguration.Instance.ConnectServer;
			try {
				// The video is chosen when the switched-off notebook is built, i.e. on power off.
				foreach (var (mobile, headset, file) in new[] {
					(false, true, "tutorial_vr.mp4"),
					(true, true, "tutorial_mobile.mp4"),
					(false, false, "tutorial_mobile.mp4") }) {
					// Each round powers on, sets the platform values, and powers off so the next
					// InactiveNotebook is built with them. The statics are then reset before
					// powering on again. For example, mobile false with headset true still yields
					// the VR video even though power on runs as mobile with no headset.
					PowerOn(stack);
					Application.isMobilePlatform = mobile;
					VRDevice.isPresent = headset;
					SwitchedOff(stack);
					Application.isMobilePlatform = true;
					VRDevice.isPresent = false;
					Assert.Equal(VideoURL(file), PowerOn(stack).VideoPlayer.VideoURL);
				}

				// With offline simulation on and reachability false, a power on must stay pending.
				config.SimulateOfflineEnvironment.Set(true);
				TestLoop.PumpUntil(() => !NetworkStatus.IsServerReachable.Value);
				var notebook = SwitchedOff(stack);
				TestLoop.Run(() => notebook.PowerOnCommand.Execute());
				// A list asked for after the power on comes back, and the notebook still waits.
				TestLoop.Await(Remoting.Call<GetVideoInfosResponse>(new GetVideoInfosRequest { Category = VideoCategory.NotebookTutorial }));
				// The switched-off notebook is still current, so the power on waits on
				// reachability rather than on the next list response.
				Assert.Same(notebook, stack.CurrentViewModel.Value);
				// Switching the simulation off lets the pending power on finish and show the
				// tutorial.
				config.SimulateOfflineEnvironment.Set(false);
				TestLoop.PumpUntil(() => stack.CurrentViewModel.Value is NotebookTutorial);
			}
			finally {
				config.SimulateOfflineEnvironment.Set(false);
				Application.isMobilePlatform = true;
				VRDevice.isPresent = false;
			}
		}

		/// <summary>The first 24 bytes of a PNG: signature and IHDR with the size.</summary>
		static byte[] Png(int width, int height)
		{
			var bytes = new byte[24];
			new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A, 0, 0, 0, 13, (byte)'I', (byte)'H', (byte)'D', (byte)'R' }.CopyTo(bytes, 0);
			// BitConverter writes in the machine's byte order. On a little-endian machine the
			// reversals give the big-endian order that PNG uses, so width 41 is stored as 00 00 00
			// 29.
			BitConverter.GetBytes(width).CopyTo(bytes, 16);
			BitConverter.GetBytes(height).CopyTo(bytes, 20);
			Array.Reverse(bytes, 16, 4);
			Array.Reverse(bytes, 20, 4);
			return bytes;
		}

		[Fact]
		public void LongClickSetsTheNewestGalleryImageAsNotebookBackground()
		{
			var stack = Stack();
			var gallery = Directory.CreateDirectory(Path.Combine(TestEnv.PersistentPath, "Gallery")).FullName;
			var older = Path.Combine(gallery, "older.png");
			var newest = Path.Combine(gallery, "newest.png");
			File.WriteAllBytes(older, Png(30, 20));
			File.WriteAllBytes(newest, Png(41, 17));
			// The two write times differ, so the newest image is found by write time and not by
			// name.
			File.SetLastWriteTimeUtc(older, DateTime.UtcNow.AddMinutes(-5));
			File.SetLastWriteTimeUtc(newest, DateTime.UtcNow.AddMinutes(-1));

			var notebook = SwitchedOff(stack);
			TestLoop.Run(() => notebook.LongClickCommand.Execute());
			// The texture loads asynchronously, and width 41 marks the newest image as applied.
			// Its bytes must also be copied to NotebookBackground.FilePath.
			TestLoop.PumpUntil(() => notebook.BackgroundTexture.Value?.width == 41);
			Assert.Equal(17, notebook.BackgroundTexture.Value.height);
			Assert.Equal(File.ReadAllBytes(newest), File.ReadAllBytes(NotebookBackground.FilePath));
			// Still usable: a newer image replaces it again.
			File.WriteAllBytes(older, Png(8, 9));
			TestLoop.Run(() => notebook.LongClickCommand.Execute());
			TestLoop.PumpUntil(() => notebook.BackgroundTexture.Value.width == 8);
		}

		/// <summary>
		/// Builds a player for a fixed URL on the loop thread. autoPlay decides whether playback
		/// starts at once.
		/// </summary>
		static VideoPlayer Player(bool autoPlay) => TestLoop.Run(() => new VideoPlayer.Builder().Build("http://video", autoPlay));

		/// <summary>Which of play, pause and force load is shown.</summary>
		static (bool play, bool pause, bool forceLoad) Shown(VideoPlayer player) =>
			(player.PlayButton.IsVisible.Value, player.PauseButton.IsVisible.Value, player.ForceLoadButton.IsVisible.Value);

		[Fact]
		public void VideoPlayerPlaysOnWifiOrOnceForcedAndFollowsPlayPause()
		{
			try {
				// On a local area network, auto play starts at once and shows only pause. Pause
				// and play toggle IsPlaying and which button is visible.
				Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
				TestLoop.Pump();
				var player = Player(true);
				Assert.True(player.IsPlaying.Value);
				Assert.Equal((false, true, false), Shown(player));
				TestLoop.Run(() => player.PauseButton.ClickCommand.Execute());
				Assert.False(player.IsPlaying.Value);
				Assert.Equal((true, false, false), Shown(player));
				TestLoop.Run(() => player.PlayButton.ClickCommand.Execute());
				Assert.True(player.IsPlaying.Value);
				Assert.Equal((false, true, false), Shown(player));

				// Without autoPlay, the player waits with only play shown.
				var waiting = Player(false);
				Assert.False(waiting.IsPlaying.Value);
				Assert.Equal((true, false, false), Shown(waiting));

				// On carrier data, HasWIFI turns false, so auto play is held back and only force
				// load is shown. Clicking it starts playback.
				Application.internetReachability = NetworkReachability.ReachableViaCarrierDataNetwork;
				TestLoop.PumpUntil(() => !NetworkStatus.HasWIFI.Value);
				var blocked = Player(true);
				Assert.False(blocked.IsPlaying.Value);
				Assert.Equal((false, false, true), Shown(blocked));
				TestLoop.Run(() => blocked.ForceLoadButton.ClickCommand.Execute());
				Assert.True(blocked.IsPlaying.Value);
				Assert.Equal((false, true, false), Shown(blocked));
			}
			finally {
				Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
			}
		}
	}
}

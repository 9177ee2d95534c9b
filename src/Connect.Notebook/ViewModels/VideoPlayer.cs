/*
 * Builds a video player view model whose play, pause and force-load buttons follow reactive state.
 * Playback is allowed by WIFI or by pressing force loading. Clicks set an isPlaying property, and
 * one combined subscription shows only the buttons that fit the current state.
 */
using Connect.GUISupport;
using Connect.GUISupport.FormElements;
using Connect.Networking;
using Connect.Utilities.ExtensionMethods.Reactive;
using UniRx;

namespace Connect.Notebook.ViewModels
{
	public class VideoPlayer : ViewModel
	{
		public string VideoURL { get; }
		public IReadOnlyReactiveProperty<bool> IsPlaying { get; }
		public FormElementButton PlayButton { get; }
		public FormElementButton PauseButton { get; }
		public FormElementLabelButton ForceLoadButton { get; }
		public IReadOnlyReactiveProperty<string> LoadingLocalizedText { get; }
		public IReadOnlyReactiveProperty<string> WIFILocalizedText { get; }

		public VideoPlayer(
			string videoURL,
			IReadOnlyReactiveProperty<bool> isPlaying,
			FormElementButton playButton,
			FormElementButton pauseButton,
			FormElementLabelButton forceLoadButton,
			IReadOnlyReactiveProperty<string> loadingLocalizedText,
			IReadOnlyReactiveProperty<string> wifiLocalizedText)
		{
			VideoURL = videoURL;
			IsPlaying = isPlaying;
			PlayButton = playButton;
			PauseButton = pauseButton;
			ForceLoadButton = forceLoadButton;
			LoadingLocalizedText = loadingLocalizedText;
			WIFILocalizedText = wifiLocalizedText;
		}

		internal class Builder
		{
			public VideoPlayer Build(string videoURL, bool autoPlay = true)
			{
				var isPlaying = new ReactiveProperty<bool>(false);
				var playButton = new FormElementButton();
				var pauseButton = new FormElementButton();
				var forceLoadButton = new FormElementLabelButton("Force Loading");
				var loadingLocalizedText = new ReactiveProperty<string>("Loading ...");
				var wifiLocalizedText = new ReactiveProperty<string>("You currently don't use a WIFI connection!");
				var forceLoadButtonPressed = new ReactiveProperty<bool>(false);

				// Playback permission is derived from the force-load flag and the device's WIFI
				// status.
				var allowedToPlayVideo = forceLoadButtonPressed.Or(NetworkStatus.HasWIFI);

				// Each permission value resets isPlaying. Granted with autoPlay true starts
				// playback, granted with autoPlay false leaves it paused, and withdrawn stops it.
				allowedToPlayVideo.Subscribe(allowed => isPlaying.Value = allowed && autoPlay);

				forceLoadButton.ClickCommand.Subscribe(() =>
				{
					// Nothing here resets the flag, so one press keeps force loading in effect for
					// this player.
					forceLoadButtonPressed.Value = true;					
				});

				playButton.ClickCommand.Subscribe(() => isPlaying.Value = true);
				pauseButton.ClickCommand.Subscribe(() => isPlaying.Value = false);

				// Reruns when either value changes. Without permission only the force-load button
				// shows; with permission, pause shows while playing and play shows while paused.
				isPlaying.CombineLatest(allowedToPlayVideo, (playing, allowed) => new {playing, allowed}).Subscribe(t =>
				{
					if (!t.allowed)
					{
						forceLoadButton.Show();
						playButton.Hide();
						pauseButton.Hide();
					}
					else
					{
						forceLoadButton.Hide();
						if (t.playing)
						{
							playButton.Hide();
							pauseButton.Show();
						}
						else
						{
							playButton.Show();
							pauseButton.Hide();
						}
					}
				});

				return new VideoPlayer(
					videoURL,
					isPlaying,
					playButton,
					pauseButton,
					forceLoadButton,
					loadingLocalizedText,
					wifiLocalizedText
				);
			}
		}
	}
}

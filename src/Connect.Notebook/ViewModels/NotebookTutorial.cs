/*
 * Builds the notebook's playing state: a video player for the given URL plus a power-off command
 * that takes the stack back to an inactive notebook.
 */
using Connect.GUISupport;
using Connect.GUISupport.FormElements;
using UniRx;

namespace Connect.Notebook.ViewModels
{
	public class NotebookTutorial : ViewModel
	{
		public VideoPlayer VideoPlayer { get; }
		public ReactiveCommand PowerOffCommand { get; }

		public NotebookTutorial(VideoPlayer videoPlayer, ReactiveCommand powerOffCommand)
		{
			VideoPlayer = videoPlayer;
			this.PowerOffCommand = powerOffCommand;
		}

		internal class Builder
		{
			[Zenject.Inject] private NotebookViewStack NotebookViewStack;
			[Zenject.Inject] private VideoPlayer.Builder VideoPlayerBuilder;
			[Zenject.Inject] private InactiveNotebook.Builder InactiveNotebookBuilder;

			public NotebookTutorial Build(string videoURL)
			{
				var videoPlayer = VideoPlayerBuilder.Build(videoURL);
				// Passes the builder method itself rather than a built notebook, leaving it to
				// CreateLoadCommand to decide when it runs.
				var powerOff = NotebookViewStack.CreateLoadCommand(InactiveNotebookBuilder.Build);
				return new NotebookTutorial(videoPlayer, powerOff);
			}
		}
	}
}

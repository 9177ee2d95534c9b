/*
 * Builds the powered-off notebook view model. It holds three things: a single-use power-on command
 * that loads a tutorial video into the notebook stack, the shared background texture, and a
 * command that lets the user pick a new background image. This builder and
 * NotebookTutorial.Builder each build the other's view model, so control passes back and forth
 * between them through NotebookViewStack.
 */
using System.Linq;
using Connect.Utilities;
using Connect.GUISupport;
using Connect.MediaGallery;
using Connect.Shared.ProtoMessages.Videos;
using Connect.Startup;
using Connect.Utilities.ExtensionMethods.Reactive;
using Connect.VideoGallery;
using UniRx;
using UnityEngine;
using UnityEngine.VR;
using Zenject;

namespace Connect.Notebook.ViewModels
{
	public class InactiveNotebook : ViewModel
	{

		public ReactiveCommand PowerOnCommand { get; }
		public IReadOnlyReactiveProperty<Texture2D> BackgroundTexture { get; }
		public ReactiveCommand LongClickCommand { get; }

		public InactiveNotebook(ReactiveCommand powerOnCommand, IReadOnlyReactiveProperty<Texture2D> backgroundTexture, ReactiveCommand longClickCommand)
		{
			this.PowerOnCommand = powerOnCommand;
			this.BackgroundTexture = backgroundTexture;
			this.LongClickCommand = longClickCommand;
		}

		internal class Builder
		{
			[Inject]
			private IVideoGalleryService VideoGalleryService;

			[Inject]
			private NotebookViewStack NotebookViewStack;

			[Inject]
			private NotebookTutorial.Builder NotebookTutorialBuilder;

			[Inject]
			private IMediaGalleryService MediaGalleryService;

			public InactiveNotebook Build()
			{
				// Both the default and the mobile branch choose the full mobile tutorial, and
				// mobile is tested first, so only a non-mobile platform with a VR device present
				// gets the VR version.
				var videoName = "Tutorial: Mobile Version (full)";

				if (Application.isMobilePlatform)
				{
					videoName = "Tutorial: Mobile Version (full)";
				}
				else if (VRDevice.isPresent)
				{
					videoName = "Tutorial: VR Version";
				}

				var startNotebookCommand = Command.CreateSingleUse(() =>
				{
					// First takes the first video list containing the chosen name and then
					// completes, so later gallery updates do not load the tutorial again; that
					// video's URL goes to the tutorial builder and the result is loaded.
					VideoGalleryService.Videos(VideoCategory.NotebookTutorial)
							.First(videos => videos.Any(video => video.Name == videoName))
							.Select(videos => videos.First(video => video.Name == videoName).Url)
							.Select(NotebookTutorialBuilder.Build)
							.Subscribe(NotebookViewStack.Load);
				});

				var backgroundImageCommand = Command.Create(() =>
				{
					// Each image picked from the media gallery updates the shared
					// NotebookBackground, whose Texture is what this view model exposes.
					MediaGalleryService.SelectSingleImage().Subscribe(NotebookBackground.UpdateFromFile);
				});
				return new InactiveNotebook(startNotebookCommand, NotebookBackground.Texture, backgroundImageCommand);
			}
		}
	}
}

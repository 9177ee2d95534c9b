/*
 * Builds the view model for the startup prompt that asks whether an optional media or home module
 * should load. The Builder picks the background, button labels and description from the app's
 * recommended setting, and the button commands store the user's choice in AppSettings before
 * signalling the decision. The media query reports through a local trigger that calls the caller's
 * callback, while the home query reports by completing
 * IWaitingContext.OnOptionalModuleQueryCompleted, whose completion invokes the callback. When no
 * prompt is needed a builder returns null and signals on the next frame.
 */
using System;
using Connect.DependencyInjection;
using Connect.GUISupport;
using Connect.Persistence.Entities;
using Connect.Settings;
using Connect.Translation;
using Connect.Utilities;
using Connect.Utilities.ExtensionMethods.Reactive;
using Connect.Utilities.Types;
using UniRx;
using UnityEngine;
using Zenject;

namespace Connect.Startup.ViewModels
{
	public class OptionalModuleLoadingQueryFormElements
	{
		/// <summary>
		/// Pairs a translated label with the command the view binds to the button.
		/// </summary>
		public class ButtonFormElement
		{
			public string Text { get; }
			public ReactiveCommand Button { get; }

			public ButtonFormElement(string text, ReactiveCommand button)
			{
				Text = text;
				Button = button;
			}
		}
	}

	/// <summary>
	/// Plain holder of what the prompt view shows; all values are fixed at construction.
	/// </summary>
	public class OptionalModuleLoadingQuery : ViewModel
	{
		public OptionalModuleLoadingQuery(IObservable<Texture2D> backgroundTexture, OptionalModuleLoadingQueryFormElements.ButtonFormElement yesButton, OptionalModuleLoadingQueryFormElements.ButtonFormElement noButton, string descriptionLocalizedText)
		{
			BackgroundTexture = backgroundTexture;
			YesButton = yesButton;
			NoButton = noButton;
			DescriptionLocalizedText = descriptionLocalizedText;
		}

		public IObservable<Texture2D> BackgroundTexture { get; }
		public OptionalModuleLoadingQueryFormElements.ButtonFormElement YesButton { get; }
		public OptionalModuleLoadingQueryFormElements.ButtonFormElement NoButton { get; }
		public string DescriptionLocalizedText { get; }

		[Obsolete("Use IWaitingContext.OnOptionalModuleQueryCompleted instead")]
		public static IObservable<Unit> Yieldable => yieldable;

		[Obsolete("Use IWaitingContext.OnOptionalModuleQueryCompleted instead")]
		static Subject<Unit> yieldable = new Subject<Unit>();

		public class Builder
		{
			/// <summary>
			/// Resolved from the injector when the builder is constructed.
			/// </summary>
			[Inject] AppSettings AppSettings = Injector.Resolve<AppSettings>();
			[Inject] IWaitingContext WaitContext = Injector.Resolve<IWaitingContext>();

			public OptionalModuleLoadingQuery BuildMediaLoadingQueryVM(bool enabled, Action onDecisionMade)
			{
				var decisionMade = new Trigger(false);
				// onDecisionMade runs each time decisionMade is executed, which every path below
				// does.
				decisionMade.Subscribe(_ => onDecisionMade());

				if (!enabled) {
					// Deferred to the next frame so the callback fires after this method has
					// returned its null.
					Observable.NextFrame().Subscribe(_ => decisionMade.Execute());
					return null;
				}

				// When the recommendation is NEVER the prompt becomes an info screen: both buttons
				// read Ok, one stores NEVER and the other leaves the setting unchanged.
				if (AppSettings.RecommendedEnableLoadLevelMedia.Value == LoadLevelLoadType.NEVER) {
					var backgroundTexture = OptionalModuleNotLoadingInfoBackground.Texture;
					var yes = Command.Create(() =>
					{
						AppSettings.LoadLevelMedia.Value = LoadLevelLoadType.NEVER;
						decisionMade.Execute();
					});
					var yesButton = new OptionalModuleLoadingQueryFormElements.ButtonFormElement(Translator.tr("Startup.OptionalModuleLoadingQuery.Ok"), yes);
					var no = Command.Create(false, () =>
					{
						decisionMade.Execute();
					});
					var noButton = new OptionalModuleLoadingQueryFormElements.ButtonFormElement(Translator.tr("Startup.OptionalModuleLoadingQuery.Ok"), no);
					var descriptionLocalizedText = Translator.tr("Startup.OptionalModuleLoadingQuery.OptionalModulesNotLoadedDescription");
					return new OptionalModuleLoadingQuery(backgroundTexture, yesButton, noButton, descriptionLocalizedText);
				}

				{
					var backgroundTexture = MediaLoadingQueryBackground.Texture;
					var yes = Command.Create(() =>
					{
						AppSettings.LoadLevelMedia.Value = LoadLevelLoadType.ALWAYS;
						decisionMade.Execute();
					});
					var yesButton = new OptionalModuleLoadingQueryFormElements.ButtonFormElement(Translator.tr("Startup.OptionalModuleLoadingQuery.YesButton"), yes);
					var no = Command.Create(() =>
					{
						AppSettings.LoadLevelMedia.Value = LoadLevelLoadType.NEVER;
						decisionMade.Execute();
					});
					var noButton = new OptionalModuleLoadingQueryFormElements.ButtonFormElement(Translator.tr("Startup.OptionalModuleLoadingQuery.NoButton"), no);
					var descriptionLocalizedText = Translator.tr("Startup.OptionalModuleLoadingQuery.MediaDescription");
					return new OptionalModuleLoadingQuery(backgroundTexture, yesButton, noButton, descriptionLocalizedText);
				}
			}

			public OptionalModuleLoadingQuery BuildHomeLoadingQueryVM(bool enabled, Action onDecisionMade)
			{
				// onDecisionMade is tied to completion, not to values, so it runs when the subject
				// completes; with the Subject in WaitingContext that happens only once, and a
				// later subscriber is completed at once.
				WaitContext.OnOptionalModuleQueryCompleted.Subscribe(_ => { }, () => onDecisionMade());

				// Unlike the media query, a NEVER recommendation skips the prompt entirely instead
				// of showing an info screen.
				if (!enabled || AppSettings.RecommendedEnableLoadLevelHome.Value == LoadLevelLoadType.NEVER) {
					Observable.NextFrame().Subscribe(_ => WaitContext.OnOptionalModuleQueryCompleted.OnCompleted());
					return null;
				}

				var backgroundTexture = HomeLoadingQueryBackground.Texture;
				var yes = Command.Create(() =>
				{
					AppSettings.LoadLevelHome.Value = LoadLevelLoadType.ALWAYS;
					WaitContext.OnOptionalModuleQueryCompleted.OnCompleted();
				});
				var yesButton = new OptionalModuleLoadingQueryFormElements.ButtonFormElement(Translator.tr("Startup.OptionalModuleLoadingQuery.YesButton"), yes);
				var no = Command.Create(() =>
				{
					AppSettings.LoadLevelHome.Value = LoadLevelLoadType.NEVER;
					WaitContext.OnOptionalModuleQueryCompleted.OnCompleted();
				});
				var noButton = new OptionalModuleLoadingQueryFormElements.ButtonFormElement(Translator.tr("Startup.OptionalModuleLoadingQuery.NoButton"), no);
				var descriptionLocalizedText = Translator.tr("Startup.OptionalModuleLoadingQuery.HomeDescription");
				return new OptionalModuleLoadingQuery(backgroundTexture, yesButton, noButton, descriptionLocalizedText);
			}
		}
	}
}

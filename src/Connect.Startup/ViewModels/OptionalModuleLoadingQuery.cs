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

namespace Connect.Startup.ViewModels
{
	public class OptionalModuleLoadingQueryFormEelemnts
	{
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
	/// View model for a two-button prompt shown over a background image.
	/// </summary>
	public class OptionalModuleLoadingQuery : ViewModel
	{
		public OptionalModuleLoadingQuery(IObservable<Texture2D> backgrounTexture, OptionalModuleLoadingQueryFormEelemnts.ButtonFormElement yesButton, OptionalModuleLoadingQueryFormEelemnts.ButtonFormElement noButton, string descriptionLocalizedText)
		{
			BackgroundTexture = backgrounTexture;
			YesButton = yesButton;
			NoButton = noButton;
			DescriptionLocalizedText = descriptionLocalizedText;
		}

		public IObservable<Texture2D> BackgroundTexture { get; }
		public OptionalModuleLoadingQueryFormEelemnts.ButtonFormElement YesButton { get; }
		public OptionalModuleLoadingQueryFormEelemnts.ButtonFormElement NoButton { get; }
		public string DescriptionLocalizedText { get; }

		[Obsolete("UserAuthorization IWaitContext.OnOptionalModuleQueryCompleted instead")]
		public static IObservable<Unit> Yieldable => yieldable;

		[Obsolete("UserAuthorization IWaitContext.OnOptionalModuleQueryCompleted instead")]
		static Subject<Unit> yieldable = new Subject<Unit>();

		public class Builder
		{
			[Inject] AppSettings AppSettings = Injector.Resolve<AppSettings>();
			[Inject] IWaitingContext WaitContext = Injector.Resolve<IWaitingContext>();

			/// <summary>
			/// Returns null when no prompt should be shown. In that case onDecisionMade still runs,
			/// one frame later.
			/// </summary>
			public OptionalModuleLoadingQuery BuildMediaLoadingQueryVM(bool enabled, Action onDecisionMade)
			{
				// One-shot signal. Every path ends by executing it so that onDecisionMade runs.
				var disposer = new Trigger(false);
				disposer.Subscribe(_ => onDecisionMade());

				if (!enabled) {
					// Deferred to the next frame so the caller receives null before onDecisionMade
					// runs.
					Observable.NextFrame().Subscribe(_ => disposer.Execute());
					return null;
				}

				// When the recommendation is NEVER, the prompt is only a notice. Both buttons read
				// Ok and neither asks the user to choose.
				if (AppSettings.RecommendedEnableLoadLevelMedia.Value == LoadLevelLoadType.NEVER) {
					var backgrounTexture = OptionalModuleNotLoadingInfoBackground.Texture;
					var yes = Command.Create(() =>
					{
						AppSettings.LoadLevelMedia.Value = LoadLevelLoadType.NEVER;
						disposer.Execute();
					});
					var yesButton = new OptionalModuleLoadingQueryFormEelemnts.ButtonFormElement(Translator.tr("Startup.OptionalModuleLoadingQuery.Ok"), yes);
					var no = Command.Create(false, () =>
					{
						disposer.Execute();
					});
					var noButton = new OptionalModuleLoadingQueryFormEelemnts.ButtonFormElement(Translator.tr("Startup.OptionalModuleLoadingQuery.Ok"), no);
					var descriptionLocalizedText = Translator.tr("Startup.OptionalModuleLoadingQuery.OptionalModulesNotLoadedDescription");
					return new OptionalModuleLoadingQuery(backgrounTexture, yesButton, noButton, descriptionLocalizedText);
				}

				{
					var backgrounTexture = MediaLoadingQueryBackground.Texture;
					// Yes stores ALWAYS and No stores NEVER; both then release the caller.
					var yes = Command.Create(() =>
					{
						AppSettings.LoadLevelMedia.Value = LoadLevelLoadType.ALWAYS;
						disposer.Execute();
					});
					var yesButton = new OptionalModuleLoadingQueryFormEelemnts.ButtonFormElement(Translator.tr("Startup.OptionalModuleLoadingQuery.YesButton"), yes);
					var no = Command.Create(() =>
					{
						AppSettings.LoadLevelMedia.Value = LoadLevelLoadType.NEVER;
						disposer.Execute();
					});
					var noButton = new OptionalModuleLoadingQueryFormEelemnts.ButtonFormElement(Translator.tr("Startup.OptionalModuleLoadingQuery.NoButton"), no);
					var descriptionLocalizedText = Translator.tr("Startup.OptionalModuleLoadingQuery.MediaDescription");
					return new OptionalModuleLoadingQuery(backgrounTexture, yesButton, noButton, descriptionLocalizedText);
				}
			}

			/// <summary>
			/// Unlike the media query, this one signals through the shared WaitContext subject.
			/// onDecisionMade runs only when that subject completes; OnNext values are ignored.
			/// </summary>
			public OptionalModuleLoadingQuery BuildHomeLoadingQueryVM(bool enabled, Action onDecisionMade)
			{
				WaitContext.OnOptionalModuleQueryCompleted.Subscribe(_ => { }, () => onDecisionMade());

				if (!enabled || AppSettings.RecommendedEnableLoadLevelHome.Value == LoadLevelLoadType.NEVER) {
					// Deferred to the next frame so the caller receives null before the completion
					// fires.
					Observable.NextFrame().Subscribe(_ => WaitContext.OnOptionalModuleQueryCompleted.OnCompleted());
					return null;
				}

				var backgrounTexture = HomeLoadingQueryBackground.Texture;
				var yes = Command.Create(() =>
				{
					AppSettings.LoadLevelHome.Value = LoadLevelLoadType.ALWAYS;
					// Completing the shared subject ends the query for every subscriber, and a
					// second completion has no effect.
					WaitContext.OnOptionalModuleQueryCompleted.OnCompleted();
				});
				var yesButton = new OptionalModuleLoadingQueryFormEelemnts.ButtonFormElement(Translator.tr("Startup.OptionalModuleLoadingQuery.YesButton"), yes);
				var no = Command.Create(() =>
				{
					AppSettings.LoadLevelHome.Value = LoadLevelLoadType.NEVER;
					WaitContext.OnOptionalModuleQueryCompleted.OnCompleted();
				});
				var noButton = new OptionalModuleLoadingQueryFormEelemnts.ButtonFormElement(Translator.tr("Startup.OptionalModuleLoadingQuery.NoButton"), no);
				var descriptionLocalizedText = Translator.tr("Startup.OptionalModuleLoadingQuery.HomeDescription");
				return new OptionalModuleLoadingQuery(backgrounTexture, yesButton, noButton, descriptionLocalizedText);
			}
		}
	}

	class InjectAttribute : Attribute
	{
	}
}

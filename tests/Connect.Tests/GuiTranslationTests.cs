/*
 * Checks GUI support and translation. It covers the JSON translator following the selected
 * language, ViewStack loading, stacking and disposing view models, and load commands. It also
 * covers dropdowns bound to reactive properties and enums, and texture loading from files and
 * Resources. Page and Dialog record their own disposal so asserts can see when ViewStack disposes
 * them. The language setting is global and restored in finally.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Connect.DependencyInjection;
using Connect.GUISupport;
using Connect.GUISupport.FormElements;
using LoadLevelLoadType = Connect.Persistence.Entities.LoadLevelLoadType;
using Connect.Settings;
using Connect.Translation;
using Connect.TranslationImpl;
using Connect.Utilities.ExtensionMethods.Reactive;
using UniRx;
using UnityEngine;
using Xunit;

namespace Connect.Tests
{
	public class GuiTranslationTests
	{
		class Page : ViewModel
		{
			public bool IsDisposed;
			public override void Dispose()
			{
				IsDisposed = true;
				base.Dispose();
			}
		}

		/// <summary>
		/// As a StackedViewModel it is pushed on top of the current view model instead of replacing
		/// it, as the stack test shows.
		/// </summary>
		class Dialog : StackedViewModel
		{
			public bool IsDisposed;
			public override void Dispose()
			{
				IsDisposed = true;
				base.Dispose();
			}
		}

		[Fact]
		public void JsonTranslator_FollowsSelectedLanguage_MissingKeysAndOpaqueKeysComeBackAsKeys()
		{
			var language = Injector.Resolve<AppSettings>().SelectedLanguage;
			var before = language.Value;
			try {
				language.Value = "English";
				// Initialized after the language is set, so the first lookups below use English.
				JsonTranslator.Initialize();

				Assert.Equal("Yes", Translator.tr("Global.Yes"));
				// A missing key comes back as the key itself.
				Assert.Equal("No.Such.Key", Translator.tr("No.Such.Key"));
				// Arguments are still formatted into the returned key text.
				Assert.Equal("No.Such.Key 7 x", Translator.tr("No.Such.Key {0} {1}", 7, "x"));
				// English comes first, which is the language a missing language file falls back
				// to.
				Assert.Equal(new[] { "English", "Deutsch" }, Translator.Provider.SupportedLanguages);

				// rtr gives a value that updates when the language changes; tr2 with R.R51 returns
				// "R.R51" in every language.
				var yes = Translator.rtr("Global.Yes");
				var opaque = Translator.tr2(R.R51);
				var seen = new List<string>();
				yes.Subscribe(seen.Add);
				Assert.Equal("R.R51", opaque.Value);

				language.Value = "Deutsch";
				Assert.Equal("Ja", yes.Value);
				Assert.Equal("R.R51", opaque.Value);
				Assert.Equal("Nein", Translator.tr("Global.No"));

				// A language without a file falls back to the first supported one.
				language.Value = "Klingon";
				// Yes at subscription, Ja for Deutsch, then Yes again for the fallback to English.
				Assert.Equal(new[] { "Yes", "Ja", "Yes" }, seen);
			} finally {
				language.Value = before;
			}
		}

		[Fact]
		public void ViewStack_LoadReplacesAndDisposes_StackedPushes_NullAndClear()
		{
			var stack = new ViewStack("Test");
			var shown = new List<ViewModel>();
			// Receives the initial null and then every current view model.
			stack.CurrentViewModel.Subscribe(shown.Add);

			var first = new Page();
			var subscription = new BooleanDisposable();
			stack.Load(first);
			// Ties the subscription to the page's lifetime, so disposing the page disposes it too.
			subscription.DisposeWith(first);
			var dialog = new Dialog();
			stack.Load(dialog);
			Assert.False(first.IsDisposed);
			// Loading null is ignored: nothing is emitted and the dialog stays current.
			stack.Load(null);
			Assert.Same(dialog, stack.CurrentViewModel.Value);

			var second = new Page();
			// Loading a page that is not stacked disposes everything on the stack: the first page,
			// its tied subscription and the dialog.
			stack.Load(second);
			Assert.True(first.IsDisposed);
			Assert.True(subscription.IsDisposed);
			Assert.True(dialog.IsDisposed);
			Assert.False(second.IsDisposed);

			// Added after disposal: disposed at once.
			var late = new BooleanDisposable();
			late.DisposeWith(first);
			Assert.True(late.IsDisposed);

			// Clear disposes the current view model and sets the current value to null.
			stack.Clear();
			Assert.True(second.IsDisposed);
			// Compared by reference; there is no entry for the ignored Load(null).
			Assert.Equal<object>(new object[] { null, first, dialog, second, null }, shown, ReferenceEqualityComparer.Instance);
		}

		[Fact]
		public void ViewStack_LoadCommand_BuildsANewViewModelPerExecution_WhileItCanExecute()
		{
			var stack = new ViewStack("Test");
			var canExecute = new ReactiveProperty<bool>(false);
			var built = new List<Page>();
			var command = stack.CreateLoadCommand(() => { var page = new Page(); built.Add(page); return page; }, canExecute);

			// While canExecute is false, Execute neither calls the factory nor loads anything.
			command.Execute();
			Assert.Empty(built);
			Assert.Null(stack.CurrentViewModel.Value);

			canExecute.Value = true;
			command.Execute();
			// Each execution calls the factory again, and loading the second page disposes the
			// first.
			command.Execute();
			Assert.Equal(2, built.Count);
			Assert.NotSame(built[0], built[1]);
			Assert.True(built[0].IsDisposed);
			Assert.Same(built[1], stack.CurrentViewModel.Value);
		}

		[Fact]
		public void Dropdown_ContentFollowsSelection_FromEnumKeepsPropertyAndSelectionInStep()
		{
			// Index 1 selects "b" at once.
			var dropdown = new FormElementDropdown(new[] { "a", "b", "c" }, 1);
			var contents = new List<string>();
			dropdown.Content.Subscribe(contents.Add);
			dropdown.SelectedOption.Value = 2;
			// An index outside the options gives null content.
			dropdown.SelectedOption.Value = 5;
			Assert.Equal(new[] { "b", "c", null }, contents);

			var options = new ReactiveProperty<string[]>(new[] { "low", "high" });
			var quality = new ReactiveProperty<int>(1);
			// Bound to both properties: content follows the selected index and any change of the
			// options array.
			var bound = new FormElementDropdown(options, quality);
			Assert.Equal("high", bound.Content.Value);
			options.Value = new[] { "niedrig", "hoch" };
			Assert.Equal("hoch", bound.Content.Value);

			var level = new ReactiveProperty<LoadLevelLoadType>(LoadLevelLoadType.Normal);
			// Five enum values as options, with Normal at index 2; the content is the translation
			// of FormElementDropdownEnum plus the value's name.
			var levels = FormElementDropdown.FromEnum(level);
			Assert.Equal(5, levels.Options.Value.Length);
			Assert.Equal(Translator.tr("FormElementDropdownEnum.Normal"), levels.Content.Value);
			Assert.Equal(2, levels.SelectedOption.Value);

			// Selection and enum property stay in step both ways: index 4 sets ALWAYS, and setting
			// NEVER moves the index to 0.
			levels.SelectedOption.Value = 4;
			Assert.Equal(LoadLevelLoadType.ALWAYS, level.Value);
			level.Value = LoadLevelLoadType.NEVER;
			Assert.Equal(0, levels.SelectedOption.Value);
			Assert.Equal(Translator.tr("FormElementDropdownEnum.NEVER"), levels.Content.Value);
		}

		[Fact]
		public void TextureUtils_LoadsPngFromFileUrl_JpgFromResources_FailsOnOtherData()
		{
			var folder = Path.Combine(TestEnv.PersistentPath, "texture test");
			Directory.CreateDirectory(folder);
			var png = Path.Combine(folder, "photo.png");
			// A real PNG copied into a folder whose name contains a space, loaded through its file
			// URL.
			File.Copy(Path.Combine(TestEnv.DataPath, "Resources/DefaultTextures/default_background_phone_mobile.png"), png, true);
			var text = Path.Combine(folder, "note.png");
			// Text under a .png name, so the failure has to come from checking the content rather
			// than the file name.
			File.WriteAllText(text, "not an image");

			Texture2D fromFile = null, fromAsset = null;
			Exception error = null;
			// All three loads are started in one step; the wait below needs all three results.
			TestLoop.Run(() => {
				TextureUtils.LoadFromURL(png.ToURL()).Subscribe(t => fromFile = t);
				TextureUtils.LoadFromAsset("DefaultTextures/splashscreen_English_pc").Subscribe(t => fromAsset = t);
				TextureUtils.LoadFromURL(text.ToURL()).Subscribe(_ => { }, e => error = e);
			});
			TestLoop.PumpUntil(() => fromFile != null && fromAsset != null && error != null);

			Assert.Equal((16, 16), (fromFile.width, fromFile.height));
			Assert.Equal((32, 18), (fromAsset.width, fromAsset.height));
			Assert.Contains("not a PNG or JPG", error.Message);
		}
	}
}

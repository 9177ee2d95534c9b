/*
 * Drives the account-creation screens end to end against the in-process test server. Each test
 * resolves view models through the injector, changes their reactive fields and commands inside
 * TestLoop.Run, then pumps the loop until the expected state appears. Server.State exposes the
 * issued activation codes and the stored accounts, so a test can type the right or a wrong code
 * and check what the server kept. Several tests change shared state, such as the phone plugin's
 * number or the code lifetime, inside try/finally so later tests see the defaults again.
 */
using System;
using System.Linq;
using Connect.Account.Internal;
using Connect.Account.ViewModels;
using Connect.Common.Interfaces;
using Connect.Crypto;
using Connect.DependencyInjection;
using Connect.GUISupport;
using Connect.NativePluginInteraction.Messages;
using Connect.NativePluginInteraction.Plugins;
using Connect.Networking;
using Connect.ScreenSpace;
using Connect.Settings;
using Connect.Translation;
using Connect.UnityBridge.Provider;
using ConnectServer;
using UniRx;
using UnityEngine;
using Xunit;

namespace Connect.Tests
{
	public class AccountTests
	{
		static ConnectServerApp Server => ServerFixture.Server;
		/// <summary>
		/// Shared with the startup fixture; Start replaces its Progress subject so each run begins
		/// a fresh asset load that has not yet completed.
		/// </summary>
		readonly StartupFixture.AssetBundleProvider assets = StartupFixture.Assets;
		readonly ScreenSpaceViewStack stack;
		readonly AppSettings settings;

		public AccountTests()
		{
			StartupFixture.Start();
			stack = TestLoop.Run(Injector.Resolve<ScreenSpaceViewStack>);
			settings = TestLoop.Run(Injector.Resolve<AppSettings>);
			// Once loaded, the stack shows the first query; loading a screen before that would be replaced by it.
			TestLoop.PumpUntil(() => settings.SettingsAreLoaded.Value);
		}

		/// <summary>
		/// Null once the stack has no screen left, which is what AssertAccountCreated waits for.
		/// </summary>
		ViewModel Current => stack.CurrentViewModel.Value;

		/// <summary>The account module's part of StartupScript.Start, with a new run of the asset loading.</summary>
		void Start()
		{
			// A new subject each time: an earlier run's subject may already be completed, and a
			// completed subject would end the new load at once for any new subscriber.
			assets.Progress = new Subject<PrefabLoadingProgress>();
			// Single also fails the test if the pre-login initializers hold no Initializer or more
			// than one.
			Injector.ResolveAll<IInitializePreLogin>().OfType<Initializer>().Single().Initialize();
		}

		/// <summary>
		/// Building and loading run on the loop so that the stack shows the returned view model as
		/// Current.
		/// </summary>
		AccountCreation OpenAccountCreation() => TestLoop.Run(() => {
			var vm = Injector.Resolve<AccountCreation.Builder>().Build();
			stack.Load(vm);
			return vm;
		});

		/// <summary>
		/// Executes the command, then fails unless the screen now on top is of type T, which is
		/// returned for the next steps.
		/// </summary>
		T Click<T>(ReactiveCommand command) where T : ViewModel
		{
			TestLoop.Run(() => command.Execute());
			return Assert.IsType<T>(Current);
		}

		/// <summary>
		/// Eight random digits after 151, for example 15112345678, so each run registers a number
		/// the server has not seen; Next excludes its upper bound, so the random part stays below
		/// 99999999.
		/// </summary>
		static string NewNumber() => "151" + new System.Random().Next(10000000, 99999999);

		/// <summary>
		/// Success takes three things: the stack closed every screen, the app remembers a login,
		/// and the server holds an active account for the session.
		/// </summary>
		void AssertAccountCreated()
		{
			TestLoop.PumpUntil(() => Current == null);
			Assert.True(settings.WasLoggedInBefore.Value);
			Assert.NotNull(Server.State.ActiveAccount(ServerSession.ID));
		}

		[Fact]
		public void StartPage_ShownOnceLoadingCompletes_CreateOpensAccountCreation_LoginCannotExecute()
		{
			TestLoop.Run(() => {
				// With false the start page is the first screen; the submit test shows that true
				// skips it.
				settings.WasLoggedInBefore.Value = false;
				Start();
			});
			// A progress step alone must not show the start page; only completion of the load
			// does.
			TestLoop.Run(() => assets.Progress.OnNext(new PrefabLoadingProgress { NextPrefabToLoad = "Room" }));
			TestLoop.Pump(5);
			Assert.IsNotType<StartPage>(Current);

			TestLoop.Run(assets.Progress.OnCompleted);
			TestLoop.PumpUntil(() => Current is StartPage);
			var startPage = (StartPage)Current;
			// No account exists yet in this flow, so login stays disabled.
			Assert.False(startPage.LoginCommand.CanExecute.Value);
			Click<AccountCreation>(startPage.CreateAccountCommand);
		}

		[Fact]
		public void ByPhone_Form_CountryPrefix_LeadingZeros_SubmitNeedsNumber_DeviceNumber_Rank_Links_Switches()
		{
			// The device number is set before the screen is built and cleared right after, yet the
			// asserts below still see it, so the form takes it over when built; the finally keeps
			// other tests' forms empty.
			var phone = TestLoop.Run(Injector.Resolve<AndroidPhonePlugin>);
			phone.PhoneNumber = "+4315112345678";
			AccountCreation vm;
			try {
				vm = OpenAccountCreation();
			} finally {
				phone.PhoneNumber = null;
			}
			// The number +4315112345678 is split into the country of its +43 code and the rest of
			// the number.
			Assert.Equal("Austria", vm.Country.Content.Value);
			Assert.Equal("+43", vm.PhoneNumberPrefix.Value);
			Assert.Equal("15112345678", vm.PhoneNumber.Text.Value);

			TestLoop.Run(() => {
				vm.Country.SelectedOption.Value = Array.IndexOf(vm.Country.Options.Value, "Germany");
				vm.PhoneNumber.Text.Value = "";
			});
			Assert.Equal("+49", vm.PhoneNumberPrefix.Value);
			Assert.False(vm.SubmitButton.IsEnabled.Value);
			// Leading zeros are dropped from the typed number, leaving 151, which is enough to
			// enable submit.
			TestLoop.Run(() => vm.PhoneNumber.Text.Value = "00151");
			Assert.Equal("151", vm.PhoneNumber.Text.Value);
			Assert.True(vm.SubmitButton.IsEnabled.Value);

			// The rank text is a stream; Take(1) waits for its first value, which must equal the
			// rank the server hands out next.
			Assert.Equal(Server.State.NextRank().ToString(), TestLoop.Await(vm.RankNumberText.Take(1)));

			TestLoop.Run(() => vm.ErrorLinkButton.ClickCommand.Execute());
			Assert.Equal("mailto: support@vendor.example", Application.LastOpenedURL);
			TestLoop.Run(() => vm.ToSLinkButton.ClickCommand.Execute());
			Assert.Equal(Translator.tr("Startup.RegisterScreen.ToSLink"), Application.LastOpenedURL);

			Click<AccountCreationByEmail>(vm.SwitchRegistrationModeButton.ClickCommand);
			Click<AccountCreationWithoutRegistration>(vm.SwitchNoRegistrationButton.ClickCommand);
		}

		[Fact]
		public void ByPhone_SubmitSendsNumberAndKeys_Countdown_WrongCode_SmsActivates_NextStartSkipsStartPage_TakenNumberShowsServerError()
		{
			var vm = OpenAccountCreation();
			var number = NewNumber();
			TestLoop.Run(() => {
				vm.Country.SelectedOption.Value = Array.IndexOf(vm.Country.Options.Value, "Austria");
				vm.PhoneNumber.Text.Value = number;
				vm.SubmitButton.ClickCommand.Execute();
			});
			TestLoop.PumpUntil(() => vm.ActivationCode.IsVisible.Value);
			Assert.False(vm.PhoneNumber.IsEnabled.Value);
			// Once the code is sent, the label gets a countdown suffix such as (4:59), and submit
			// stays disabled while it runs.
			TestLoop.PumpUntil(() => vm.SubmitButton.Text.Value.EndsWith(")"));
			Assert.Matches(@"\(4:\d+\)$", vm.SubmitButton.Text.Value);
			Assert.False(vm.SubmitButton.IsEnabled.Value);

			var code = Server.State.LastActivationCode("+43" + number);
			TestLoop.Run(() => {
				// Picks a code that surely differs from the issued one, so the server must reject
				// it.
				vm.ActivationCode.Text.Value = code == "000000" ? "000001" : "000000";
				vm.SubmitButton.ClickCommand.Execute();
			});
			TestLoop.PumpUntil(() => vm.StatusMessage.Value != "");
			Assert.Equal(Translator.tr("Startup.RegisterScreen.InvalidActivationCode"), vm.StatusMessage.Value);

			var sms = TestLoop.Run(Injector.Resolve<AndroidSMSPlugin>).IncomingSMS;
			// A different sender and text: the field must keep what was typed.
			TestLoop.Run(() => sms.OnNext(new SMSMessage { Address = "+4912345", Body = "Code 123456" }));
			Assert.NotEqual("123456", vm.ActivationCode.Text.Value);
			// Waits for the wrong-code attempt to finish before the matching SMS arrives.
			TestLoop.PumpUntil(() => vm.SubmitButton.IsEnabled.Value);
			// The matching SMS fills the field with the issued code and completes the activation,
			// since the test executes no command after it.
			TestLoop.Run(() => sms.OnNext(new SMSMessage { Address = "connect", Body = $"Your Connect activation code is {code}." }));
			Assert.Equal(code, vm.ActivationCode.Text.Value);
			AssertAccountCreated();
			var account = Server.State.ActiveAccount(ServerSession.ID);
			var crypto = TestLoop.Run(Injector.Resolve<ICryptoService>);
			Assert.Equal("+43" + number, account.Info.PhoneNumber);
			// The server keeps exactly the account and device public keys that the app's crypto
			// service produced.
			Assert.Equal(TestLoop.Await(crypto.GetAccountPublicKey()), account.Info.PublicKey);
			Assert.Equal(TestLoop.Await(crypto.GetDevicePublicKey()), account.Device.PublicKey);

			// A second start after a successful registration: WasLoggedInBefore is now true, so
			// completing the load shows no start page.
			TestLoop.Run(() => {
				Start();
				assets.Progress.OnCompleted();
			});
			TestLoop.Pump(10);
			Assert.Null(Current);

			// Registering the same number again must fail with a server message that names it, and
			// with no code step.
			var again = OpenAccountCreation();
			TestLoop.Run(() => {
				again.Country.SelectedOption.Value = Array.IndexOf(again.Country.Options.Value, "Austria");
				again.PhoneNumber.Text.Value = number;
				again.SubmitButton.ClickCommand.Execute();
			});
			TestLoop.PumpUntil(() => again.StatusMessage.Value != "");
			Assert.Contains("+43" + number, again.StatusMessage.Value);
			Assert.False(again.ActivationCode.IsVisible.Value);
		}

		[Fact]
		public void ByPhone_ExpiredCode_ShowsMessage_ClearsField_RequestNewEnabledAfterCountdown_RequestSendsNewCode()
		{
			var vm = OpenAccountCreation();
			var number = NewNumber();
			// Codes issued while the lifetime is zero are already expired; the finally restores
			// five minutes so other tests get usable codes.
			Server.State.ActivationCodeLifetime = TimeSpan.Zero;
			try {
				TestLoop.Run(() => {
					vm.PhoneNumber.Text.Value = number;
					vm.SubmitButton.ClickCommand.Execute();
				});
				TestLoop.PumpUntil(() => vm.ActivationCode.IsVisible.Value);
			} finally {
				Server.State.ActivationCodeLifetime = TimeSpan.FromMinutes(5);
			}
			TestLoop.Run(() => {
				// The issued code is right but expired, so the answer is the expired message and
				// an emptied field.
				vm.ActivationCode.Text.Value = Server.State.LastActivationCode(vm.PhoneNumberPrefix.Value + number);
				vm.SubmitButton.ClickCommand.Execute();
			});
			TestLoop.PumpUntil(() => vm.StatusMessage.Value != "");
			Assert.Equal(Translator.tr("Startup.RegisterScreen.ExpiredActivationCode"), vm.StatusMessage.Value);
			Assert.Equal("", vm.ActivationCode.Text.Value);
			TestLoop.PumpUntil(() => vm.SubmitButton.Text.Value.StartsWith(Translator.tr("Startup.RegisterScreen.RequestNewActivationCode")));
			// Extra frames, since the button's timer may fire after the label has changed.
			TestLoop.Pump(2);
			Assert.True(vm.SubmitButton.IsEnabled.Value);

			TestLoop.Run(() => vm.SubmitButton.ClickCommand.Execute());
			// The label and the button each follow their own countdown timer.
			TestLoop.PumpUntil(() => vm.SubmitButton.Text.Value.Contains("(4:") && !vm.SubmitButton.IsEnabled.Value);
			TestLoop.Run(() => {
				vm.ActivationCode.Text.Value = Server.State.LastActivationCode(vm.PhoneNumberPrefix.Value + number);
				vm.SubmitButton.ClickCommand.Execute();
			});
			AssertAccountCreated();
		}

		[Fact]
		public void SubmitWithoutServer_EnablesTheButtonAgain_OnEveryScreen()
		{
			var byPhone = OpenAccountCreation();
			// Built directly, without putting them on the stack, because only their buttons are
			// exercised.
			var (byEmail, without) = TestLoop.Run(() => (Injector.Resolve<AccountCreationByEmail.Builder>().Build(), Injector.Resolve<AccountCreationWithoutRegistration.Builder>().Build()));
			TestLoop.Run(() => {
				byPhone.PhoneNumber.Text.Value = NewNumber();
				byEmail.EmailAddress.Text.Value = $"{Guid.NewGuid():N}@example.com";
			});
			// Each click is tried with the server unreachable: the button disables while the
			// request runs and must come back once the request fails.
			ServerFixture.WithoutServer(() => {
				foreach (var button in new[] { byPhone.SubmitButton, byEmail.SubmitButton, without.SubmitButtonWithoutRegistration }) {
					TestLoop.Run(() => button.ClickCommand.Execute());
					Assert.False(button.IsEnabled.Value);
					TestLoop.PumpUntil(() => button.IsEnabled.Value);
				}
			});
			// A failed request must not move any screen on to the code step.
			Assert.False(byPhone.ActivationCode.IsVisible.Value || byEmail.ActivationCode.IsVisible.Value || without.ActivationCode.IsVisible.Value);
		}

		[Fact]
		public void ByEmail_SubmitNeedsAddress_WrongCode_IssuedCodeActivates()
		{
			// Reached through the phone form's switch button; an empty address keeps submit
			// disabled.
			var vm = Click<AccountCreationByEmail>(OpenAccountCreation().SwitchRegistrationModeButton.ClickCommand);
			Assert.False(vm.SubmitButton.IsEnabled.Value);
			var address = $"{Guid.NewGuid():N}@example.com";
			TestLoop.Run(() => {
				vm.EmailAddress.Text.Value = address;
				vm.SubmitButton.ClickCommand.Execute();
			});
			TestLoop.PumpUntil(() => vm.ActivationCode.IsVisible.Value);
			Assert.False(vm.EmailAddress.IsEnabled.Value);

			var code = Server.State.LastActivationCode(address);
			TestLoop.Run(() => {
				vm.ActivationCode.Text.Value = code == "000000" ? "000001" : "000000";
				vm.SubmitButton.ClickCommand.Execute();
			});
			TestLoop.PumpUntil(() => vm.StatusMessage.Value != "");
			Assert.Equal(Translator.tr("Startup.RegisterScreen.InvalidActivationCode"), vm.StatusMessage.Value);

			// Submit must become usable again after the rejected code before the right one can be
			// sent.
			TestLoop.PumpUntil(() => vm.SubmitButton.IsEnabled.Value);
			TestLoop.Run(() => {
				vm.ActivationCode.Text.Value = code;
				vm.SubmitButton.ClickCommand.Execute();
			});
			AssertAccountCreated();
			Assert.Equal(address, Server.State.ActiveAccount(ServerSession.ID).Info.EmailAddress);
		}

		[Fact]
		public void WithoutRegistration_GeneratedNumber_StepOneCreates_StepTwoConfirms()
		{
			var vm = Click<AccountCreationWithoutRegistration>(OpenAccountCreation().SwitchNoRegistrationButton.ClickCommand);
			var number = vm.PhoneNumber.Text.Value;
			// The generated number starts with a fixed prefix and needs no input, so submit is
			// enabled at once.
			Assert.StartsWith("+9355555937613", number);
			Assert.True(vm.SubmitButtonWithoutRegistration.IsEnabled.Value);

			// Step one creates the account; the screen then swaps its button and warning texts for
			// the second step's.
			TestLoop.Run(() => vm.SubmitButtonWithoutRegistration.ClickCommand.Execute());
			TestLoop.PumpUntil(() => vm.ActivationCode.IsVisible.Value);
			Assert.Equal(Translator.tr("Startup.RegisterScreen.LoginWithoutAccount2"), vm.SubmitButtonWithoutRegistration.Text.Value);
			Assert.Equal(Translator.tr("Startup.RegisterScreen.WarningForNoAccount2"), vm.FirstAndSecondWarning.Text.Value);

			// Step two waits until the button is usable again; its click confirms and finishes the
			// creation.
			TestLoop.PumpUntil(() => vm.SubmitButtonWithoutRegistration.IsEnabled.Value);
			TestLoop.Run(() => vm.SubmitButtonWithoutRegistration.ClickCommand.Execute());
			AssertAccountCreated();
		}
	}
}

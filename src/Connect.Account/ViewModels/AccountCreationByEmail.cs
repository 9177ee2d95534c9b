/*
 * Builds the view model for signing up by email address, driving the form through three phases:
 * submit the address, submit an activation code, or request a new code once the old one has
 * expired. The phase is derived from the activation-code field's visibility and text. It sets the
 * submit button's label, whether the button is enabled, and which server call a click starts. A
 * successful account-creation reply is stored on the model and reveals the code field with an
 * expiry countdown. A successful activation hands that stored reply to the account service, while
 * other buttons open links or load the phone or no-registration screens.
 */
using System;
using Connect.Account.Internal;
using Connect.Crypto;
using Connect.GUISupport;
using Connect.GUISupport.FormElements;
using Connect.Networking;
using Connect.ScreenSpace;
using Connect.ServerProxy._Generated.Enums;
using Connect.ServerProxy._Generated.WebServices;
using Connect.Utilities;
using Connect.Utilities.ExtensionMethods.Reactive;
using UnityBridge = Connect.UnityBridge;
using Connect.Translation;
using UniRx;
using UnityEngine;
using Zenject;

namespace Connect.Account.ViewModels
{
    public class AccountCreationByEmail : ViewModel
    {
        /// <summary>
        /// Getter-based texts are translated again on every read, while the private-set texts are
        /// fixed once when Build runs.
        /// </summary>
        public string EmailAddressLocalizedText { get { return Translator.tr("Startup.RegisterScreen.ByEmail.EmailAddress"); } }
        public string EnterActivationCodeLocalizedText { get { return Translator.tr("Startup.RegisterScreen.ByEmail.EnterActivationCode"); } }
        public string ToSDescriptionLocalizedText { get; private set; }
        public FormElementButton ToSLinkButton { get; private set; }
        public IObservable<string> RankNumberText { get; private set; }
        public string ErrorDescriptionLocalizedText { get; private set; }
        public FormElementButton ErrorLinkButton { get; private set; }
        public string LureLocalizedText { get { return Translator.tr("Startup.RegisterScreen.RankLure"); } }
        public string RankNumberDescriptionLocalizedText { get { return Translator.tr("Startup.RegisterScreen.AccountCreationInformation"); } }
        public string SwitchRegistrationModeButtonText { get; private set; }
        public string SwitchNoRegistrationButtonText { get; private set; }
        public string SubmitButtonText { get; private set; }

        /// <summary>
        /// Written by server errors and activation-code errors; nothing here ever clears it, so an
        /// old message stays until a new one replaces it.
        /// </summary>
        public ReactiveProperty<string> StatusMessage { get; private set; }
        public FormElementInput EmailAddress { get; private set; }
        public FormElementInput ActivationCode { get; private set; }
        public FormElementLabelButton SubmitButton { get; private set; }
        public FormElementLabelButton SwitchRegistrationModeButton { get; private set; }
        public FormElementLabelButton SwitchNoRegistrationButton { get; private set; }

        public IReadOnlyReactiveProperty<bool> HasInternetConnection { get { return NetworkStatus.IsServerReachable; } }

        /// <summary>
        /// Overwritten by every account-creation reply, including replies that carry an error
        /// message; SubmitActivationCode reads its Value, so activation relies on an earlier
        /// account-creation reply.
        /// </summary>
        internal AccountWebService.CreateAccountResult? Result = null;

        /// <summary>
        /// Each Build call makes a new model with its own phase, countdown and in-flight flag, all
        /// held in closures rather than fields.
        /// </summary>
        internal class Builder
        {
            [Inject]
            private ICryptoService CryptoService;

            [Inject]
            private AccountWebService AccountWebService;

            [Inject]
            private SessionWebService SessionWebService;

            [Inject]
            private AccountService AccountService;

            [Inject]
            private AccountCreation.Builder AccountCreationBuilder;

            [Inject]
            private AccountCreationWithoutRegistration.Builder AccountCreationWithoutRegistrationBuilder;

            [Inject]
            private ScreenSpaceViewStack ScreenSpaceViewStack;

            public AccountCreationByEmail Build()
            {
                // The expiry starts at default(DateTime) and is replaced by each successful
                // account-creation reply; the timer's due time is in the past, so it ticks at once
                // and then every second, emitting the time left, for example an expiry at 12:01:30
                // read at 12:00:00 gives 1:30, and a past expiry gives a negative span.
                ReactiveProperty<DateTime> activationCodeExpirationDate = new ReactiveProperty<DateTime>();
                var activationCodeTimeout = Observable.Timer(DateTimeOffset.MinValue, TimeSpan.FromSeconds(1))
                    .Select(_ => activationCodeExpirationDate.Value - DateTime.UtcNow);

                var model = new AccountCreationByEmail();
                // Polls from subscription onward, once immediately and then every five seconds,
                // turning each reply's count into display text.
                model.RankNumberText = Observable.Timer(TimeSpan.Zero, TimeSpan.FromSeconds(5))
                    .Then(_ => AccountWebService.GetAvailableUserRanks())
                    .Select(ranks => ranks.RankWithoutKickstarter.ToString());
                model.StatusMessage = new ReactiveProperty<string>("");
                // Starting hidden puts the flow in the SubmitAccountDetails phase.
                model.ActivationCode = new FormElementInput("", "") {IsVisible = {Value = false}};
                model.SubmitButton = new FormElementLabelButton("");
                model.EmailAddress = new FormElementInput("", "");
                model.SwitchRegistrationModeButton = new FormElementLabelButton("");
                model.SwitchNoRegistrationButton = new FormElementLabelButton("");

                // A hidden field gives SubmitAccountDetails; a visible field gives
                // RequestNewActivationCode while it is empty and SubmitActivationCode once it has
                // text, so typing "123" and then clearing it switches between the last two.
                ReadOnlyReactiveProperty<Phase> currentPhase = Observable.CombineLatest(model.ActivationCode.IsVisible, model.ActivationCode.Text,
                        (isVisible, text) =>
                        {
                            if (!isVisible)
                                return Phase.SubmitAccountDetails;
                            if (text == "")
                                return Phase.RequestNewActivationCode;
                            return Phase.SubmitActivationCode;
                        })
                    .ToReadOnlyReactiveProperty();
                // Writing visibility here repeats the value the phase was derived from, so it does
                // not change the phase; it keeps the email field editable only in the first phase.
                currentPhase.Select(x => x == Phase.SubmitAccountDetails).Subscribe(
                    x =>
                    {
                        model.EmailAddress.IsEnabled.Value = x;
                        model.ActivationCode.IsVisible.Value = !x;
                    });

                // Minutes and Seconds are components of the span, so a remaining time of 3700
                // seconds shows as one minute and forty seconds, without the hour.
                currentPhase.Switch<Phase, string>(x =>
                {
                    x.Case(Phase.SubmitAccountDetails).Return(Translator.tr("Startup.RegisterScreen.CreateAccount"));
                    x.Case(Phase.SubmitActivationCode).Return(Translator.tr("Startup.RegisterScreen.SubmitActivationCode"));
                    // The label carries a live countdown, for example 90 seconds left shows
                    // "(1:30)" and 65 seconds "(1:05)"; an expired code shows "(0:00)".
                    x.Case(Phase.RequestNewActivationCode).Return(activationCodeTimeout
                        .Select(d => Translator.tr("Startup.RegisterScreen.RequestNewActivationCode") +
                                     string.Format("({0}:{1:00})", Math.Max(0, d.Minutes), Math.Max(0, d.Seconds))));
                }).Subscribe(model.SubmitButton.Text).DisposeWith(model);
                // Read once at build time, when the code field is still hidden, so it holds the
                // create-account text.
                model.SubmitButtonText = currentPhase.Value == Phase.SubmitAccountDetails
                    ? Translator.tr("Startup.RegisterScreen.CreateAccount")
                    : Translator.tr("Startup.RegisterScreen.SubmitActivationCode");

                // True while a submit action is in flight, which keeps the button disabled and
                // prevents a second click from starting a duplicate request.
                var currentlyExecutingSubmitAction = new ReactiveProperty<bool>(false);
                // The button is enabled only when no action is running and the phase condition
                // holds: a non-empty email address, any code text, or, for a new code, a countdown
                // below zero, so with five seconds left it stays disabled.
                ObservableUtils.AllTrue(
                        currentlyExecutingSubmitAction.IsFalse(),
                        currentPhase.Switch<Phase, bool>(x =>
                        {
                            x.Case(Phase.SubmitAccountDetails).Return(model.EmailAddress.Text.IsNotNullOrEmpty());
                            x.Case(Phase.SubmitActivationCode).Return(true);
                            x.Case(Phase.RequestNewActivationCode).Return(activationCodeTimeout.Select(d => d.Ticks < 0));
                        })
                    )
                    .Subscribe(model.SubmitButton.IsEnabled)
                    .DisposeWith(model);

                // The phase is read at click time, so the action matches what the button showed
                // when pressed. The flag is cleared when the action emits or fails; if it completes
                // without a value, the button stays disabled.
                model.SubmitButton.ClickCommand.Do(_ => currentlyExecutingSubmitAction.Value = true)
                    .Select(_ => currentPhase.Value)
                    .Switch<Phase, IObservable<Unit>>(x =>
                    {
                        // Requesting a new code repeats the account-details submission, and its
                        // successful reply sets a fresh expiry and restarts the countdown.
                        x.Case(Phase.SubmitAccountDetails).Return(SubmitAccountDetails(model, activationCodeExpirationDate));
                        x.Case(Phase.SubmitActivationCode).Return(SubmitActivationCode(model));
                        x.Case(Phase.RequestNewActivationCode).Return(SubmitAccountDetails(model, activationCodeExpirationDate));
                    })
                    .Subscribe(action => action.Subscribe(_ => currentlyExecutingSubmitAction.Value = false, _ => currentlyExecutingSubmitAction.Value = false));

                model.ErrorDescriptionLocalizedText = Translator.tr("Startup.RegisterScreen.ErrorReportDescription");
                model.ErrorLinkButton = new FormElementButton();
                // Opens the platform mail client addressed to support.
                model.ErrorLinkButton.ClickCommand.Subscribe(_ => { Application.OpenURL("mailto: support@messenger-help.example"); });
                model.ErrorLinkButton.Content.Value = Translator.tr("Startup.RegisterScreen.ErrorReportButton");

                model.ToSDescriptionLocalizedText = Translator.tr("Startup.RegisterScreen.ToSDescription");
                model.ToSLinkButton = new FormElementButton();
                // The link URL is itself a translation key, so the page opened can differ by
                // language.
                model.ToSLinkButton.ClickCommand.Subscribe(_ => Application.OpenURL(Translator.tr("Startup.RegisterScreen.ToSLink")));
                model.ToSLinkButton.Content.Value = Translator.tr("Startup.RegisterScreen.ToSButton");

                model.SwitchRegistrationModeButton.ClickCommand.Subscribe(_ =>
                {
                    // Each click builds a fresh phone-mode model and loads it onto the view stack.
                    ScreenSpaceViewStack.Load(AccountCreationBuilder.Build());
                });
                model.SwitchRegistrationModeButtonText = Translator.tr("Startup.RegisterScreen.SwitchToPhoneMode");

                model.SwitchNoRegistrationButton.ClickCommand.Subscribe(_ =>
                {
                    ScreenSpaceViewStack.Load(AccountCreationWithoutRegistrationBuilder.Build());
                });
                model.SwitchNoRegistrationButtonText = Translator.tr("Startup.RegisterScreen.SwitchNoRegistrationMode");


                return model;
            }

            /// <summary>
            /// ContinueWith on a single unit defers the work until the action is subscribed, so the
            /// email text and both keys are read at click time rather than when the observable is
            /// created.
            /// </summary>
            private IObservable<Unit> SubmitAccountDetails(AccountCreationByEmail vm, ReactiveProperty<DateTime> activationCodeExpirationDate)
            {
                return Observable.ReturnUnit().ContinueWith(_ =>
                {
                    var deviceInfoObs =
                        CryptoService.GetDevicePublicKey().Select(key => new AccountWebService.DeviceInfo
                        {
                            Identifier = UnityBridge.Device.Identifier,
                            Name = UnityBridge.Device.Name,
                            Type = UnityBridge.Device.Type,
                            Model = UnityBridge.Device.Model,
                            PublicKey = key
                        });
                    var accountInfoObs =
                        CryptoService.GetAccountPublicKey()
                            .Select(key => new AccountWebService.AccountInfo()
                            {
                                PhoneNumber = string.Empty,
                                PublicKey = key,
                                KickstarterUnlockCode = null,
                                EmailAddress = vm.EmailAddress.Text.Value
                            });

                    // Zip pairs the device key with the account key and sends one request once
                    // both have arrived; an error reply only sets the status message and leaves
                    // the code field hidden, while a good reply sets the expiry and shows the
                    // field, which moves the phase to RequestNewActivationCode.
                    return deviceInfoObs.Zip(accountInfoObs, (deviceInfo, accountInfo) => new {deviceInfo, accountInfo})
                        .Then(x => AccountWebService.CreateAccount(x.accountInfo, x.deviceInfo))
                        .Do(result =>
                        {
                            vm.Result = result;
                            if (result.ErrorMessage != null)
                            {
                                vm.StatusMessage.Value = result.ErrorMessage;
                            }
                            else
                            {
                                activationCodeExpirationDate.Value = result.ActivationCodeValidUntil;
                                vm.ActivationCode.IsVisible.Value = true;
                            }
                        })
                        .SelectUnit();
                });
            }

            /// <summary>
            /// Sends the field's current text once; an invalid code keeps the text for editing,
            /// while an expired code clears it, so the phase returns to RequestNewActivationCode
            /// and the button waits for the countdown to go negative.
            /// </summary>
            private IObservable<Unit> SubmitActivationCode(AccountCreationByEmail model)
            {
                return model.ActivationCode.Text.Take(1)
                    .ContinueWith(SessionWebService.ActivateSession)
                    .Do(result =>
                    {
                        switch (result)
                        {
                            case SessionActivationResult.SuccessfullyActivatedSession:
                                // Success hands over the stored account-creation reply; Value is
                                // read from the nullable field, which only the account-details
                                // submission sets.
                                AccountService.CreateAccount(model.Result.Value);
                                break;
                            case SessionActivationResult.InvalidActivationCode:
                                model.StatusMessage.Value = Translator.tr("Startup.RegisterScreen.InvalidActivationCode");
                                break;
                            case SessionActivationResult.ExpiredActivationCode:
                                model.StatusMessage.Value = Translator.tr("Startup.RegisterScreen.ExpiredActivationCode");
                                model.ActivationCode.Text.Value = "";
                                break;
                            default:
                                throw new ArgumentOutOfRangeException("result", result, null);
                        }
                    })
                    .SelectUnit();
            }

            /// <summary>
            /// Never stored: the phase is always recomputed from the activation-code field, so
            /// changing that field's visibility or text is the only way to move between phases.
            /// </summary>
            private enum Phase
            {
                SubmitAccountDetails,
                SubmitActivationCode,
                RequestNewActivationCode
            }
        }
    }
}

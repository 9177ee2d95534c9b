/*
 * Builds the view model for the phone-number sign-up screen and wires its form elements together
 * with reactive streams. The Builder creates an AccountCreation and derives a phase from the
 * activation code field's visibility and text. That phase picks the submit button's label, whether
 * it is enabled and which action a click runs. A first submit sends the device and account public
 * keys with the full phone number to the account web service; on success the code field appears
 * and a countdown starts, and a later submit activates the session with the entered code. When the
 * optional Android plugins are injected, they prefill the phone number and submit a code read from
 * an SMS.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Connect.Account.Internal;
using Connect.Crypto;
using Connect.DependencyInjection;
using Connect.GUISupport;
using Connect.GUISupport.FormElements;
using Connect.Networking;
using Connect.NativePluginInteraction.Messages;
using Connect.NativePluginInteraction.Plugins;
using Connect.ScreenSpace;
using Connect.ServerProxy._Generated.Enums;
using Connect.ServerProxy._Generated.WebServices;
using Connect.Translation;
using Connect.UnityBridge;
using Connect.Utilities;
using Connect.Utilities.ExtensionMethods;
using Connect.Utilities.ExtensionMethods.Reactive;
using UniRx;
using UnityEngine;
using Zenject;

namespace Connect.Account.ViewModels
{
    /// <summary>
    /// Holds the form elements and localized texts the view binds to; all of them are filled in by
    /// Builder.Build, so an instance made any other way has null members.
    /// </summary>
    public class AccountCreation : ViewModel
    {
        public string RegionLocalizedText
        {
            get { return Translator.tr("Startup.RegisterScreen.Region"); }
        }

        public string PhoneNumberLocalizedText
        {
            get { return Translator.tr("Startup.RegisterScreen.PhoneNumber"); }
        }

        public string EnterRegistrationLocalizedText
        {
            get { return Translator.tr("Startup.RegisterScreen.EnterRegistrationCode"); }
        }

        /// <summary>
        /// Set once in Build and not updated if the language changes afterwards, unlike the
        /// getter-based texts above.
        /// </summary>
        public string ToSDescriptionLocalizedText { get; private set; }
        public FormElementButton ToSLinkButton { get; private set; }
        /// <summary>
        /// Polls the server for the available rank: every 5 seconds from subscription onwards, it
        /// emits the rank as text.
        /// </summary>
        public IObservable<string> RankNumberText { get; private set; }
        public string LureLocalizedText { get { return Translator.tr("Startup.RegisterScreen.RankLure"); } }

        public string RankNumberDescriptionLocalizedText
        {
            get { return Translator.tr("Startup.RegisterScreen.AccountCreationInformation"); }
        }

        public string ErrorDescriptionLocalizedText { get; private set; }
        public FormElementButton ErrorLinkButton { get; private set; }
        public string SwitchRegistrationModeButtonText { get; private set; }
        public string SwitchNoRegistrationButtonText { get; private set; }
        /// <summary>
        /// Read from the phase once at build time; since the code field starts hidden, this is
        /// always the create-account text, while the live label is pushed into SubmitButton.Text.
        /// </summary>
        public string SubmitButtonText { get; private set; }
        public ReactiveProperty<string> StatusMessage { get; private set; }
        public FormElementDropdown Country { get; private set; }
        public IReadOnlyReactiveProperty<string> PhoneNumberPrefix { get; private set; }
        public FormElementInput PhoneNumber { get; private set; }
        public FormElementInput EmailAddress { get; private set; }
        public FormElementInput ActivationCode { get; private set; }
        public FormElementLabelButton SubmitButton { get; private set; }
        public FormElementLabelButton SwitchRegistrationModeButton { get; private set; }
        public FormElementLabelButton SwitchNoRegistrationButton { get; private set; }

        public IReadOnlyReactiveProperty<bool> HasInternetConnection { get { return NetworkStatus.IsServerReachable; } }

        /// <summary>
        /// Set from every CreateAccount response, error or not; a successful session activation
        /// reads its Value, so it must hold a result by then.
        /// </summary>
        internal AccountWebService.CreateAccountResult? Result = null;


        internal class Builder
        {
            /// <summary>
            /// Filled by Zenject injection; Build relies on all of these being set.
            /// </summary>
            [Inject] ICryptoService CryptoService;
            [Inject] AccountWebService AccountWebService;
            [Inject] SessionWebService SessionWebService;
            [Inject] AccountService AccountService;

            /// <summary>
            /// Optional: null where the plugin is not bound, and Build then skips the matching
            /// Android feature.
            /// </summary>
            [InjectOptional] AndroidSMSPlugin AndroidSMSPlugin;
            [InjectOptional] AndroidPhonePlugin AndroidPhonePlugin;

            [Inject] AccountCreationByEmail.Builder AccountCreationByEmailBuilder;
            [Inject] AccountCreationWithoutRegistration.Builder AccountCreationWithoutRegistrationBuilder;
            [Inject] ScreenSpaceViewStack ScreenSpaceViewStack;


            public AccountCreation Build()
            {
                var model = new AccountCreation();


                model.RankNumberText =
                    Observable.Timer(TimeSpan.Zero, TimeSpan.FromSeconds(5))
                              .Then(_ => AccountWebService.GetAvailableUserRanks())
                              .Select(ranks => ranks.RankWithoutKickstarter.ToString());

                model.StatusMessage = new ReactiveProperty<string>("");
                // Options are the country names in the order CountryCodes enumerates them, with
                // the first one selected.
                model.Country = new FormElementDropdown(PhoneNumberUtils.CountryCodes
                                                                         .Select(x => x.Key)
                                                                         .ToArray(), 0);
                model.PhoneNumber = new FormElementInput("");
                // Turns the selected country into a dialling prefix, e.g. a code of 49 gives
                // "+49".
                model.PhoneNumberPrefix = model.Country
                                               .Content
                                               .Select(x => string.Format("+{0}", PhoneNumberUtils.CountryCodes[x]))
                                               .ToReactiveProperty();

                // Strips a leading zero; writing the shortened text emits again, so "0049" becomes
                // "049" and then "49".
                model.PhoneNumber.Text
                     .Where(x => x.StartsWith("0"))
                     .Select(x => x.Substring(1))
                     .Subscribe(x => model.PhoneNumber.Text.Value = x);

                model.ActivationCode = new FormElementInput("");
                model.ActivationCode.IsVisible.Value = false;
                model.SubmitButton = new FormElementLabelButton("");

                model.SwitchRegistrationModeButton = new FormElementLabelButton("");
                model.SwitchNoRegistrationButton = new FormElementLabelButton("");

                // Phase rule: hidden code field means account details; visible with empty text
                // means the user may ask for a new code; visible with text means the code is
                // submitted.
                var currentPhase =
                    model.ActivationCode.IsVisible.CombineLatest(
                        model.ActivationCode.Text,
                        (isVisible, text) =>
                        {
                            if (!isVisible) return Phase.SubmitAccountDetails;
                            else if (text == "") return Phase.RequestNewActivationCode;
                            else return Phase.SubmitActivationCode;
                        }
                    ).ToReadOnlyReactiveProperty();


                // Expiry of the current activation code, set from the server response in
                // SubmitAccountDetails.
                var activationCodeExpirationDate = new ReactiveProperty<DateTime>();

                // Emits at once and then every second the time left until expiry; it goes negative
                // once the code has expired.
                var activationCodeTimeout =
                    Observable.Timer(DateTimeOffset.MinValue,
                                     TimeSpan.FromSeconds(1)).Select(_ =>
                                                                     activationCodeExpirationDate.Value - DateTime.UtcNow);
                
                
                // Locks the phone number while a code is pending; the code field stays visible
                // until the phase returns to account details.
                currentPhase
                    .Select(x => x == Phase.SubmitAccountDetails)
                    .Subscribe(x =>
                    {
                        model.PhoneNumber.IsEnabled.Value = x;
                        model.ActivationCode.IsVisible.Value = !x;
                    });

                currentPhase
                    .Switch<Phase, string>(x =>
                    {
                        x.Case(Phase.SubmitAccountDetails).Return(Translator.tr("Startup.RegisterScreen.CreateAccount"));
                        x.Case(Phase.SubmitActivationCode)
                         .Return(Translator.tr("Startup.RegisterScreen.SubmitActivationCode"));
                        // Shows a countdown from the Minutes and Seconds components, clamped at
                        // zero: 90 seconds left reads "(1:30)" and an expired code reads "(0:00)".
                        x.Case(Phase.RequestNewActivationCode)
                         .Return(activationCodeTimeout.Select(d => Translator.tr("Startup.RegisterScreen.RequestNewActivationCode") +
                                                                   string.Format("({0}:{1:00})",
                                                                                  Math.Max(0, d.Minutes), Math.Max(0, d.Seconds))));
                    })
                    .Subscribe(model.SubmitButton.Text)
                    .DisposeWith(model);


                model.SubmitButtonText = (currentPhase.Value == Phase.SubmitAccountDetails) 
                                            ? Translator.tr("Startup.RegisterScreen.CreateAccount") 
                                            : Translator.tr("Startup.RegisterScreen.SubmitActivationCode");

                var currentlyExecutingSubmitAction = new ReactiveProperty<bool>(false);

                // The button is enabled only when no submit is running and the phase allows it: a
                // non-empty phone number, any entered code, or an expired code when asking for a
                // new one.
                ObservableUtils.AllTrue(
                    currentlyExecutingSubmitAction.IsFalse(),
                    currentPhase
                        .Switch<Phase, bool>(x =>
                        {
                            x.Case(Phase.SubmitAccountDetails).Return(model.PhoneNumber.Text.IsNotNullOrEmpty());
                            x.Case(Phase.SubmitActivationCode).Return(true);
                            x.Case(Phase.RequestNewActivationCode)
                             .Return(activationCodeTimeout.Select(d => d.Ticks < 0));
                        })
                )
                               .Subscribe(model.SubmitButton.IsEnabled)
                               .DisposeWith(model);


                // The busy flag is set before the phase is read, so the submit button disables at
                // once; it is cleared when the chosen action emits or fails, so an action that never
                // emits leaves the button disabled.
                model.SubmitButton.ClickCommand
                     .Do(_ => currentlyExecutingSubmitAction.Value = true)
                     .Select(_ => currentPhase.Value)
                     .Switch<Phase, IObservable<Unit>>(x =>
                     {
                         // SubmitAccountDetails defers its work until subscription, so the phone
                         // number is read when the click is handled, not when the case is set up.
                         x.Case(Phase.SubmitAccountDetails).Return(SubmitAccountDetails(model, activationCodeExpirationDate));
                         x.Case(Phase.SubmitActivationCode).Return(SubmitActivationCode(model));
                         // Asking for a new code resends the account details; a successful
                         // response sets a fresh expiry and restarts the countdown.
                         x.Case(Phase.RequestNewActivationCode).Return(SubmitAccountDetails(model, activationCodeExpirationDate));
                     })
                     .Subscribe(x => x.Subscribe(_ => currentlyExecutingSubmitAction.Value = false, _ => currentlyExecutingSubmitAction.Value = false));


                if (AndroidPhonePlugin != null)
                {
                    // Takes the first country, in CountryCodes order, whose "+code" prefixes the
                    // device number; if none matches, the default pair has a null Key and nothing
                    // is changed.
                    AndroidPhonePlugin.GetPhoneNumber().WhereNotNull().Subscribe(number =>
                    {
                        var country = PhoneNumberUtils.CountryCodes.FirstOrDefault(cc => number.StartsWith(string.Format("+{0}", cc.Value)));
                        var countryName = country.Key;
                        if (countryName == null) return;
                        var countryIndex = model.Country.Options.Value.FindIndex(option => option == countryName);
                        if (countryIndex >= 0)
                        {
                            // E.g. for "+4915..." with code 49 the prefix "+49" is 3 characters
                            // long, so the field gets "15...".
                            var countryCodeOffset = string.Format("+{0}", country.Value).Length;
                            model.Country.SelectedOption.Value = countryIndex;
                            model.PhoneNumber.Text.Value = number.Substring(countryCodeOffset);
                        }
                    }).DisposeWith(model);
                }

                if (AndroidSMSPlugin != null)
                {
                    // Only messages from the sender "connect" are used; the pattern captures the
                    // first run of digits, e.g. "Code 4821" gives "4821".
                    AndroidSMSPlugin
                        .IncomingSMS
                        .Where(x => x.Address == "connect")
                        .Select(x => new Regex(@".*?(\d+).*?").Match(x.Body))
                        .Where(x => x.Success)
                        .Select(x => x.Groups[1].Value)
                        .Subscribe(token =>
                        {
                            model.ActivationCode.Text.Value = token;
                            // The phase is read when the click is handled, so the code is
                            // submitted only if the code field is already visible; otherwise this
                            // click sends the account details.
                            model.SubmitButton.ClickCommand.Execute();
                        })
                        .DisposeWith(model);
                }

                model.ErrorDescriptionLocalizedText = Translator.tr("Startup.RegisterScreen.ErrorReportDescription");
                model.ErrorLinkButton = new FormElementButton();

                // Opens a mail link so the user can report a failed registration.
                model.ErrorLinkButton.ClickCommand.Subscribe(_ =>
                {
                    Application.OpenURL("mailto: support@vendor.example");
                });

                model.ErrorLinkButton.Content.Value = Translator.tr("Startup.RegisterScreen.ErrorReportButton");

                    model.ToSDescriptionLocalizedText = Translator.tr("Startup.RegisterScreen.ToSDescription");
                model.ToSLinkButton = new FormElementButton();

                    // The link target comes from the translation table, so each language can point
                    // to its own terms page.
                    model.ToSLinkButton.ClickCommand.Subscribe(_ =>
                {
                    Application.OpenURL(Translator.tr("Startup.RegisterScreen.ToSLink"));
                });

                model.ToSLinkButton.Content.Value = Translator.tr("Startup.RegisterScreen.ToSButton");

                // Both mode buttons push a freshly built view model for the other sign-up flow
                // onto the screen stack.
                model.SwitchRegistrationModeButton.ClickCommand.Subscribe(_ =>
                {
                    ScreenSpaceViewStack.Load(AccountCreationByEmailBuilder.Build());
                });
                model.SwitchRegistrationModeButtonText = Translator.tr("Startup.RegisterScreen.SwitchToEmailMode");

                model.SwitchNoRegistrationButton.ClickCommand.Subscribe(_ =>
                {
                    ScreenSpaceViewStack.Load(AccountCreationWithoutRegistrationBuilder.Build());
                });
                model.SwitchNoRegistrationButtonText = Translator.tr("Startup.RegisterScreen.SwitchNoRegistrationMode");

                return model;
            }


            /// <summary>
            /// Starts from a single unit so that key lookups and the request run only when the
            /// result is subscribed.
            /// </summary>
            IObservable<Unit> SubmitAccountDetails(AccountCreation vm, ReactiveProperty<DateTime> activationCodeExpirationDate)
            {
                return Observable.ReturnUnit()
                          .ContinueWith(_ =>
                          {
                              // The device key and the account key are requested separately; both
                              // are needed before the request is sent.
                              var deviceInfos = CryptoService.GetDevicePublicKey()
                                                   .Select(key => new AccountWebService.DeviceInfo
                                                   {
                                                       Identifier = Device.Identifier,
                                                       Name = Device.Name,
                                                       Type = Device.Type,
                                                       Model = Device.Model,
                                                       PublicKey = key,
                                                   });

                              var accountInfos = CryptoService.GetAccountPublicKey()
                                                   .Select(key => new AccountWebService.AccountInfo
                                                   {
                                                       PhoneNumber = vm.PhoneNumberPrefix.Value + vm.PhoneNumber.Text.Value,
                                                       PublicKey = key,
                                                       KickstarterUnlockCode = null,
                                                       EmailAddress = string.Empty
                                                   });

                              // Zip pairs the first device info with the first account info, so
                              // one CreateAccount call is made per pair.
                              return deviceInfos
                                         .Zip(accountInfos, (deviceInfo, accountInfo) => new { deviceInfo, accountInfo })
                                         .Then(x => AccountWebService.CreateAccount(x.accountInfo, x.deviceInfo))
                                         .Do(result =>
                                         {
                                             vm.Result = result;

                                             // On a server error the message is shown and the code
                                             // field is not revealed, so the phase stays the same.
                                             if (result.ErrorMessage != null)
                                             {
                                                 vm.StatusMessage.Value = result.ErrorMessage;
                                             }

                                             else
                                             {
                                                 activationCodeExpirationDate.Value = result.ActivationCodeValidUntil;
                                                 // Revealing the code field moves the phase to
                                                 // requesting a new code until the user types a code.
                                                 vm.ActivationCode.IsVisible.Value = true;
                                             }
                                         })
                                         .SelectUnit();
                          });
            }

            /// <summary>
            /// Sends the entered activation code and acts on the session result; the busy flag is
            /// cleared by Build's subscriber when this emits or fails.
            /// </summary>
            IObservable<Unit> SubmitActivationCode(AccountCreation model)
            {
                // Take(1) reads the current text once, since the reactive property emits its value
                // on subscription.
                return model.ActivationCode.Text
                            .Take(1)
                            .ContinueWith(SessionWebService.ActivateSession)
                            .Do(result =>
                            {
                                switch (result)
                                {
                                    case SessionActivationResult.SuccessfullyActivatedSession:
                                        // Hands the stored create-account result over to the
                                        // account service, which needs an earlier successful
                                        // SubmitAccountDetails call.
                                        AccountService.CreateAccount(model.Result.Value);
                                        break;
                                    case SessionActivationResult.InvalidActivationCode:
                                        model.StatusMessage.Value = Translator.tr("Startup.RegisterScreen.InvalidActivationCode");
                                        break;
                                    case SessionActivationResult.ExpiredActivationCode:
                                        model.StatusMessage.Value = Translator.tr("Startup.RegisterScreen.ExpiredActivationCode");
                                        // Clearing the code moves the phase back to requesting a
                                        // new code, so the countdown label appears.
                                        model.ActivationCode.Text.Value = "";
                                        break;
                                    default:
                                        // An unknown result becomes an error on the stream, which
                                        // still clears the busy flag in Build.
                                        throw new ArgumentOutOfRangeException("result", result, null);
                                }
                            })
                            .SelectUnit();
            }

            /// <summary>
            /// Private phase of the sign-up form, derived only from the activation code field in
            /// Build.
            /// </summary>
            private enum Phase
            {
                SubmitAccountDetails,
                SubmitActivationCode,
                RequestNewActivationCode,
            }
        }
    }
}

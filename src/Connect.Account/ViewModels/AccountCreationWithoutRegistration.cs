using System;
using System.Linq;
using Connect.GUISupport;
using Connect.GUISupport.FormElements;
using UniRx;
using Zenject;
using Connect.ServerProxy._Generated.WebServices;
using Connect.Account.Internal;
using Connect.ScreenSpace;
using Connect.Utilities;
using Connect.Crypto;
using Connect.Networking;
using Connect.ServerProxy._Generated.Enums;
using Connect.Translation;
using Connect.UnityBridge;
using UnityEngine;

namespace Connect.Account.ViewModels {
    /// <summary>
    /// Page to input a phone number and activate the account with an activation code 
    /// </summary>
    public class AccountCreationWithoutRegistration : ViewModel {

        public IObservable<String> RankNumberText {get; private set;}
        /// <summary>
        /// Looked up on each read, so it follows the current translation.
        /// </summary>
        public String LureLocalizedText          {get {return Translator.tr("Startup.RegisterScreen.RankLure");}}
        public String RankNumberDescriptionLocalizedText {get{return Translator.tr ("Startup.RegisterScreen.AccountCreationInformation"); } }
        public String ErrorDescriptionLocalizedText { get; private set; }
        public FormElementButton ErrorLinkButton { get; private set; }
        public String ToSDescriptionLocalizedText { get; private set; }
        public FormElementButton ToSLinkButton { get; private set; }
        public String SwitchBackToRegistrationButtonText { get; private set; }

        /// <summary>
        /// object containing the first input of user to determine status of account registration
        /// </summary>
        public FormElementInput PhoneNumber { get; private set; }

        /// <summary>
        ///  object containing the second input of user to determine status of account registration
        /// </summary>
        public FormElementInput ActivationCode { get; private set; }
        public String SubmitButtonWithoutRegistrationText { get; private set; }

        /// <summary>
        /// object containing button submit for step 1 and 2 of the account registration process
        /// </summary>
        public FormElementLabelButton SubmitButtonWithoutRegistration { get; private set; }
        public String FirstAndSecondWarningText { get; private set; }

        /// <summary>
        /// object containing warning for text input in first and second step of account registration process
        /// </summary>
        public FormElementLabelButton FirstAndSecondWarning { get; private set; }

        /// <summary>
        /// message to display if number of activation code does not exist or expired
        /// </summary>
        public ReactiveProperty<String> StatusMessage { get; private set; }


        public FormElementLabelButton SwitchBackToRegistrationButton { get; private set; }



        /// <summary>
        /// Builder for <see cref="AccountCreationWithoutRegistration"/>
        /// Here all setup for account creation without registration has been implemented
        /// </summary>
        ///
        internal class Builder {

            [Inject] private ICryptoService CryptoService;      
            [Inject] private AccountWebService AccountWebService;
            [Inject] private SessionWebService SessionWebService;
            [Inject] private AccountService AccountService;
            [Inject] private ScreenSpaceViewStack ScreenSpaceViewStack;
            [Inject] private AccountCreation.Builder AccountCreationBuilder;

            public AccountCreationWithoutRegistration Build() {
                AccountCreationWithoutRegistration model = new AccountCreationWithoutRegistration();                
                // Polls every five seconds, starting at once; each tick issues a fresh rank
                // request, so the text keeps updating while the page is subscribed.
                model.RankNumberText = Observable.Timer(TimeSpan.Zero, TimeSpan.FromSeconds(5))
                    .Then(x => AccountWebService.GetAvailableUserRanks())
                    .Select(ranks => ranks.RankWithoutKickstarter.ToString());

                //setup of registration process without an account: Setup Telephone number for account creation
                model.PhoneNumber = new FormElementInput ("",  "");
                // Pre-filled with a generated number, so the account-details submit is enabled
                // from the start without user input.
                model.PhoneNumber.Text.Value = GetRandomFakePhoneNumber ();
                model.SubmitButtonWithoutRegistration = new FormElementLabelButton("");
                model.SubmitButtonWithoutRegistrationText = Translator.tr("Startup.RegisterScreen.LoginWithoutAccount1");
                model.ActivationCode = new FormElementInput("", "");
                // The code the server activates its made-up numbers with; the phase is decided only
                // by visibility, so this value does not affect which step is active.
                model.ActivationCode.Text.Value = "0";
                model.FirstAndSecondWarning = new FormElementLabelButton("");
                model.FirstAndSecondWarningText = Translator.tr("Startup.RegisterScreen.WarningForNoAccount1");               
                model.SwitchBackToRegistrationButton = new FormElementLabelButton("");
                model.StatusMessage = new ReactiveProperty<string>("");

                //The form element for the activation code is not visible in the beginning
                model.ActivationCode.IsVisible.Value = false;

                /// dynamically setup of wording and button text for step 1 and 2 of account registration process
                /// Step1: input of phone number, Step 2: input activation code
                ReadOnlyReactiveProperty<Phase> currentPhase = model.ActivationCode.IsVisible
                    .CombineLatest(model.ActivationCode.Text, (isVisible, text) => {
                        // Only the visibility of the activation code field selects the step; its
                        // text is combined in but never inspected.
                        if (!isVisible) return Phase.SubmitAccountDetails;
                        return Phase.SubmitActivationCode;
                    })
                    .ToReadOnlyReactiveProperty();

                currentPhase.Switch<Phase, String>(x => {
                        x.Case(Phase.SubmitAccountDetails).Return(Translator.tr("Startup.RegisterScreen.LoginWithoutAccount1"));
                        x.Case(Phase.SubmitActivationCode).Return(Translator.tr("Startup.RegisterScreen.LoginWithoutAccount2"));
                    })
                    .Subscribe(model.SubmitButtonWithoutRegistration.Text);

                currentPhase.Switch<Phase, String>(x => {
                        x.Case(Phase.SubmitAccountDetails).Return(Translator.tr("Startup.RegisterScreen.WarningForNoAccount1"));
                        x.Case(Phase.SubmitActivationCode).Return(Translator.tr("Startup.RegisterScreen.WarningForNoAccount2"));
                    })
                    .Subscribe(model.FirstAndSecondWarning.Text);              

                //button for submit account details or activation code can only be triggered if "isBusy" condition is false and if step 1 and 2 button conditions are true
                ReactiveProperty<bool> currentlyExecutingSubmitAction = new ReactiveProperty<bool>(false);
                // Enabled only while no submit is in flight, and in step one only while the phone
                // number is non-empty; step two is always allowed.
                ObservableUtils.AllTrue(
                    currentlyExecutingSubmitAction.IsFalse(),
                    currentPhase.Switch<Phase, bool>(x => {
                        x.Case(Phase.SubmitAccountDetails).Return(model.PhoneNumber.Text.IsNotNullOrEmpty());
                        x.Case(Phase.SubmitActivationCode).Return(true);
                    })
                ).Subscribe(model.SubmitButtonWithoutRegistration.IsEnabled);

                /// Depending on which phase of account registration 1 or 2, success or failure of account registration
                model.SubmitButtonWithoutRegistration.ClickCommand
                    .Do(_ => currentlyExecutingSubmitAction.Value = true)
                    .Select(_ => currentPhase.Value)
                    .Switch<Phase, IObservable<Unit>>(x => {
                        // Both submit observables are built per click but stay cold until the
                        // outer subscription subscribes to the chosen one.
                        x.Case(Phase.SubmitAccountDetails).Return(SubmitAccountDetailsWithoutAccount(model));
                        x.Case(Phase.SubmitActivationCode).Return(SubmitActivationCodeWithoutAccount(model));
                    })
                    .Subscribe(x => x.Subscribe(_ => currentlyExecutingSubmitAction.Value = false, _ => currentlyExecutingSubmitAction.Value = false));              

                //error informer
                model.ErrorDescriptionLocalizedText = Translator.tr("Startup.RegisterScreen.ErrorReportDescription");
                model.ErrorLinkButton = new FormElementButton();              
                model.ErrorLinkButton.ClickCommand
                    .Subscribe(_ => Application.OpenURL("mailto: support@company.example"));
                model.ErrorLinkButton.Content.Value = Translator.tr("Startup.RegisterScreen.ErrorReportButton");

                //Terms of service
                model.ToSDescriptionLocalizedText = Translator.tr("Startup.RegisterScreen.ToSDescription");
                model.ToSLinkButton = new FormElementButton();
                model.ToSLinkButton.ClickCommand
                    .Subscribe(_ => Application.OpenURL(Translator.tr("Startup.RegisterScreen.ToSLink")));
                model.ToSLinkButton.Content.Value = Translator.tr("Startup.RegisterScreen.ToSButton");


                //switch back to the registration screen
                model.SwitchBackToRegistrationButton.ClickCommand
                    .Subscribe (_ => {
                        // Loads a newly built registration model each time the button is clicked.
                        ScreenSpaceViewStack.Load (AccountCreationBuilder.Build ());
                    });
                  model.SwitchBackToRegistrationButtonText = Translator.tr("Startup.RegisterScreen.SwitchToRegistrationMode");                                     

                return model;
            }                

            /// <summary>
            /// Invokes SubmitAccountDetails with key pair for account account details 
            /// </summary>
            /// <param name="vm"/>
            /// <returns></returns>
            private IObservable<Unit> SubmitAccountDetailsWithoutAccount(AccountCreationWithoutRegistration vm) {

                // The key lookups are deferred into ContinueWith so they start only when this
                // sequence is subscribed, not when the click is mapped.
                return Observable.ReturnUnit()
                    .ContinueWith(_ => Observable // Takes the accounts key pair and puts it into a DeviceInfo and a AccountInfo format recognized by the server
                        .Zip(
                            CryptoService.GetDevicePublicKey().Select(key => new AccountWebService.DeviceInfo {
                                Identifier = Device.Identifier,
                                Name = Device.Name,
                                Type = Device.Type,
                                Model = Device.Model,
                                PublicKey = key
                            }),
                            CryptoService.GetAccountPublicKey().Select(key => new AccountWebService.AccountInfo {
                                PhoneNumber = vm.PhoneNumber.Text.Value,
                                PublicKey = key,
                                KickstarterUnlockCode = null,
                                EmailAddress = String.Empty
                            }),
                            (deviceInfo, accountInfo) => new { deviceInfo, accountInfo })
                        // sends the information via ServerProxy to the server to create the account
                        .Then(x => AccountWebService.CreateAccount(x.accountInfo, x.deviceInfo))
                        // if some internal server error occurs the description message is displayed
                        .Do(result => {
                            // Stored even on failure; step two later reads Result.Value, and only
                            // a successful result reveals step two.
                            vm.Result = result;
                            // A non-null error message keeps the page in step one so the user can
                            // resubmit.
                            if (result.ErrorMessage != null) {
                                vm.StatusMessage.Value = result.ErrorMessage;
                            }
                            // if the registration was successful, the activation code form element is shown
                            else {
                                // Making the field visible is what moves the page to step two,
                                // which changes the button and warning texts.
                                vm.ActivationCode.IsVisible.Value = true;
                            }
                        })                    
                        .SelectUnit());
            }

            private IObservable<Unit> SubmitActivationCodeWithoutAccount(AccountCreationWithoutRegistration model){
                // Take(1) sends the current code once rather than on every later edit of the
                // field.
                return model.ActivationCode.Text
                        .Take (1) 
                        .ContinueWith (SessionWebService.ActivateSession)					
                        .Do (result => {
                            switch (result) {
                            case SessionActivationResult.SuccessfullyActivatedSession:													
                                // Result is set in step one before the field becomes visible, so
                                // it is expected to hold a value here.
                                AccountService.CreateAccount (model.Result.Value);	
                                    break;
                            case SessionActivationResult.InvalidActivationCode:   
                                    model.StatusMessage.Value = Translator.tr ("Startup.RegisterScreen.InvalidActivationCode");
                                    break;
                            case SessionActivationResult.ExpiredActivationCode:  
                                    model.StatusMessage.Value = Translator.tr ("Startup.RegisterScreen.ExpiredActivationCode");
                                    break;
                                default:
                                    // Any other activation result throws inside the sequence,
                                    // which ends it in an error.
                                    throw new ArgumentOutOfRangeException("result", result, null);
                            }
                        })
                        .SelectUnit();
            }

            /// <summary>
            /// Creates fake phone number for test registration
            /// </summary>
            /// <returns></returns>
            private String GetRandomFakePhoneNumber() {
                // The random part is appended as a double converted to text, so its length and
                // format vary between calls.
                return "+93555559376" + "13" + Utilities.Random.Double(1, 999999999999999);
            }
        }

        /// <summary>
        /// Null until the first account creation response arrives.
        /// </summary>
        internal Nullable<AccountWebService.CreateAccountResult> Result = null;       


        public  IReadOnlyReactiveProperty<Boolean> HasInternetConnection { get { return NetworkStatus.IsServerReachable; } }               

        /// <summary>
        /// Step one submits account details, step two submits the activation code.
        /// </summary>
        private enum Phase {
            SubmitAccountDetails,
            SubmitActivationCode
        }

    }
}

using Connect.GUISupport;
using UniRx;
using Zenject;
using Connect.ScreenSpace;
using Connect.Account.Internal;
using Connect.UnityBridge;


namespace Connect.Account.ViewModels
{
    /// <summary>
    /// First screen that is presented to the user when the app is first started up
    /// </summary>
    public class StartPage : ViewModel
    {
        //sets initial commands that are visible for the user when app is first started up
        public ReactiveCommand CreateAccountCommand {get; private set;}
        public ReactiveCommand LoginCommand {get; private set;}

        /// <summary>
        /// Builder for <see cref="StartPage"/>.
        /// </summary>
        
        internal class Builder
        {
            /// <summary>
            /// Injected builders are invoked per command execution, so each navigation gets a new
            /// view model.
            /// </summary>
            [Inject] private AccountCreation.Builder AccountCreationBuilder;
            [Inject] private Login.Builder LoginBuilder;
            [Inject] private ScreenSpaceViewStack ScreenSpaceViewStack;

            public StartPage Build()
            {
                StartPage model = new StartPage();                

                // Upon user click, the app navigates to the registration page              
                model.CreateAccountCommand = ScreenSpaceViewStack.CreateLoadCommand(AccountCreationBuilder.Build,null);

                //The login command is disabled
                model.LoginCommand = ScreenSpaceViewStack.CreateLoadCommand(LoginBuilder.Build,Observable.Return(false));
                return model;
            }
        }
    }
}

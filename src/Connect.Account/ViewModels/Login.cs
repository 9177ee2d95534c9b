using System;
using Connect.GUISupport;
using UniRx;
using Connect.GUISupport.FormElements;
using Connect.Account.Internal;
using Connect.Translation;


namespace Connect.Account.ViewModels
{
    /// <summary>
    /// Login screen mostly used when logging in and out and account creation 
    /// </summary>
    public class Login : StackedViewModel
    {
        // message is displayed during login process
        public ReactiveProperty<String> StatusMessage {get;}
        /// <summary>
        /// Declared get-only but never assigned, so it stays null after Build.
        /// </summary>
        public FormElementInput TelephoneNumber { get; }
        public FormElementInput Password { get; }
        public FormElementLabelButton LoginButton { get; }


        /// <summary>
        /// Builder for Login <see cref="Login"/>
        /// </summary>

        internal class Builder {               

            public Login Build()
            {
                // Returns the model with no members set up; StatusMessage, inputs and button are
                // all null.
                return new Login();
            }           
        }


    }
}

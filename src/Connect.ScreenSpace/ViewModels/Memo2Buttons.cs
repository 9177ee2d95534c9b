/*
 * Holds a dialog's title, a question-mark command, a close command and two buttons, each as a
 * command with its text and sprite ID. Callers supply everything through the Builder except the
 * close command, which the Builder creates from the view stack. All values are set once in the
 * constructor and only read afterwards.
 */
using System;
using Connect.GUISupport;
using Connect.Utilities;
using UniRx;
using Inject = Zenject.InjectAttribute;
using Random = UnityEngine.Random;

namespace Connect.ScreenSpace.ViewModels {
    /// <summary>
    /// Dialog with a title and two image buttons; each button's command, text and sprite ID are
    /// passed in separately.
    /// </summary>
    public class Memo2Buttons : ViewModel {
        public string TitleLocalizedText { get; }
        public ReactiveCommand QuestionMarkCommand { get; }
        public ReactiveCommand CloseCommand { get; }
        /// <summary>
        /// FirstButton and SecondButton hold the buttons' commands; each pairs with the text and
        /// sprite ID properties of the same prefix.
        /// </summary>
        public ReactiveCommand FirstButton { get; }
        public string FirstButtonLocalizedText { get; }
        public string FirstSpriteID { get; }
        public ReactiveCommand SecondButton { get; }
        public string SecondButtonLocalizedText { get; }
        public string SecondSpriteID { get; }

        /// <summary>
        /// Values are stored as given, with no null or empty checks.
        /// </summary>
        public Memo2Buttons(string titleLocalizedText, ReactiveCommand questionMarkCommand, ReactiveCommand closeCommand, ReactiveCommand firstButton, string firstButtonLocalizedText, string firstSpriteID, ReactiveCommand secondButton, string secondButtonLocalizedText, string secondSpriteID) {
            TitleLocalizedText = titleLocalizedText;
            QuestionMarkCommand = questionMarkCommand;
            CloseCommand = closeCommand;
            FirstButton = firstButton;
            FirstButtonLocalizedText = firstButtonLocalizedText;
            FirstSpriteID = firstSpriteID;
            SecondButton = secondButton;
            SecondButtonLocalizedText = secondButtonLocalizedText;
            SecondSpriteID = secondSpriteID;
        }

        public class Builder {
            /// <summary>
            /// Filled by Zenject injection, so Build needs an injected builder for the close
            /// command to have a stack to clear.
            /// </summary>
            [Inject] ScreenSpaceViewStack ScreenSpaceViewStack;
            
            /// <summary>
            /// Takes no close command; the one it creates goes between questionMarkCommand and the
            /// first button in the constructor call.
            /// </summary>
            public Memo2Buttons Build (string title, ReactiveCommand questionMarkCommand, ReactiveCommand firstButtonCommand, string firstButtonText, string firstButtonSprite, ReactiveCommand secondButtonCommand, string secondButtonText, string secondButtonSprite) {
                // Closing always clears the whole view stack, not only this dialog, so any screens
                // under it are removed as well.
                return new Memo2Buttons(title, questionMarkCommand, Command.Create(ScreenSpaceViewStack.Clear), firstButtonCommand, firstButtonText, firstButtonSprite, secondButtonCommand, secondButtonText, secondButtonSprite);
            }
        }
    }
}

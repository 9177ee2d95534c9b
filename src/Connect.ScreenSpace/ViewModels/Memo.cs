/*
 * Holds the data for a memo panel: a title, a list of content elements and the commands for
 * closing, going back and the question mark. The nested Element classes are plain holders that are
 * set in their constructors and placed in the untyped Elements array, so one memo can mix them in
 * any order. Missing optional commands are replaced with disabled ones, so these properties are
 * never null.
 */
using Connect.GUISupport;
using Connect.GUISupport.FormElements;
using Connect.Translation;
using Connect.Utilities;
using Connect.Utilities.ExtensionMethods.Reactive;
using UniRx;
using UnityEngine;

namespace Connect.ScreenSpace.ViewModels {
    public class Memo : ViewModel {
        public ReactiveCommand QuestionMarkCommand { get; }
        public string Title { get; }
        public ReactiveCommand CloseCommand { get; }
        /// <summary>
        /// The array is typed as object, so nothing here limits which element types it holds or
        /// checks them for null.
        /// </summary>
        public object[] Elements { get; }
        public ReactiveCommand GoBackCommand { get; }

        public Memo(string title, object[] elements, ReactiveCommand closeCommand, ReactiveCommand questionMarkCommand = null, ReactiveCommand goBackCommand = null) {
            Title = title;
            Elements = elements;
            CloseCommand = closeCommand;
            // A disabled command stands in for an omitted one, so the command can be bound without
            // a null check.
            GoBackCommand = goBackCommand ?? Command.CreateDisabled();
            QuestionMarkCommand = questionMarkCommand ?? Command.CreateDisabled();
        }

        public static class Element {
            
            public class ImageSmallCentered {
                public ImageSmallCentered(string sprite) {
                    Sprite = sprite;
                }

                public string Sprite { get; }
            }

            public class ImageTextButtonCentered {
                public ImageTextButtonCentered(string sprite, string text, ReactiveCommand clickCommand) {
                    Sprite = sprite;
                    Text = text;
                    ClickCommand = clickCommand;
                }

                public string Sprite { get; }
                public string Text { get; }
                public ReactiveCommand ClickCommand { get; }
            }

            public class ImageTextButtonRight {
                public ImageTextButtonRight(string sprite, string text, ReactiveCommand clickCommand) {
                    Sprite = sprite;
                    Text = text;
                    ClickCommand = clickCommand;
                }

                public string Sprite { get; }
                public string Text { get; }
                public ReactiveCommand ClickCommand { get; }
            }
            
            public class LabelInputField {
                /// <summary>
                /// The input type defaults to Alphanumeric; the ReactiveProperty passed in is kept
                /// as is, so edits made through the element reach the caller's property.
                /// </summary>
                public LabelInputField(string headerText, ReactiveProperty<string> inputText, InputType inputTextType = InputType.Alphanumeric) {
                    HeaderText = headerText;
                    InputText = inputText;
                    InputTextType = inputTextType;
                }

                public string HeaderText { get; }
                public ReactiveProperty<string> InputText { get; }
                public InputType InputTextType { get; }
                
                /// <summary>
                /// The explicit int base gives the members the values 0 to 3 in the order they are
                /// declared.
                /// </summary>
                public enum InputType : int {
                    Alphanumeric, Numeric, Password, Email
                }
            }

            public class ProgressBar {
                /// <summary>
                /// The value is passed through as given, and nothing here keeps it in the 0 to 1
                /// range.
                /// </summary>
                public ProgressBar(IReadOnlyReactiveProperty<float> normalizedValue) {
                    NormalizedValue = normalizedValue;
                }

                public IReadOnlyReactiveProperty<float> NormalizedValue { get; }
            }
            
            /// <summary>
            /// The class has no constructor or setters, so its properties keep their default
            /// values.
            /// </summary>
            public class LabelToggleButton {
                public string Label { get; }
                public IReadOnlyReactiveProperty<bool> IsSelected { get; }
                public ReactiveCommand ToggleCommand { get; }
            }

            public class SingleLineText {
                /// <summary>
                /// Unlike the other elements, the text is a public field, so it can be reassigned
                /// after the element is built.
                /// </summary>
                public string Text;

                public SingleLineText(string text) {
                    Text = text;
                }
            }
            
            public class MultiLineText {
                public string Text;

                public MultiLineText(string text) {
                    Text = text;
                }
            }

            /// <summary>
            /// The class has no members; an instance carries nothing but its type.
            /// </summary>
            public class Divider { }
        }
    }
}

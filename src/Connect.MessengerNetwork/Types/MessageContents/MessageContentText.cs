/*
 * Text content whose text is replaced at construction when it matches a known bot message, given
 * either as a translation key or as its English sentence. Any other text is kept as given. The
 * stored text is the description, and it is also what ConversationProperties scans for a question
 * mark.
 */
using Connect.MessengerNetwork.Interfaces;
using Connect.Translation;
using Connect.UnityBridge;
using UniRx;

namespace Connect.MessengerNetwork.Types.MessageContents
{
    public class MessageContentText : IMessageContent
    {
        public string Text { get; }
        
        public MessageContentText(string text)
        {
            Text = LocalizeSpecialMessagesOrDefault(text);
        }

        public string GetDescription() => Text;

        #region Translation of special messages

        /// <summary>
        /// Each case maps a key, or its English wording, to the same translation, so both forms
        /// read alike. Unmatched text, including empty text, comes back unchanged. Example: the key
        /// GameBot.DefaultMessage and the GameBot greeting both return
        /// Translator.tr("GameBot.DefaultMessage").
        /// </summary>
        public string LocalizeSpecialMessagesOrDefault(string text)
        {
            switch (text)
            {
                case "BugBot.DefaultMessagePC":
                    return Translator.tr("BugBot.DefaultMessagePC");
                case "BugBot.DefaultMessageMobile":
                    return Translator.tr("BugBot.DefaultMessageMobile");
                // This sentence names no platform, so Device.IsMobile picks the mobile or PC
                // wording. The choice is made once, when the content is constructed.
                case "If you have any issues with the app, or want to share feedback, just talk to me!":
                    if (Device.IsMobile)
                        return Translator.tr("BugBot.DefaultMessageMobile");
                    else
                        return Translator.tr("BugBot.DefaultMessagePC");
                case "BugBot.SaysThankYou":
                    return Translator.tr("BugBot.SaysThankYou");
                case "Thank you very much for your bug report! You will find a gray duckling as gift in the album.":
                    return Translator.tr("BugBot.SaysThankYou");
                case "GameBot.DefaultMessage":
                    return Translator.tr("GameBot.DefaultMessage");
                case "Hi, I am GameBot, click on the dice to play with me!":
                    return Translator.tr("GameBot.DefaultMessage");
                case "NewsBot.DefaultMessage":
                    return Translator.tr("NewsBot.DefaultMessage");
                case "Hi, I am NewsBot, and I will give you updates on the development of connect!":
                    return Translator.tr("NewsBot.DefaultMessage");
                case "NewsBot.MessageResponse":
                    return Translator.tr("NewsBot.MessageResponse");
                case "Sorry, I am not interested in small talk. Show me some pics instead!":
                    return Translator.tr("NewsBot.MessageResponse");
                case "NewsBot.RightImageMessage":
                    return Translator.tr("NewsBot.RightImageMessage");
                case "Wow, exciting picture!":
                    return Translator.tr("NewsBot.RightImageMessage");
                case "NewsBot.WrongImageMessage":
                    return Translator.tr("NewsBot.WrongImageMessage");
                case "Boring, show me something else!":
                    return Translator.tr("NewsBot.WrongImageMessage");
                default:
                    return text;
            }
        }

        #endregion
    }

}

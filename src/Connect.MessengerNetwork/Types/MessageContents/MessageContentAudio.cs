/*
 * Audio content that only carries the file id and URL it was given. Its description is the
 * translated R.Audio text, whatever the file.
 */
using Connect.GUISupport;
using Connect.MessengerNetwork.Interfaces;
using Connect.MessengerNetwork.Models;
using Connect.Translation;
using UniRx;
using URL = Connect.GUISupport.URL;

namespace Connect.MessengerNetwork.Types.MessageContents
{
    public class MessageContentAudio : IMessageContent
    {
        public System.Guid FileID { get; }
        public URL FileURL { get; }

        public MessageContentAudio(System.Guid fileID, URL fileURL)
        {
            FileID = fileID;
            FileURL = fileURL;
        }

        public string GetDescription() => Translator.tr("R.Audio");
    }
}

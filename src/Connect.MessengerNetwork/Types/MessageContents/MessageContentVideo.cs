/*
 * Video content that only carries the file id and URL it was given. Its description is the
 * translated R.Video text and does not depend on the file.
 */
using Connect.GUISupport;
using Connect.MessengerNetwork.Interfaces;
using Connect.MessengerNetwork.Models;
using Connect.Translation;
using UniRx;
using URL = Connect.GUISupport.URL;

namespace Connect.MessengerNetwork.Types.MessageContents
{
    public class MessageContentVideo : IMessageContent
    {
        #region Input
        
        #region Public properties

        public System.Guid FileID { get; }
        public URL FileURL { get; }
        
        #endregion
        
        public MessageContentVideo(System.Guid fileID, URL fileURL)
        {
            FileID = fileID;
            FileURL = fileURL;
        }
        #endregion

        
        #region IMessageContent implementation

        public string GetDescription() => Translator.tr("R.Video");

        #endregion
    }
}

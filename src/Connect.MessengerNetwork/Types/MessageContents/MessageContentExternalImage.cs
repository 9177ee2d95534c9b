/*
 * Image content loaded from a given URL string instead of through the file service. The loader
 * ignores the resolution it is asked for and loads the whole image, converting the string to a URL
 * each time the loader runs.
 */
using Connect.GUISupport;
using Connect.MessengerNetwork.Interfaces;
using Connect.Translation;
using UniRx;
using UnityEngine;

namespace Connect.MessengerNetwork.Types.MessageContents
{
    public class MessageContentExternalImage : IMessageContent
    {
        #region Public properties

        public ScaledTextureLoader Texture { get; }
        
        #endregion

        #region Constructors
        
        public MessageContentExternalImage(string url)
        {
            Texture = new ScaledTextureLoader(res => TextureUtils.LoadFromURL(url.ToURL()));
        }

        #endregion

        #region IMessageContent implementation
        
        public string GetDescription() => Translator.tr("R.Image");

        #endregion
    }

}

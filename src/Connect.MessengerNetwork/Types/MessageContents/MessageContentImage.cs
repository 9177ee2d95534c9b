/*
 * Image content built from a chat payload by the nested Builder. The Builder copies the file id,
 * size and thumbnail bytes and sets up a texture loader. The loader yields the embedded thumbnail
 * first, then the file service's image at the requested resolution.
 */
using System;
using Connect.Files;
using Connect.GUISupport;
using Connect.MessengerNetwork.Interfaces;
using Connect.Shared.ProtoMessages;
using Connect.Translation;
using UniRx;
using UnityEngine;
using Zenject;

namespace Connect.MessengerNetwork.Types.MessageContents
{
    public class MessageContentImage : IMessageContent
    {
        #region Input
        
        #region Public properties

        public Guid FileID { get; private set; }
        public int ImageWidth { get; private set; }
        public int ImageHeight { get; private set; }
        public byte[] ThumbnailBytes { get; private set; }

        #endregion
        
        #endregion

        #region Output

        public ScaledTextureLoader Texture { get; private set; }

        #endregion

        
        #region IMessageContent implementation

        public string GetDescription() => Translator.tr("R.Image");

        #endregion
        
        #region Builder
        
        public class Builder
        {
            /// <summary>
            /// Set by injection. Build's loader reads it only when a texture is requested, so it
            /// must be set by then.
            /// </summary>
            [Inject] private IFileService FileService;

            public MessageContentImage Build(Shared.ProtoMessages.Chat.ChatMessagePayloadImage payload)
            {
                var vm = new MessageContentImage();
                vm.FileID = payload.FileId.ToGuid();
                vm.ImageWidth = payload.Width;
                vm.ImageHeight = payload.Height;
                vm.ThumbnailBytes = payload.ThumbnailBytes.ToByteArray();
                
                // Observable.Return yields the decoded thumbnail as soon as the loader is
                // subscribed. Merge then passes on the scaled image when its load finishes, so a
                // low-quality picture comes first.
                vm.Texture = new ScaledTextureLoader(res => 
                    Observable.Return(TextureUtils.LoadFromJPG(vm.ThumbnailBytes))
                        .Merge(TextureUtils.LoadScaledFromURL(FileService.GetURL(vm.FileID))(res)));
                
                return vm;
            }
        }
        
        #endregion
    }

}

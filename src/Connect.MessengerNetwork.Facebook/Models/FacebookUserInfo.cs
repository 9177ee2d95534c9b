/*
 * Represents a network User as an IUserInfo. Builder copies the ID, the name as a reactive
 * property and the name/value properties into a list, and sets up a photo loader that picks the
 * thumbnail or the large image by requested resolution. OnlineStatus is always null.
 * BuildLocalUser returns a placeholder with an empty ID and no photo or properties.
 */
namespace Connect.MessengerNetwork.Facebook.Models
{
    using System.Collections.Generic;
    using System.Linq;
    using Connect.GUISupport;
    using Connect.MessengerNetwork.Interfaces;
    using Connect.MultiMessenger.Protobuf;
    using UniRx;
    using ExtensionMethods = Connect.GUISupport.ExtensionMethods;

    internal class FacebookUserInfo : IUserInfo
    {
        public FacebookUserInfo(string networkUserID, IReadOnlyReactiveProperty<string> userName, ScaledTextureLoader photo, IList<KeyValuePair<string, string>> properties)
        {
            this.NetworkUserID = networkUserID;
            this.UserName = userName;
            this.Photo = photo;
            this.Properties = properties;
        }

        #region Properties

        public string NetworkUserID { get; }
        public IReadOnlyReactiveProperty<string> UserName { get; }
        public ScaledTextureLoader Photo { get; }
        public IReadOnlyReactiveProperty<Shared.ProtoMessages.Contacts.OnlineStatus> OnlineStatus { get; } = null;
        public IList<KeyValuePair<string, string>> Properties { get; }

        #endregion

        #region Builder

        internal class Builder
        {
            public FacebookUserInfo Build(User u)
            {
                // Both caches are created per build, so two builds for the same user do not share
                // cached photos. A user without photo URLs gets no photo.
                var hasPhoto = !string.IsNullOrEmpty(u.ImageSrc) && !string.IsNullOrEmpty(u.ImageThumbSrc);
                var imageCacheLarge = hasPhoto ? new CroppedTextureCache(u.ImageSrc.ToURL()) : null;
                var imageCacheSmall = hasPhoto ? new CroppedTextureCache(u.ImageThumbSrc.ToURL()) : null;

                return new FacebookUserInfo(
                    u.UserId,
                    new ReactiveProperty<string>(u.UserName),
                    hasPhoto
                        ? new ScaledTextureLoader(res => res <= 128
                                                             ? imageCacheSmall.LoadCroppedAndScaled(res)
                                                             : imageCacheLarge.LoadCroppedAndScaled(res))
                        : null,
                    u.Properties
                     .Select(p => new KeyValuePair<string, string>(p.Name, p.Value))
                     .ToList()
                );
            }

            public static FacebookUserInfo BuildLocalUser()
            {
                // Photo and Properties are null here, so callers reading them must allow for null.
                return new FacebookUserInfo("", new ReactiveProperty<string>("[Local]"), null, null);
            }
        }

        #endregion
    }
}

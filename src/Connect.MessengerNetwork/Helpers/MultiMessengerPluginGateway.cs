/*
 * Adapts the Android multi-messenger plugin to observables for one network id, which is sent with
 * every request. The plugin is looked up once and may be absent. In that case login yields false
 * and every other request completes without a value. Plugin errors are logged and swallowed, so
 * callers see a failed request as an empty sequence, never as an error.
 */
using System;
using Connect.Logging;
using Connect.MultiMessenger.Protobuf;
using Connect.NativePluginInteraction.Plugins;
using Connect.Utilities;
using Connect.Utilities.ExtensionMethods.Reactive;
using JetBrains.Annotations;
using Connect.DependencyInjection;
using UniRx;

namespace Connect.MessengerNetwork.Helpers
{

    public class MultiMessengerPluginGateway
    {
        private readonly string _networkId;
        /// <summary>
        /// Null when the injector has no plugin; the request methods check for this with _plugin?.
        /// or an explicit test.
        /// </summary>
        [CanBeNull] private readonly AndroidMultiMessengerPlugin _plugin;
        private Exception _exception = null;
        
        public MultiMessengerPluginGateway(string networkId)
        {
            _plugin = Injector.TryResolve<AndroidMultiMessengerPlugin>();
            _networkId = networkId;
        }
        
        public IObservable<bool> TryLogin(string username, string password)
        {
            if (_plugin == null)
                return false.YieldObservable();
            
            var loginRequest = _plugin.Login(_networkId, new LoginParams
                {
                    UserName = username,
                    Password = password
                });
                
            // Each value from the plugin becomes true and any error becomes a single false, so
            // this result never errors.
            return loginRequest.Select(_ => true).Catch((Exception ex) => false.YieldObservable());
        }
        
        public IObservable<GetUsersResult> GetUsers() => Wrap(_plugin?.GetUsers(_networkId, new GetUsersParams()));

        public IObservable<GetConversationsResult> GetConversations(int offset, int limit) => 
            Wrap(_plugin?.GetConversations(_networkId, 
                new GetConversationsParams {Offset = offset, Limit = limit}));
        
        public IObservable<GetMessagesResult> GetMessages(string conversationId, int num, DateTime? untilTime = null)
        {
            var request = new GetMessagesParams
                {
                    ConversationId = conversationId, 
                    Limit = num, 
                    Offset = 0
                };
            
            if (untilTime.HasValue)
            {
                // Without untilTime the timestamp field keeps its default. Offset is always 0, so
                // successive pages can differ only by untilTime.
                request.UntilUnixTimestamp = untilTime.Value.ToUnixTimestamp();
            }

            return Wrap(_plugin?.GetMessages(_networkId, request));
        }

        public IObservable<SendMessageResult> SendMessage(string conversationId, string text, string attachmentUri) => 
            Wrap(_plugin?.SendMessage(_networkId,
                new SendMessageParams{ConversationId = conversationId, Body = text, AttachmentUri = attachmentUri}));

        public IObservable<MarkAllAsReadResult> MarkAllAsRead(string conversationId) => 
            Wrap(_plugin?.MarkAllAsRead(_networkId, 
                new MarkAllAsReadParams{ConversationId = conversationId}));
        
        /// <summary>
        /// CatchIgnore logs the exception, keeps it in _exception and then ends the sequence
        /// quietly. Values emitted before the error still reach the subscriber.
        /// </summary>
        private IObservable<T> Wrap<T>([CanBeNull] IObservable<T> observable)
        {
            // Without a plugin, a call ends without a value, as a failed one does.
            if (observable == null)
                return Observable.Empty<T>();

            return observable.CatchIgnore((Exception ex) =>
            {
                Log.Error("Error in MultiMessengerPlugin: {ex}", ex);
                _exception = ex;
            });
        }
    }

}

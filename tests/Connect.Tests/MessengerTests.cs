/*
 * Checks the messenger stack of a network reached through a device plugin. The static constructor
 * adds users to the plugin, registers it in the injector, logs the gateway in and waits until the
 * first user is known, all before any test runs. Tests build conversation properties, message
 * contents, conversations and messages through injector-resolved builders. They check both what
 * views are told and what the plugin stores. Stored reads messages back through the gateway, and
 * Execute runs a command on the loop and pumps until a condition holds. Timestamps are offsets in
 * seconds from Past.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Connect.Configuration;
using Connect.DependencyInjection;
using Connect.Files;
using Connect.GUISupport;
using Connect.MessengerNetwork.Facebook.Internal;
using Connect.MessengerNetwork.Facebook.Models;
using Connect.MessengerNetwork.Helpers;
using Connect.MessengerNetwork.Interfaces;
using Connect.MessengerNetwork.Types.MessageContents;
using Connect.MultiMessenger.Protobuf;
using Connect.NativePluginInteraction.Plugins;
using Connect.Shared.ProtoMessages;
using Connect.Shared.ProtoMessages.Chat;
using Connect.ThreadSupport;
using Connect.Translation;
using Connect.Utilities;
using ConnectServer;
using Google.Protobuf;
using Xunit;
using IMessage = Connect.MessengerNetwork.Interfaces.IMessage;
using Message = Connect.MultiMessenger.Protobuf.Message;

namespace Connect.Tests
{
	public class MessengerTests
	{
		const string Me = "me", Password = "secret";
		static readonly ConnectServerApp Server = ServerFixture.Server;
		static readonly string Static = GlobalConfiguration.Instance.ConnectServer.MakeURL("static/");
		/// <summary>
		/// Ten days back, so the first send in a conversation comes after more than two days
		/// without sending.
		/// </summary>
		static readonly long Past = DateTime.UtcNow.AddDays(-10).ToUnixTimestamp();
		// Made before the device plugin is registered.
		static readonly MultiMessengerPluginGateway WithoutPlugin = new MultiMessengerPluginGateway(FacebookPlugin.NetworkID);
		/// <summary>
		/// Static field initializers run in textual order before the static constructor body, so
		/// this login happens while no plugin is registered; it yields false.
		/// </summary>
		static readonly bool LoginWithoutPlugin = TestLoop.Await(WithoutPlugin.TryLogin(Me, Password));
		/// <summary>
		/// Built with the same credentials the tests log in with, so a different password fails.
		/// </summary>
		static readonly AndroidMultiMessengerPlugin Plugin = new AndroidMultiMessengerPlugin(FacebookPlugin.NetworkID, Me, Password);
		static readonly FacebookPlugin Gateway;
		static readonly IUserInfo Anna;

		static MessengerTests()
		{
			// The first user has a photo, a thumbnail and one property; the second has none of
			// these.
			Plugin.AddUser(new User { UserId = "anna", UserName = "Anna", ImageSrc = Static + "Sticker/Duck.png", ImageThumbSrc = Static + "Objects3D/Ball.png", Properties = { new UserProperty { Name = "City", Value = "Berlin" } } });
			Plugin.AddUser(new User { UserId = "bob", UserName = "Bob" });
			// Registered before the gateway is resolved, so the gateway works through this plugin.
			Injector.RegisterInstance(Plugin);
			Gateway = Get<FacebookPlugin>();
			Assert.True(TestLoop.Await(Gateway.TryLogin(Me, Password)));
			var users = Get<FacebookUserRepository>();
			// The user repository fills asynchronously, so the user is read only once it is known.
			TestLoop.PumpUntil(() => users.GetUserInfo("anna") != null);
			Anna = users.GetUserInfo("anna");
		}

		[Fact]
		public void ConversationStatus_UnreadQuestionsReplyMarkRead_OldAtFront()
		{
			var builder = Get<FacebookMessage.Builder>();
			IMessage message(long at, string sender, string body, bool unread = false) => builder.Build(Msg(at, sender, body, unread));
			var props = ConversationProperties.Create(FacebookUserRepository.LocalUser);
			// What a subscribed view is told, as it is told.
			var told = new List<string>();
			// Each entry is the unread count, the count since my last response, whether a question
			// arrived, and the status type.
			props.ConversationStatus.Subscribe(s => told.Add($"{s.NumMessagesUnread} {s.NumMessageSinceMyLastResponse} {s.ReceivedQuestionSinceMyLastResponse} {s.StatusType}"));

			// The trace: start 0 0 False Neutral; unread Hi gives 1 1; the read question gives 1 2
			// True; marking read gives 0 2 True WaitingForMyResponse; my reply resets to 0 0;
			// their Good gives 0 1 WaitingForTheirResponse.
			var hi = message(10, "anna", "Hi", unread: true);
			props.AddNewMessageCommand.Execute(hi);
			props.AddNewMessageCommand.Execute(message(11, "anna", "How are you?"));
			props.MarkAllAsReadCommand.Execute();
			Assert.NotNull(hi.TimeSeenByReceiver.Value);

			var mine = message(12, Me, "Fine?");
			props.AddNewMessageCommand.Execute(mine);
			props.AddNewMessageCommand.Execute(message(13, "anna", "Good"));

			// Older messages go to the front and change neither the status nor the last messages.
			props.AddOldMessageCommand.Execute(message(2, Me, "Earlier"));
			props.AddOldMessageCommand.Execute(message(1, "anna", "Earliest?", unread: true));
			// ConversationIndex is the timestamp, and old messages are inserted at the front in
			// time order.
			Assert.Equal(new long[] { 1, 2, 10, 11, 12, 13 }.Select(i => Past + i), props.Messages.Select(m => m.ConversationIndex));
			Assert.Same(mine, props.MyLastMessage.Value);
			Assert.Equal("Good", Body(props.TheirLastMessage.Value));
			// Six entries, none for the two old messages, so adding them changed no status.
			Assert.Equal(new[] { "0 0 False Neutral", "1 1 False HasUnread", "1 2 True HasUnread", "0 2 True WaitingForMyResponse", "0 0 False Neutral", "0 1 False WaitingForTheirResponse" }, told);
		}

		[Fact]
		public void MessageContents_BotTexts_ImageThumbnailThenFile()
		{
			// Given exactly this text, Text returns the translation of BugBot.DefaultMessageMobile
			// instead.
			Assert.Equal(Translator.tr("BugBot.DefaultMessageMobile"), new MessageContentText("If you have any issues with the app, or want to share feedback, just talk to me!").Text);
			Assert.Equal("Hi?", new MessageContentText("Hi?").GetDescription());

			BackgroundWorkerThread.Start();
			var thumbnail = Served("Objects3D/Ball.png");
			var image = Path.Combine(ConnectServerApp.WebRoot, "static/Sticker/Duck.png").ToURL();
			var fileId = TestLoop.Run(() => Injector.Resolve<IFileService>().AddFileWithoutUpload(image));
			// The payload carries both the file id of the full image and the thumbnail bytes.
			var content = TestLoop.Run(() => Injector.Resolve<MessageContentImage.Builder>().Build(new ChatMessagePayloadImage { FileId = fileId.ToUUID(), Width = 256, Height = 256, ThumbnailBytes = ByteString.CopyFrom(thumbnail) }));
			// Loading at 128 emits twice: first the thumbnail bytes unchanged, then the full image
			// at 128 by 128.
			var textures = TestLoop.AwaitAll(content.Texture.Load(128));
			Assert.Equal(2, textures.Count);
			Assert.Equal(thumbnail, textures[0].EncodedBytes);
			Assert.Equal((128, 128), (textures[1].width, textures[1].height));

			Assert.Equal(Translator.tr("R.Image"), content.GetDescription());
			Assert.Equal(Translator.tr("R.Image"), new MessageContentExternalImage(image.Url).GetDescription());
			Assert.Equal(Translator.tr("R.Audio"), new MessageContentAudio(fileId, image).GetDescription());
			Assert.Equal(Translator.tr("R.Video"), new MessageContentVideo(fileId, image).GetDescription());
		}

		[Fact]
		public void Gateway_GoesThroughPlugin_ErrorsEndQuietlyLogged()
		{
			// The gateway built before registration has no plugin: login fails and message
			// requests end empty.
			Assert.False(LoginWithoutPlugin);
			Assert.Empty(TestLoop.AwaitAll(WithoutPlugin.GetMessages("c-gateway", 10)));
			Assert.False(TestLoop.Await(Gateway.TryLogin(Me, "wrong")));
			Plugin.AddConversation("c-gateway", "anna");
			Plugin.AddMessage("c-gateway", Msg(0, "anna", "One", true));
			Plugin.AddMessage("c-gateway", Msg(1000, "anna", "Two", true));

			// The sent message is appended after the two existing ones and stored with the local
			// user as sender.
			TestLoop.AwaitAll(Gateway.SendMessage("c-gateway", "Three", ""));
			Assert.Equal(new[] { "anna:One", "anna:Two", "me:Three" }, Stored("c-gateway").Select(m => m.SenderId + ":" + m.Body));
			// With the bound Past + 1000, only the message at Past + 0 comes back.
			Assert.Equal("One", TestLoop.Await(Gateway.GetMessages("c-gateway", 10, (Past + 1000).FromUnixTimestamp())).Message.Single().Body);
			TestLoop.AwaitAll(Gateway.MarkAllAsRead("c-gateway"));
			Assert.DoesNotContain(Stored("c-gateway"), m => m.IsUnread);

			using (var log = new LogCapture()) {
				// For an unknown conversation the stream ends empty, with an error line logged
				// instead of an error passed on.
				Assert.Empty(TestLoop.AwaitAll(Gateway.GetMessages("c-unknown", 10)));
				Assert.Contains(log.Lines, line => line.Text.StartsWith("Error in MultiMessengerPlugin") && line.Text.Contains("c-unknown"));
			}
		}

		[Fact]
		public void Conversation_Newest50_NewOnes_OlderPages_NewOnesAfterPaging()
		{
			Plugin.AddConversation("c-page", "anna");
			// 120 messages one thousand seconds apart.
			for (var i = 0; i < 120; i++)
				Plugin.AddMessage("c-page", Msg(i * 1000, "anna", "m" + i));
			var update = TestLoop.Await(Gateway.GetConversations(0, 100)).Conversations.Single(x => x.ConversationId == "c-page");
			var c = TestLoop.Run(() => Injector.Resolve<FacebookConversation.Builder>().Build(update));
			// A new conversation first loads the newest 50.
			TestLoop.PumpUntil(() => c.Messages.Count == 50);

			// Returns false when the update's message count matches what is already known.
			Assert.False(TestLoop.Run(() => c.TryLoadNewMessages(update)));
			Plugin.AddMessage("c-page", new Message { SenderId = "anna", Body = "new1" });
			Plugin.AddMessage("c-page", new Message { SenderId = "anna", Body = "new2" });
			// The count tells the conversation that two more messages exist; it then loads them,
			// 50 + 2 = 52.
			update.MessageCount = 122;
			Assert.True(TestLoop.Run(() => c.TryLoadNewMessages(update)));
			TestLoop.PumpUntil(() => c.Messages.Count == 52);

			// Each page adds up to 50 older messages: 52 to 102, then only the remaining 20 to
			// reach 122.
			foreach (var count in new[] { 102, 122 })
				Execute(c.LoadOlderMessagesCommand, () => c.Messages.Count == count);
			Assert.Equal(Enumerable.Range(0, 120).Select(i => "m" + i).Concat(new[] { "new1", "new2" }), c.Messages.Select(Body));
			// A further page finds nothing older and disables the command.
			Execute(c.LoadOlderMessagesCommand, () => !c.LoadOlderMessagesCommand.CanExecute.Value);

			Plugin.AddMessage("c-page", new Message { SenderId = "anna", Body = "new3" });
			update.MessageCount = 123;
			// Messages that arrive after paging are still appended at the end: 122 + 1 = 123.
			Assert.True(TestLoop.Run(() => c.TryLoadNewMessages(update)));
			TestLoop.PumpUntil(() => c.Messages.Count == 123);
			Assert.Equal("new3", Body(c.Messages.Last()));
		}

		[Fact]
		public void Conversation_Send_Toast_MarkReadOncePerFrame()
		{
			// Stickers are fetched from the test server's static folder.
			GlobalConfiguration.Instance.StickerServer.Set(Static);
			Plugin.AddConversation("c-send", "anna");
			Plugin.AddMessage("c-send", Msg(0, "anna", "Hello?", true));
			var builder = Get<FacebookConversation.Builder>();
			var c = TestLoop.Run(() => builder.Build("c-send", Anna, 1));
			TestLoop.PumpUntil(() => c.Messages.Count == 1);

			// The suffix only when nothing was sent for two days.
			foreach (var (text, count) in new[] { ("Hi", 2), ("Bye", 3) })
				Execute(c.SendTextMessageCommand, () => c.Messages.Count == count, text);
			// Only Hi carries the suffix; Bye follows it within two days.
			Assert.Equal(new[] { "Hello?", "Hi\n(sent by connect)", "Bye" }, c.Messages.Select(Body));

			var photo = (Static + "Objects3D/Ball.png").ToURL();
			Execute(c.SendImageCommand, () => c.Messages.Count == 4, photo);
			Execute(c.SendSpecialPayloadCommand, () => c.Messages.Count == 5, new ChatMessagePayloadSticker { AssetPath2D = "Assets/Connect/FrontEnd/ItemGallery/Sticker/Duck.png" });
			// Skips Hello?, Hi and Bye, leaving the image and the sticker.
			var sent = Stored("c-send").Skip(3).Select(m => m.ImageAttachmentSrc.Single());
			// The image is sent as its URL, while the sticker's served PNG bytes are sent inline
			// as a base64 data URL.
			Assert.Equal(new[] { photo.Url, "data:image/png;base64," + Convert.ToBase64String(Served("Sticker/Duck.png")) }, sent);

			var before = Plugin.MarkAllAsReadCount;
			// Two executions in one step lead to a single MarkAllAsRead call on the plugin.
			TestLoop.Run(() => { c.MarkAsReadCommand.Execute(); c.MarkAsReadCommand.Execute(); });
			TestLoop.PumpUntil(() => Plugin.MarkAllAsReadCount > before);
			// Extra frames make sure no second call follows later.
			TestLoop.Pump(3);
			Assert.Equal(before + 1, Plugin.MarkAllAsReadCount);

			// A conversation the network does not have: the send fails.
			var gone = TestLoop.Run(() => builder.Build("c-gone", Anna, null));
			using (var log = new LogCapture()) {
				// A failed send shows a toast, which is logged as a line starting with "Toast:".
				Execute(gone.SendTextMessageCommand, () => log.Lines.Any(line => line.Text.StartsWith("Toast:")), "Hi");
				Assert.Contains(log.Lines, line => line.Text == "Toast: " + Translator.tr("R.BugMaybeBecauseOffline"));
				// A sticker the server does not have: nothing is sent.
				var offline = "Toast: " + Translator.tr("R.CantDoThatWhenOffline");
				Execute(c.SendSpecialPayloadCommand, () => log.Lines.Any(line => line.Text == offline), new ChatMessagePayloadSticker { AssetPath2D = "Sticker/Missing.png" });
				// Five messages are still stored, so the missing sticker was not sent.
				Assert.Equal(5, Stored("c-send").Count);
			}
		}

		[Fact]
		public void MessageAndUserBuilders_UserWithoutPhoto()
		{
			var builder = Get<FacebookMessage.Builder>();
			var image = builder.Build(new Message { UnixTimestamp = Past, SenderId = "anna", Body = "Look", ImageAttachmentSrc = { Static + "Sticker/Duck.png" }, IsUnread = true });
			// An image attachment makes the content an external image.
			Assert.IsType<MessageContentExternalImage>(image.Content);
			Assert.Same(Anna, image.Sender);
			Assert.Equal(Past.FromUnixTimestamp(), image.TimeSent.Value);
			Assert.Null(image.TimeSeenByReceiver.Value);
			// Messages that are not unread get a seen time; unread ones keep null.
			Assert.NotNull(builder.Build(Msg(0, "anna", "Seen")).TimeSeenByReceiver.Value);
			// An unknown sender maps to the local user, and a null body becomes "[Unreadable]".
			var unreadable = builder.Build(Msg(0, "stranger", null));
			Assert.Equal("[Unreadable]", Body(unreadable));
			Assert.Same(FacebookUserRepository.LocalUser, unreadable.Sender);
			Assert.Null(unreadable.TimeSeenByReceiver.Value);

			Plugin.AddConversation("c-direct", "anna");
			var sending = TestLoop.Run(() => builder.BuildAndSend("c-direct", "Direct", ""));
			// BuildAndSend returns at once; the server time is set later, when the send has gone
			// through.
			Assert.Null(sending.TimeReachedServer.Value);
			TestLoop.PumpUntil(() => sending.TimeReachedServer.Value.HasValue);
			// Empty text with an image URL gives external image content.
			Assert.IsType<MessageContentExternalImage>(TestLoop.Run(() => builder.BuildAndSend("c-direct", "", Static + "Sticker/Duck.png")).Content);

			Assert.Equal("Anna", Anna.UserName.Value);
			Assert.Equal(new KeyValuePair<string, string>("City", "Berlin"), Anna.Properties.Single());
			// Asking for 128 yields a 64-wide image while asking for 129 yields 129 wide, so the
			// requested size changes which image is loaded.
			Assert.Equal(64, TestLoop.AwaitAll(Anna.Photo.Load(128)).Single().width);
			Assert.Equal(129, TestLoop.AwaitAll(Anna.Photo.Load(129)).Single().width);
			// A user added without images has no Photo at all.
			Assert.Null(Get<FacebookUserRepository>().GetUserInfo("bob").Photo);
		}

		static byte[] Served(string path) => File.ReadAllBytes(Path.Combine(ConnectServerApp.WebRoot, "static", path));

		static Message Msg(long at, string sender, string body, bool unread = false) =>
			new Message { UnixTimestamp = Past + at, SenderId = sender, Body = body, IsUnread = unread };

		static string Body(IMessage message) => ((MessageContentText)message.Content).Text;

		/// <summary>
		/// Up to 1000 messages, more than any test stores in one conversation.
		/// </summary>
		static List<Message> Stored(string conversationId) => TestLoop.Await(Gateway.GetMessages(conversationId, 1000)).Message;

		/// <summary>
		/// The parameter defaults to default(T) for commands that ignore it; the command runs on
		/// the loop, then frames are pumped until the condition holds.
		/// </summary>
		static void Execute<T>(UniRx.ReactiveCommand<T> command, Func<bool> until, T parameter = default)
		{
			TestLoop.Run(() => command.Execute(parameter));
			TestLoop.PumpUntil(until);
		}

		/// <summary>
		/// Resolves on the loop thread instead of the test's thread.
		/// </summary>
		static T Get<T>() => TestLoop.Run(Injector.Resolve<T>);
	}
}

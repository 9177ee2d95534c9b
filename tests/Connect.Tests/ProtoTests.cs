/*
 * Checks the protobuf message layer in Connect.Shared.ProtoMessages. Any must serialize and
 * deserialize a message from each proto file back to an equal object of the same type. ToString
 * must render set fields as compact JSON, Pack and Unpack must fail on types outside their list,
 * and each message type's descriptor must name and map back to its own CLR type. Messages carry
 * fresh UUIDs from Id and other non-default values so that the comparisons test real content.
 */
using System;
using System.Linq;
using Connect.Shared.ProtoMessages;
using Connect.Shared.ProtoMessages.Chat;
using Connect.Shared.ProtoMessages.Contacts;
using Connect.Shared.ProtoMessages.Items;
using Connect.Shared.ProtoMessages.MessengerNetwork;
using Connect.Shared.ProtoMessages.Videos;
using Google.Protobuf;
using Xunit;

namespace Connect.Tests
{
	public class ProtoTests
	{
		/// <summary>
		/// A new random UUID message built from a Guid through the ToUUID extension.
		/// </summary>
		private static UUID Id() => Guid.NewGuid().ToUUID();

		[Fact]
		public void AnyRoundTripsMessagesOfEveryProtoFile()
		{
			// Bytes, repeated and nested fields are filled so the round trip compares content
			// rather than empty messages.
			var image = new ChatMessagePayloadImage { FileId = Id(), Width = 640, Height = 480, ThumbnailBytes = ByteString.CopyFrom(1, 2, 3) };
			var assignments = new ContactCategoryAssignments { ContactUserId = Id(), InCategoryFriends = true, InCategoryPublicReverse = true };
			assignments.CategoryIds.Add(Id());
			assignments.CategoryIds.Add(Id());
			var items = new RestoreItemsResponse { UpdatedAt = new UnixTime() };
			items.ItemDefinitions.Add(new ItemDefinition { Id = Id(), Name = "Cat", Description = "A cat", ImageFileId = Id(), Rarity = ItemRarity.Legendary, NumberOfItemsGlobally = "100" });
			items.ItemStacks.Add(new ItemStack { ItemStackId = Id(), ItemDefinitionId = Id(), Count = 3, CustomData = ByteString.CopyFrom(9) });
			var markAsRead = new MarkAsReadRequest();
			markAsRead.ChatMessageIds.Add(new[] { "m1", "m2" });
			var videos = new GetVideoInfosResponse();
			videos.VideoInfos.Add(new VideoInfo { Name = "Tutorial", Url = "static/Videos/tutorial.mp4" });
			var inner = new ContactRemoved { ContactUserId = Id() };

			// The array mixes empty messages, filled ones, a bare UUID and an Any envelope, so Any
			// itself also passes through Serialize and Deserialize.
			IMessage[] messages =
			{
				new Shared.ProtoMessages.Bots.UserSessionStarted(),
				image,
				new ChatMessagePayloadSticker { AssetPath2D = "Assets/Connect/FrontEnd/ItemGallery/Sticker/cat.png" },
				new Shared.ProtoMessages.Games.ConnectFour.ColumnPlayed(),
				assignments,
				new OnlineStatusUpdate { UserId = Id(), OnlineStatus = new OnlineStatus { IsOnline = true, LastOnline = new UnixTime() } },
				new ReverseContactUpdate { ContactUpdate = new ContactUpdate() },
				Id(),
				Any.Pack(inner),
				new Shared.ProtoMessages.Crypto.RSAPublicKey(),
				new Shared.ProtoMessages.Games.PlayRequest(),
				items,
				new UnlockItemForQuest { ItemGUID = "quest-item" },
				markAsRead,
				new Shared.ProtoMessages.Profile.SetLocale(),
				new Shared.ProtoMessages.UI.UIState(),
				new Shared.ProtoMessages.UserActivityStatistic.TimeStatistic(),
				videos,
				new GetVideoInfosRequest { Category = VideoCategory.NotebookTutorial },
			};
			foreach (var message in messages)
			{
				// IsType checks the exact runtime type. Equal uses protobuf's field-by-field
				// equality.
				var back = Any.Deserialize(Any.Serialize(message));
				Assert.IsType(message.GetType(), back);
				Assert.Equal(message, back);
			}

			// A packed envelope comes back as an envelope that unpacks to its message.
			Assert.Equal(inner, Any.Unpack((Any)Any.Deserialize(Any.Serialize(Any.Pack(inner)))));
		}

		[Fact]
		public void ToStringShowsFieldsAsJson()
		{
			// Only set fields appear, under lowerCamelCase names, and bytes are shown as base64.
			// An Any shows its typeName as package and message name.
			var assignments = new ContactCategoryAssignments { ContactUserId = new UUID { Value = ByteString.CopyFrom(1) }, InCategoryColleagues = true };
			Assert.Equal("{ \"contactUserId\": { \"value\": \"AQ==\" }, \"inCategoryColleagues\": true }", assignments.ToString());
			var markAsRead = new MarkAsReadRequest { ChatMessageIds = { "m1" } };
			Assert.Equal("{ \"chatMessageIds\": [ \"m1\" ] }", markAsRead.ToString());
			var items = new RestoreItemsResponse { ItemStacks = { new ItemStack { Count = 2 } } };
			Assert.Equal("{ \"itemStacks\": [ { \"count\": 2 } ] }", items.ToString());
			Assert.Equal("{ \"typeName\": \"Contacts.ContactRemoved\" }", Any.Pack(new ContactRemoved()).ToString());
		}

		[Fact]
		public void PackAndUnpackRejectUnlistedTypes()
		{
			// The test pins the exact exception types. Pack of a well-known type outside the list
			// throws ArgumentNullException, and Unpack of an unknown type name throws
			// NullReferenceException.
			Assert.Throws<ArgumentNullException>(() => Any.Pack(new Google.Protobuf.WellKnownTypes.Timestamp()));
			Assert.Throws<NullReferenceException>(() => Any.Unpack(new Any { TypeName = "Chat.Unknown" }));
		}

		[Fact]
		public void DescriptorsPointAtTheirOwnMessages()
		{
			// Every message class in Connect.Shared.ProtoMessages (checked-in and generated: the 79 Any.cs lists) finds itself in its file's descriptor.
			var types = typeof(Any).Assembly.GetTypes().Where(t => typeof(IMessage).IsAssignableFrom(t) && t.Namespace.StartsWith("Connect.Shared.ProtoMessages")).ToList();
			Assert.Equal(79, types.Count);
			foreach (var type in types)
			{
				// Descriptor is a static property on each generated message type, so it is read by
				// reflection with a null target.
				var descriptor = (Google.Protobuf.Reflection.MessageDescriptor)type.GetProperty("Descriptor").GetValue(null);
				Assert.Equal(type.Name, descriptor.Name);
				Assert.Equal(type, descriptor.ClrType);
			}
			// The enum in the items file's descriptor must also map to ItemRarity.
			Assert.Equal(typeof(ItemRarity), ItemsReflection.Descriptor.EnumTypes[0].ClrType);
			Assert.Equal("ItemRarity", ItemsReflection.Descriptor.EnumTypes[0].Name);
		}
	}
}

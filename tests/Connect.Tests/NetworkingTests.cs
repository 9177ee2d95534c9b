/*
 * Exercises the client's networking layer end to end against the shared loopback server from
 * ServerFixture: reachability and Wi-Fi flags, gated file downloads, account creation and
 * activation, file upload and download, remoting calls and key storage. Asynchronous work is
 * driven through TestLoop. Await blocks for a single result, and Pump and PumpUntil let the frame
 * loop advance observables until a condition holds. All tests share one server, one configuration
 * and one process, so each test puts back any global value it changes: offline simulation, Unity's
 * internetReachability, the configured port, the activation code lifetime and the session ID.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using Connect.Configuration;
using Connect.Crypto;
using Connect.Networking;
using Connect.ServerProxy._Generated.DTOs;
using Connect.ServerProxy._Generated.Enums;
using Connect.ServerProxy._Generated.WebServices;
using Connect.Shared.ProtoMessages.Items;
using Connect.Shared.ProtoMessages.Videos;
using ConnectServer;
using UniRx;
using UnityEngine;
using Xunit;

namespace Connect.Tests
{
	public class NetworkingTests
	{
		static ConnectServerApp Server => ServerFixture.Server;

		/// <summary>
		/// xUnit builds a new instance for each test, so touching the server here starts it and
		/// points the client at it before any test body runs.
		/// </summary>
		public NetworkingTests()
		{
			_ = ServerFixture.Server;
		}

		[Fact]
		public void Reachability_FollowsServerAndOfflineSimulation_WifiFollowsReachabilityValue()
		{
			var config = GlobalConfiguration.Instance.ConnectServer;
			// Reachability is updated asynchronously, so the first check must be awaited before
			// the test toggles anything.
			TestLoop.PumpUntil(() => NetworkStatus.IsServerReachable.Value);

			// Offline simulation must drop reachability while the server is still running, and
			// switching it off must bring reachability back.
			config.SimulateOfflineEnvironment.Set(true);
			TestLoop.PumpUntil(() => !NetworkStatus.IsServerReachable.Value);
			config.SimulateOfflineEnvironment.Set(false);
			TestLoop.PumpUntil(() => NetworkStatus.IsServerReachable.Value);

			// The second server only supplies a port that was live. Once it stops, nothing listens
			// there, so reachability must fall. This shows the flag follows the real server and
			// not a cached result.
			var second = ConnectServerApp.Start();
			ServerFixture.PointClientAt(second.Port);
			second.Stop();
			TestLoop.PumpUntil(() => !NetworkStatus.IsServerReachable.Value);
			// Point the client back at the shared server so that this test and later ones reach it
			// again.
			ServerFixture.PointClientAt(Server.Port);
			TestLoop.PumpUntil(() => NetworkStatus.IsServerReachable.Value);

			try {
				// HasWIFI follows Application.internetReachability, and one Pump lets the change
				// be observed. Carrier data gives false and local area network gives true. The
				// finally block restores the local area network value that other tests expect.
				Application.internetReachability = NetworkReachability.ReachableViaCarrierDataNetwork;
				TestLoop.Pump();
				Assert.False(NetworkStatus.HasWIFI.Value);
				Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
				TestLoop.Pump();
				Assert.True(NetworkStatus.HasWIFI.Value);
			} finally {
				Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
			}
		}

		[Fact]
		public void FileDownload_WaitsForPermission_RisingProgress_LastModified_MissingFileLeavesNothing()
		{
			var served = Path.Combine(ConnectServerApp.WebRoot, "static", "Tests", "download.bin");
			Directory.CreateDirectory(Path.GetDirectoryName(served));
			// 300 KiB of bytes from a fixed seed makes the content reproducible and large enough
			// to arrive in several progress steps, which the count check below relies on.
			var content = new byte[300 * 1024];
			new System.Random(1).NextBytes(content);
			File.WriteAllBytes(served, content);
			// A fixed UTC write time lets GetLastModifiedTime be compared exactly.
			var modified = new DateTime(2024, 5, 6, 7, 8, 9, DateTimeKind.Utc);
			File.SetLastWriteTimeUtc(served, modified);
			var url = GlobalConfiguration.Instance.ConnectServer.MakeURL("static/Tests/download.bin");
			var target = Path.Combine(TestEnv.PersistentPath, "Downloads", "download.bin");
			Directory.CreateDirectory(Path.GetDirectoryName(target));

			// The gate starts false, so Start must hold off. After ten pumps nothing has been
			// reported and no ".download" partial file exists.
			var canDownload = new ReactiveProperty<bool>(false);
			var progress = new List<float>();
			var done = false;
			// Errors are rethrown so a failed download fails the test instead of going unnoticed.
			TestLoop.Run(() => FileDownload.Start(url, target, canDownload)
				.Subscribe(p => progress.Add(p.NormalizedProgress), e => throw e, () => done = true));
			TestLoop.Pump(10);
			Assert.Empty(progress);
			Assert.False(File.Exists(target + ".download"));

			TestLoop.Run(() => canDownload.Value = true);
			TestLoop.PumpUntil(() => done);
			// Progress must be non-decreasing (a sorted copy equals the original) and must end at
			// exactly 1. The target must hold the served bytes, and the temporary file must be
			// gone.
			Assert.True(progress.Count > 2);
			Assert.Equal(progress.OrderBy(p => p), progress);
			Assert.Equal(1f, progress.Last());
			Assert.Equal(content, File.ReadAllBytes(target));
			Assert.False(File.Exists(target + ".download"));

			Assert.Equal(modified, TestLoop.Await(FileDownload.GetLastModifiedTime(url)));

			// Start without a gate on a missing file must fail with 404 and leave neither the
			// target nor its ".download" file behind.
			var missingTarget = Path.Combine(TestEnv.PersistentPath, "Downloads", "missing.bin");
			var error = Assert.Throws<HttpRequestException>(() =>
				TestLoop.Await(FileDownload.Start(GlobalConfiguration.Instance.ConnectServer.MakeURL("static/Tests/missing.bin"), missingTarget)));
			Assert.Equal(HttpStatusCode.NotFound, error.StatusCode);
			Assert.False(File.Exists(missingTarget));
			Assert.False(File.Exists(missingTarget + ".download"));
		}

		/// <summary>
		/// Creates an account with a fresh CryptoService's account and device public keys and fixed
		/// device data; either phone or email may be empty. TestLoop.Await blocks until the
		/// server's result arrives.
		/// </summary>
		static AccountWebService.CreateAccountResult CreateAccount(string phone, string email)
		{
			var crypto = new CryptoService();
			return TestLoop.Await(new AccountWebService().CreateAccount(
				new AccountWebService.AccountInfo { PhoneNumber = phone, EmailAddress = email, PublicKey = TestLoop.Await(crypto.GetAccountPublicKey()) },
				new AccountWebService.DeviceInfo { Identifier = "test-device", Name = "Test", Type = "Handheld", Model = "Test", PublicKey = TestLoop.Await(crypto.GetDevicePublicKey()) }));
		}

		[Fact]
		public void Account_CreateThenActivate_WrongAndExpiredCodes_RanksCountActivatedAccounts()
		{
			var accounts = new AccountWebService();
			var sessions = new SessionWebService();
			// The rank is read first so the test can check that activation adds exactly one.
			var rankBefore = TestLoop.Await(accounts.GetAvailableUserRanks()).RankWithoutKickstarter;
			// A random eight-digit suffix keeps the number distinct in the shared server state
			// across tests and runs.
			var phone = "+49151" + new System.Random().Next(10000000, 99999999);

			var created = CreateAccount(phone, "");
			Assert.Null(created.ErrorMessage);
			// Creating an account also sets the client's ServerSession.ID to the session the
			// server returned.
			Assert.Equal(created.SessionID, ServerSession.ID);
			Assert.True(created.ActivationCodeValidUntil > DateTime.UtcNow);
			var code = Server.State.LastActivationCode(phone);

			// Adding one and wrapping at 1000000 gives a different six-digit code. For example,
			// "123456" becomes "123457" and "999999" becomes "000000".
			var wrong = ((int.Parse(code) + 1) % 1000000).ToString("D6");
			Assert.Equal(SessionActivationResult.InvalidActivationCode, TestLoop.Await(sessions.ActivateSession(wrong)));
			// The correct code must still activate the session after a wrong attempt.
			Assert.Equal(SessionActivationResult.SuccessfullyActivatedSession, TestLoop.Await(sessions.ActivateSession(code)));
			Assert.Equal(rankBefore + 1, TestLoop.Await(accounts.GetAvailableUserRanks()).RankWithoutKickstarter);

			// A zero lifetime makes each newly issued code expired at once. The finally block
			// restores five minutes.
			Server.State.ActivationCodeLifetime = TimeSpan.Zero;
			try {
				// The second account uses only a unique email address, and its code is looked up
				// by that address.
				var address = $"{Guid.NewGuid():N}@example.com";
				Assert.Null(CreateAccount("", address).ErrorMessage);
				Assert.Equal(SessionActivationResult.ExpiredActivationCode, TestLoop.Await(sessions.ActivateSession(Server.State.LastActivationCode(address))));
			} finally {
				Server.State.ActivationCodeLifetime = TimeSpan.FromMinutes(5);
			}
		}

		[Fact]
		public void Files_UploadThenDownload_SameBytesAndName_UnknownIdFails()
		{
			var files = new FileWebService();
			// The content includes high byte values such as 250 and 255 so the round trip shows
			// they survive unchanged.
			var upload = new FileDTOU { FileID = Guid.NewGuid(), FileName = "photo.jpg", Content = new byte[] { 0, 1, 2, 250, 255 } };
			TestLoop.Await(files.UploadFile(upload));

			var downloaded = TestLoop.Await(files.DownloadFile(upload.FileID));
			Assert.Equal("photo.jpg", downloaded.FileName);
			Assert.Equal(upload.Content, downloaded.Content);
			// A random ID the server has never stored must raise HttpRequestException rather than
			// return an empty file.
			Assert.Throws<HttpRequestException>(() => TestLoop.Await(files.DownloadFile(Guid.NewGuid())));
		}

		[Fact]
		public void Remoting_VideoInfosFromDataFile_ItemsNeedAnActivatedSession()
		{
			var response = TestLoop.Await(Remoting.Call<GetVideoInfosResponse>(new GetVideoInfosRequest { Category = VideoCategory.NotebookTutorial }));
			// The video list comes from the server's data file, and a known tutorial entry must be
			// present.
			Assert.Contains(response.VideoInfos, v => v.Name == "Tutorial: Mobile Version (full)");

			// Restoring items needs an activated session, so an unknown ID must get 401. The real
			// ID is restored so that later tests keep their activated session.
			var session = ServerSession.ID;
			try {
				ServerSession.ID = "unknown";
				var error = Assert.Throws<HttpRequestException>(() => TestLoop.Await(Remoting.Call<RestoreItemsResponse>(new RestoreItemsRequest())));
				Assert.Equal(HttpStatusCode.Unauthorized, error.StatusCode);
			} finally {
				ServerSession.ID = session;
			}
		}

		[Fact]
		public void Crypto_SameKeysAcrossInstances_DeviceAndAccountDiffer()
		{
			// Separate CryptoService instances must return the same keys, which shows the keys are
			// stored and reloaded from the Keys folder under the persistent path rather than
			// generated per instance. Device and account keys must differ.
			var device = TestLoop.Await(new CryptoService().GetDevicePublicKey());
			var account = TestLoop.Await(new CryptoService().GetAccountPublicKey());
			Assert.Equal(device, TestLoop.Await(new CryptoService().GetDevicePublicKey()));
			Assert.Equal(account, TestLoop.Await(new CryptoService().GetAccountPublicKey()));
			Assert.NotEqual(device, account);
			Assert.Equal(294, Convert.FromBase64String(device).Length);
			Assert.True(File.Exists(Path.Combine(TestEnv.PersistentPath, "Keys", "device.key")));
		}
	}
}

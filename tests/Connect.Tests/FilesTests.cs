/*
 * Checks the file service, resolved from the injector, against the in-process server. It covers
 * looking up a file's local URL, adding files with or without upload, and downloading sets of
 * files the server serves. Every test first calls Service, which waits until settings have loaded
 * and the server is reachable. The main loop is driven through TestLoop Run, Pump, PumpUntil and
 * Await. Observables are captured with Watching, which keeps their values, error and completion
 * for later asserts. Offline mode, internet reachability and the WIFI-only setting are global, so
 * tests that change them set them back in finally blocks.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using Connect.Configuration;
using Connect.DependencyInjection;
using Connect.Files;
using Connect.GUISupport;
using Connect.Networking;
using Connect.Persistence.Contexts;
using Connect.Persistence.Types;
using Connect.ServerProxy._Generated.DTOs;
using Connect.Settings;
using Connect.ThreadSupport;
using Connect.UnityBridge;
using ConnectServer;
using UniRx;
using UnityEngine;
using Xunit;

namespace Connect.Tests
{
	/// <summary>IFileService as the program joins it (injector), against the server stand-in.</summary>
	public class FilesTests
	{
		/// <summary>
		/// Shared with the other test classes through ServerFixture; its State is used to place
		/// files on the server and to check what was uploaded.
		/// </summary>
		static readonly ConnectServerApp Server = ServerFixture.Server;

		/// <summary>
		/// A static constructor runs once, on first use of the class, so the worker thread is
		/// started before any test in this class.
		/// </summary>
		static FilesTests() => BackgroundWorkerThread.Start();

		/// <summary>
		/// Records every notification of one subscription. Done is set by both OnError and
		/// OnCompleted, so a test tells failure from completion by checking Error.
		/// </summary>
		class Watch<T>
		{
			public readonly List<T> Values = new List<T>();
			public Exception Error;
			public bool Done;
			public IDisposable Subscription;
			/// <summary>
			/// Enumerable.Last throws InvalidOperationException while no value has arrived.
			/// </summary>
			public T Last => Values.Last();
		}

		static Watch<T> Watching<T>(IObservable<T> source)
		{
			var watch = new Watch<T>();
			// The subscription is made inside the loop and kept, so a test can later dispose it to
			// cancel the observed work.
			TestLoop.Run(() => watch.Subscription = source.Subscribe(watch.Values.Add, e => { watch.Error = e; watch.Done = true; }, () => watch.Done = true));
			return watch;
		}

		static IFileService Service()
		{
			var service = TestLoop.Run(Injector.Resolve<IFileService>);
			var settings = TestLoop.Run(Injector.Resolve<AppSettings>);
			// Blocks until both hold, so each test starts with settings loaded and the server
			// online.
			TestLoop.PumpUntil(() => settings.SettingsAreLoaded.Value && NetworkStatus.IsServerReachable.Value);
			return service;
		}

		static string Source(string name, byte[] content)
		{
			// Files go under PersistentPath/Source; a second call with the same name overwrites
			// the earlier content.
			var path = Path.Combine(TestEnv.PersistentPath, "Source", name);
			Directory.CreateDirectory(Path.GetDirectoryName(path));
			File.WriteAllBytes(path, content);
			return path;
		}

		static byte[] Bytes(int size)
		{
			var bytes = new byte[size];
			// Seeding with the size makes the content depend only on the size, so two calls with
			// equal sizes give equal bytes, and tests pick different sizes to keep their files
			// apart.
			new System.Random(size).NextBytes(bytes);
			return bytes;
		}

		/// <summary>Serves the bytes under static/Tests/Files/ and gives a download target for them.</summary>
		static Paths Served(string name, byte[] content)
		{
			// Written below the server's web root, so the server serves it at
			// static/Tests/Files/name, the URL built below.
			var served = Path.Combine(ConnectServerApp.WebRoot, "static", "Tests", "Files", name);
			Directory.CreateDirectory(Path.GetDirectoryName(served));
			File.WriteAllBytes(served, content);
			// The GUID prefix gives every call its own target, so two sets that both include
			// one.bin never share a local file or its .download file.
			var target = Path.Combine(TestEnv.PersistentPath, "Downloads", Guid.NewGuid() + "-" + name);
			Directory.CreateDirectory(Path.GetDirectoryName(target));
			return new Paths(GlobalConfiguration.Instance.ConnectServer.MakeURL("static/Tests/Files/" + name), target);
		}

		/// <summary>
		/// Runs the query through Database.Read and blocks the test until its result is available.
		/// </summary>
		static T Read<T>(Func<DatabaseContext, T> read) => TestLoop.Await(Database.Read(read));

		[Fact]
		public void GetURL_FromDatabaseWithoutServer_UnknownFromServerThenCached_MissingFails_EmptyRefused()
		{
			var files = Service();

			var photo = Bytes(2000);
			var known = files.AddFileWithoutUpload(Source("photo.jpg", photo).ToURL());
			// The local copy is named by the returned id plus the source's extension, here .jpg
			// from photo.jpg.
			var copy = Storage.PersistentFilePath($"Files/{known}.jpg");
			// Inside WithoutServer the lookup can only succeed from the database record and the
			// local copy.
			ServerFixture.WithoutServer(() => Assert.Equal(copy.ToURL(), TestLoop.Await(files.GetURL(known))));
			Assert.Equal(photo, File.ReadAllBytes(copy));

			var id = Guid.NewGuid();
			var note = Bytes(300);
			// This file exists only on the server, so GetURL must fetch it, store it as
			// Files/{id}.txt (extension from the server's FileName) and write a database record.
			Server.State.StoreFile(new FileDTOU { FileID = id, FileName = "note.txt", Content = note });
			var url = TestLoop.Await(files.GetURL(id));
			Assert.Equal(Storage.PersistentFilePath($"Files/{id}.txt").ToURL(), url);
			Assert.Equal(note, File.ReadAllBytes(url.ToFilePath()));
			var record = Read(db => db.Files.Single(f => f.ID == id));
			Assert.Equal("note.txt", record.FileName);
			Assert.Equal(url, record.URL);
			// A second lookup with the server gone returns the URL cached by the first.
			ServerFixture.WithoutServer(() => Assert.Equal(url, TestLoop.Await(files.GetURL(id))));

			// An unknown id fails through the awaited result.
			Assert.ThrowsAny<Exception>(() => TestLoop.Await(files.GetURL(Guid.NewGuid())));
			// Guid.Empty is refused at the call itself; there is no Await here, so the exception
			// comes before any result object exists.
			Assert.Throws<InvalidOperationException>(() => files.GetURL(Guid.Empty));
		}

		[Fact]
		public void AddFileToUpload_WaitsForServer_ThenServerHoldsBytes_WithoutUploadStaysLocal()
		{
			var files = Service();
			var offline = GlobalConfiguration.Instance.ConnectServer.SimulateOfflineEnvironment;
			try {
				// Simulated offline mode; the wait below makes sure reachability has actually
				// turned false before the file is added.
				offline.Set(true);
				TestLoop.PumpUntil(() => !NetworkStatus.IsServerReachable.Value);
				var queuedBytes = Bytes(4000);
				// Returns the id at once: the bytes are already copied to Files/{id}.txt and a
				// FilesToUpload row is queued, as the next asserts check.
				var queued = files.AddFileToUpload(Source("queued.txt", queuedBytes).ToURL());
				Assert.Equal(queuedBytes, File.ReadAllBytes(Storage.PersistentFilePath($"Files/{queued}.txt")));
				Assert.True(Read(db => db.FilesToUpload.Any(f => f.ID == queued)));
				// Twenty frames give a pending upload the chance to run; the server must still
				// lack the file while offline.
				TestLoop.Pump(20);
				Assert.Null(Server.State.FindFile(queued));

				offline.Set(false);
				TestLoop.PumpUntil(() => Server.State.FindFile(queued) != null);
				Assert.Equal(queuedBytes, Server.State.FindFile(queued).Content);
				// The queue row is removed after the upload, which can lag behind the server
				// receiving the bytes, so it gets its own wait.
				TestLoop.PumpUntil(() => !Read(db => db.FilesToUpload.Any(f => f.ID == queued)));
			} finally {
				// Reset even on failure so later tests do not start offline.
				offline.Set(false);
			}

			// Turning offline mode off does not make the server reachable at once, so the next
			// part waits for it.
			TestLoop.PumpUntil(() => NetworkStatus.IsServerReachable.Value);
			var local = files.AddFileWithoutUpload(Source("local.txt", Bytes(600)).ToURL());
			var directBytes = Bytes(5000);
			var direct = files.AddFileToUpload(Source("direct.png", directBytes).ToURL());
			TestLoop.PumpUntil(() => Server.State.FindFile(direct) != null);
			Assert.Equal(directBytes, Server.State.FindFile(direct).Content);

			// By the time the later file is uploaded, the one without upload has not been.
			Assert.Null(Server.State.FindFile(local));
			Assert.Equal("local.txt", Read(db => db.Files.Single(f => f.ID == local)).FileName);
			Assert.False(Read(db => db.FilesToUpload.Any(f => f.ID == local)));

			// Two files added at once are uploaded one after the other, each once.
			var uploads = 0;
			// Counts HTTP requests to the upload endpoint by listening to the activities
			// System.Net.Http emits. Interlocked is used because ActivityStopped can run on
			// threads other than the test's.
			using (var listener = new ActivityListener {
				ShouldListenTo = source => source.Name == "System.Net.Http",
				Sample = (ref ActivityCreationOptions<ActivityContext> _) => ActivitySamplingResult.AllData,
				ActivityStopped = activity => { if ((activity.GetTagItem("url.full") as string)?.EndsWith("/api/File/UploadFile") == true) Interlocked.Increment(ref uploads); }
			}) {
				ActivitySource.AddActivityListener(listener);
				// Both files are added inside one Run call, so they are queued in the same step.
				var pair = TestLoop.Run(() => new[] { files.AddFileToUpload(Source("first.txt", Bytes(3000)).ToURL()), files.AddFileToUpload(Source("second.txt", Bytes(3100)).ToURL()) });
				TestLoop.PumpUntil(() => pair.All(id => Server.State.FindFile(id) != null) && !Read(db => db.FilesToUpload.Any()));
				// Both files are on the server and the queue is empty, so exactly two upload
				// requests means neither file was sent twice.
				Assert.Equal(2, uploads);
			}
		}

		[Fact]
		public void DownloadFiles_SetsRunInTurn_ProgressReachesTotal_DisposeCancelsWithoutTempFiles()
		{
			var files = Service();
			// 16 MiB keeps the first set busy long enough for it to be cancelled while writing.
			var big = Bytes(16 * 1024 * 1024);
			var one = Bytes(100 * 1024);
			var two = Bytes(50 * 1024);
			var first = new[] { Served("big.bin", big), Served("one.bin", one) };
			var second = new[] { Served("one.bin", one), Served("two.bin", two) };

			var canceled = Watching(files.DownloadFiles(first, false));
			var queued = Watching(files.DownloadFiles(second, false));
			// A set's first report is InQueue even when no other set is ahead of it.
			Assert.Equal(DownloadProgress.ErrorType.InQueue, canceled.Values.First().DownloadError);

			// The first set sizes both files before it writes the first one.
			TestLoop.PumpUntil(() => File.Exists(first[0].LocalFilePath + ".download"));
			// The total is known before writing starts: 16777216 + 102400 = 16879616 bytes.
			Assert.Equal(big.Length + one.Length, canceled.Last.BytesTotal);
			// While the first set runs, the second only ever reports InQueue.
			Assert.All(queued.Values, p => Assert.Equal(DownloadProgress.ErrorType.InQueue, p.DownloadError));

			TestLoop.Run(canceled.Subscription.Dispose);
			TestLoop.PumpUntil(() => queued.Done);
			Assert.Null(queued.Error);
			// Disposing the subscription stops all further notifications, so the cancelled set
			// never reports completion.
			Assert.False(canceled.Done);
			// Cancellation removes the partly written .download files of the first set.
			Assert.All(first, p => Assert.False(File.Exists(p.LocalFilePath + ".download")));

			// Reports without an error are the running progress of the second set.
			var running = queued.Values.Where(p => p.DownloadError == null).ToList();
			// Comparing with the sorted copy shows BytesDownloaded never goes down between
			// reports.
			Assert.Equal(running.Select(p => p.BytesDownloaded).OrderBy(b => b), running.Select(p => p.BytesDownloaded));
			// 102400 + 51200 = 153600 bytes, the sum of both files of the second set.
			Assert.Equal(one.Length + two.Length, queued.Last.BytesDownloaded);
			Assert.Equal(one.Length + two.Length, queued.Last.BytesTotal);
			Assert.Equal(one, File.ReadAllBytes(second[0].LocalFilePath));
			Assert.Equal(two, File.ReadAllBytes(second[1].LocalFilePath));
			Assert.All(second, p => Assert.False(File.Exists(p.LocalFilePath + ".download")));
		}

		[Fact]
		public void DownloadFiles_WaitsForWifiAndServer_GoesOnWhenAllowedOrForced()
		{
			var files = Service();
			// Resolved directly here because Service above has already waited for the settings to
			// load.
			var settings = Injector.Resolve<AppSettings>();
			var offline = GlobalConfiguration.Instance.ConnectServer.SimulateOfflineEnvironment;
			var content = Bytes(70 * 1024);
			try {
				TestLoop.Run(() => settings.DownloadOnlyWithWIFI.Value = true);
				Application.internetReachability = NetworkReachability.ReachableViaCarrierDataNetwork;
				// WIFI-only together with a carrier connection makes downloading not allowed.
				TestLoop.PumpUntil(() => !files.IsDownloadingAllowed.Value);

				var waiting = new[] { Served("wifi.bin", content) };
				var set = Watching(files.DownloadFiles(waiting, false));
				TestLoop.PumpUntil(() => set.Last.DownloadError == DownloadProgress.ErrorType.NoWIFI);

				// On LAN but with the server unreachable, the set reports NoInternet while the
				// WIFI rule allows downloading again.
				offline.Set(true);
				TestLoop.PumpUntil(() => !NetworkStatus.IsServerReachable.Value);
				Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
				TestLoop.PumpUntil(() => set.Last.DownloadError == DownloadProgress.ErrorType.NoInternet);
				Assert.True(files.IsDownloadingAllowed.Value);
				offline.Set(false);
				// Once the server is back, the waiting set continues and completes without error.
				TestLoop.PumpUntil(() => set.Done);
				Assert.Null(set.Error);
				Assert.Equal(content, File.ReadAllBytes(waiting[0].LocalFilePath));

				Application.internetReachability = NetworkReachability.ReachableViaCarrierDataNetwork;
				TestLoop.PumpUntil(() => !files.IsDownloadingAllowed.Value);
				var dropped = new[] { Served("wifi.bin", content) };
				var droppedSet = Watching(files.DownloadFiles(dropped, false));
				TestLoop.PumpUntil(() => droppedSet.Last.DownloadError == DownloadProgress.ErrorType.NoWIFI);
				// A set that is still waiting for WIFI is dropped by disposing its subscription.
				TestLoop.Run(droppedSet.Subscription.Dispose);

				var forced = new[] { Served("wifi.bin", content) };
				// Passing true for the last argument downloads despite the WIFI rule.
				var forcedSet = Watching(files.DownloadFiles(forced, true));
				TestLoop.PumpUntil(() => forcedSet.Done);
				Assert.Null(forcedSet.Error);
				Assert.Equal(content, File.ReadAllBytes(forced[0].LocalFilePath));
				// The dropped set left neither a file nor a .download file, though it was for the
				// same served file as the forced one.
				Assert.False(File.Exists(dropped[0].LocalFilePath));
				Assert.False(File.Exists(dropped[0].LocalFilePath + ".download"));

				TestLoop.Run(() => settings.DownloadOnlyWithWIFI.Value = false);
				// With WIFI-only off, carrier data alone allows downloading.
				TestLoop.PumpUntil(() => files.IsDownloadingAllowed.Value);
			} finally {
				offline.Set(false);
				Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
				// The setting is restored to true, not to the value it had before the test.
				TestLoop.Run(() => settings.DownloadOnlyWithWIFI.Value = true);
			}
		}
	}
}

using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using Connect.Logging;
using UniRx;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Connect.Tests
{
	/// <summary>
	/// The test run's Unity: fresh data and persistent folders, and one thread that runs the frame loop.
	/// </summary>
	public static class TestEnv
	{
		public static string DataPath { get; private set; }
		public static string PersistentPath { get; private set; }

		[ModuleInitializer]
		internal static void Initialize()
		{
			var root = Path.Combine(Path.GetTempPath(), "connect-tests-" + Guid.NewGuid().ToString("N"));
			PersistentPath = Path.Combine(root, "persistent");
			DataPath = AppContext.BaseDirectory.TrimEnd('/', '\\');
			Directory.CreateDirectory(PersistentPath);
			UnityEngine.Application.dataPath = DataPath;
			UnityEngine.Application.persistentDataPath = PersistentPath;
			// Queued, not awaited: the loop thread cannot run this assembly's code before its initializer ends.
			TestLoop.Post(() => Connect.UnityBridge.MainThread.Initialize());
		}
	}

	public static class TestLoop
	{
		static readonly BlockingCollection<Action> work = new BlockingCollection<Action>();
		public static readonly Thread Thread;

		static TestLoop()
		{
			Thread = new Thread(() => { foreach (var action in work.GetConsumingEnumerable()) action(); }) { IsBackground = true, Name = "frame loop" };
			Thread.Start();
		}

		public static void Post(Action action) => work.Add(action);

		/// <summary>Runs the action on the frame-loop thread and waits for it; its exception is thrown here.</summary>
		public static void Run(Action action)
		{
			Exception error = null;
			using (var done = new ManualResetEventSlim()) {
				work.Add(() => {
					try { action(); } catch (Exception e) { error = e; } finally { done.Set(); }
				});
				done.Wait();
			}
			if (error != null)
				throw new AggregateException("on the frame loop", error);
		}

		/// <summary>Runs the function on the frame-loop thread and gives its result.</summary>
		public static T Run<T>(Func<T> function)
		{
			var result = default(T);
			Run(() => { result = function(); });
			return result;
		}

		public static void Pump(int frames = 1)
		{
			for (var i = 0; i < frames; i++)
				Run(MainThreadDispatcher.Pump);
		}

		/// <summary>Subscribes on the frame loop and pumps until the sequence ends: its values, or its error thrown here.</summary>
		public static List<T> AwaitAll<T>(IObservable<T> source)
		{
			var values = new List<T>();
			Exception error = null;
			var done = false;
			Run(() => source.Subscribe(values.Add, e => { error = e; done = true; }, () => done = true));
			PumpUntil(() => done);
			if (error != null)
				throw error;
			return values;
		}

		public static T Await<T>(IObservable<T> source) => AwaitAll(source).Last();

		public static void PumpUntil(Func<bool> condition, int timeoutMs = 10000)
		{
			var deadline = DateTime.UtcNow.AddMilliseconds(timeoutMs);
			while (!condition()) {
				Assert.True(DateTime.UtcNow < deadline, "condition not met in time");
				Pump();
				Thread.Sleep(5);
			}
		}
	}

	/// <summary>Takes what is logged at the given level and above in place of the loggers, until disposed.</summary>
	public sealed class LogCapture : ILogger, IDisposable
	{
		readonly ILogger[] loggers = Log.Loggers;
		readonly LogLevel level = Log.MinimumLogLevel;
		public readonly List<(LogLevel Level, string Text, object Data)> Lines = new List<(LogLevel, string, object)>();

		public LogCapture(LogLevel minimum = LogLevel.Information)
		{
			Log.Loggers = new ILogger[] { this };
			Log.MinimumLogLevel = minimum;
		}

		public void Write(LogLevel level, string text, object data) => Lines.Add((level, text, data));

		public void Dispose() => (Log.Loggers, Log.MinimumLogLevel) = (loggers, level);
	}
}

/*
 * Loads persisted settings from a "config.yaml" file in persistent storage and exposes each one as
 * a typed Property grouped into nested sections for the server, log endpoints and graphics. Each
 * Property reads its value once, at construction, through the shared YAML object at a key path. If
 * that read fails for any reason, the property uses its supplied default instead. Set updates the
 * value in memory and writes it back through the same YAML object. Graphics defaults are computed
 * from the GPU memory size and the platform before the graphics properties are created.
 */
using Connect.Logging;
using Connect.UnityBridge;
using Connect.Utilities;
using UnityEngine;

namespace Connect.Configuration {
	/// <summary>
	/// The constructor is private, so the instance comes from the Singleton base; every Property
	/// holds a reference back to this object to reach its YAML store.
	/// </summary>
	public class GlobalConfiguration : Singleton<GlobalConfiguration> {
		public readonly ConnectServerT ConnectServer;
		public readonly ElasticSearchT ElasticSearch;
		public readonly SeqT Seq;
		public readonly GraphicsT Graphics;

		public readonly Property<string> SelectedLanguage;
		public readonly Property<LogLevel> LogLevel;
		public readonly Property<bool> HasEverOpenedLoadingOptions;
		public readonly Property<string> StickerServer;

		/// <summary>
		/// Shared store for every Property in this object and its sections; it is read in Property
		/// constructors and written in Property.Set.
		/// </summary>
		private readonly YAML YAML;

		GlobalConfiguration() {
			// This must run before any Property is built, because each Property constructor reads
			// Cfg.YAML. If YAML were still null, the read would throw, the catch-all would swallow
			// it, and every setting would silently take its default.
			YAML = new YAML(Storage.PersistentFilePath("config.yaml"));

			ConnectServer = new ConnectServerT(this);
			ElasticSearch = new ElasticSearchT(this);
			Seq = new SeqT(this);
			Graphics = new GraphicsT(this);

			SelectedLanguage = new Property<string>(this,
				defaultValue: "English",
				path: new[] { "SelectedLanguage" });

			LogLevel = new Property<LogLevel>(this,
				defaultValue: Logging.LogLevel.Warning,
				path: new[] { "LogLevel" });

			HasEverOpenedLoadingOptions = new Property<bool>(this,
				defaultValue: false,
				path: new[] { "HasEverOpenedLoadingOptions" });

			// Sticker images are fetched from here by their asset path (e.g. "Sticker/...").
			StickerServer = new Property<string>(this,
				defaultValue: "http://stickers.example:84/",
				path: new[] { "StickerServer" });
		}

		/// <summary>
		/// Connection settings for the main server; Port is kept as a string because it is only
		/// ever inserted into URLs.
		/// </summary>
		public class ConnectServerT {
			public readonly Property<string> Protocol;
			public readonly Property<string> URL;
			public readonly Property<string> Port;
			public readonly Property<string> WebsocketProtocol;
			public readonly Property<bool> SimulateOfflineEnvironment;

			internal ConnectServerT(GlobalConfiguration cfg) {
				Protocol = new Property<string>(cfg,
					defaultValue: "https",
					path: new[] { "ConnectServer", "Protocol" });

				URL = new Property<string>(cfg,
					defaultValue: "server03.sample-host.example",
					path: new[] { "ConnectServer", "URL" });

				Port = new Property<string>(cfg,
					defaultValue: "443",
					path: new[] { "ConnectServer", "Port" });

				WebsocketProtocol = new Property<string>(cfg,
					defaultValue: "wss",
					path: new[] { "ConnectServer", "WebsocketProtocol" });

				SimulateOfflineEnvironment = new Property<bool>(cfg,
					defaultValue: false,
					path: new[] { "ConnectServer", "SimulateOfflineEnvironment" });
			}

			public string MakeURL(string subPath) =>
				$"{Protocol}://{URL}:{Port}/{subPath}";
		}

		public class ElasticSearchT {
			public readonly Property<string> URL;
			public readonly Property<int> Port;

			internal ElasticSearchT(GlobalConfiguration cfg) {
				URL = new Property<string>(cfg,
					defaultValue: "server02.sample-host.example",
					path: new[] { "ElasticSearch", "URL" });

				Port = new Property<int>(cfg,
					defaultValue: 9200,
					path: new[] { "ElasticSearch", "Port" });
			}
		}

		public class SeqT {
			public readonly Property<string> URL;
			public readonly Property<int> Port;

			internal SeqT(GlobalConfiguration cfg) {
				URL = new Property<string>(cfg,
					defaultValue: "localhost",
					path: new[] { "Seq", "URL" });

				Port = new Property<int>(cfg,
					defaultValue: 5341,
					path: new[] { "Seq", "Port" });
			}
		}

		public class GraphicsT {
			/// <summary>
			/// Temporary holder for the detected defaults, used only while GraphicsT is being
			/// constructed.
			/// </summary>
			internal class RecommendedValues {
				public int masterTextureLimit;
				public bool useRealtimeReflections;
				public bool usePlanarReflections;
				public int planarReflectionsUpdateNthFrame;
			}

			public readonly Property<int> MasterTextureLimit;
			public readonly Property<bool> RealtimeReflections;
			public readonly Property<bool> PlanarReflections;
			public readonly Property<int> PlanarReflectionsUpdateNthFrame;
			public readonly Property<int> RecommendedMasterTextureLimit;
			public readonly Property<bool> RecommendedRealtimeReflections;
			public readonly Property<bool> RecommendedPlanarReflections;
			public readonly Property<int> RecommendedPlanarReflectionsUpdateNthFrame;

			/// <summary>
			/// Detection runs first because every graphics Property below takes its default from
			/// the detected values.
			/// </summary>
			internal GraphicsT(GlobalConfiguration cfg) {
				DetectRecommendedValues(out RecommendedValues recommendedValues);

				MasterTextureLimit = new Property<int>(cfg,
					defaultValue: recommendedValues.masterTextureLimit,
					path: new[] { "Graphics", "MasterTextureLimit" });

				RealtimeReflections = new Property<bool>(cfg,
					defaultValue: recommendedValues.useRealtimeReflections,
					path: new[] { "Graphics", "RealtimeReflections" });

				PlanarReflections = new Property<bool>(cfg,
					defaultValue: recommendedValues.usePlanarReflections,
					path: new[] { "Graphics", "PlanarReflections" });

				PlanarReflectionsUpdateNthFrame = new Property<int>(cfg,
					defaultValue: recommendedValues.planarReflectionsUpdateNthFrame,
					path: new[] { "Graphics", "PlanarReflectionsUpdateNthFrame" });

				// The Recommended* entries get the same detected defaults as the active settings,
				// but they are persisted under their own keys. A stored active value can therefore
				// differ from the stored recommendation.
				RecommendedMasterTextureLimit = new Property<int>(cfg,
					defaultValue: recommendedValues.masterTextureLimit,
					path: new[] { "Graphics", "RecommendedMasterTextureLimit" });

				RecommendedRealtimeReflections = new Property<bool>(cfg,
					defaultValue: recommendedValues.useRealtimeReflections,
					path: new[] { "Graphics", "RecommendedRealtimeReflections" });

				RecommendedPlanarReflections = new Property<bool>(cfg,
					defaultValue: recommendedValues.usePlanarReflections,
					path: new[] { "Graphics", "RecommendedPlanarReflections" });

				RecommendedPlanarReflectionsUpdateNthFrame = new Property<int>(cfg,
					defaultValue: recommendedValues.planarReflectionsUpdateNthFrame,
					path: new[] { "Graphics", "RecommendedPlanarReflectionsUpdateNthFrame" });
			}

			/// <summary>
			/// Sets a baseline first, then overwrites fields according to the first matching tier
			/// of VRAM size and platform. For 1500 MB on a desktop, the second tier applies: limit
			/// 0, realtime reflections on, planar off, update every frame 1. Tiers that do not set
			/// planarReflectionsUpdateNthFrame keep the baseline of 1.
			/// </summary>
			void DetectRecommendedValues(out RecommendedValues recommendedValues) {
				recommendedValues = new RecommendedValues();

				// Baseline used for any field that the chosen tier leaves unset.
				recommendedValues.masterTextureLimit = 1;
				recommendedValues.useRealtimeReflections = false;
				recommendedValues.usePlanarReflections = false;
				recommendedValues.planarReflectionsUpdateNthFrame = 1;

				var memory = SystemInfo.graphicsMemorySize; // VRAM size in megabyte.
				var mobile = Application.isMobilePlatform;

				Log.Error($"graphicsMemorySize: {memory}");

				// Desktop devices with 1000 MB or more always stop in one of the first two tiers,
				// so the 1200 and 1000 tiers below are reached only on mobile or below those
				// sizes. For example, 1500 MB on mobile lands in the 1200 tier.
				if (memory >= 2000 && !mobile) {
					// Insane
					recommendedValues.masterTextureLimit = 0;
					recommendedValues.useRealtimeReflections = true;
					recommendedValues.usePlanarReflections = true;
					recommendedValues.planarReflectionsUpdateNthFrame = 0;
					Log.Warning("1");
				} else if (memory >= 1000 && !mobile) {
					// Very demanding
					recommendedValues.masterTextureLimit = 0;
					recommendedValues.useRealtimeReflections = true;
					recommendedValues.usePlanarReflections = false;
					recommendedValues.planarReflectionsUpdateNthFrame = 1;
					Log.Warning("2");
				} else if (memory >= 1200) {
					// Demanding
					recommendedValues.masterTextureLimit = 0;
					// The 500 tier and the final else produce identical values, so anything under
					// 700 MB ends with texture limit 3 and no reflections.
					recommendedValues.useRealtimeReflections = true;
					recommendedValues.usePlanarReflections = false;
					Log.Warning("3");
				} else if (memory >= 1000) {
					// Decent
					recommendedValues.masterTextureLimit = 1;
					recommendedValues.useRealtimeReflections = true;
					recommendedValues.usePlanarReflections = false;
				} else if (memory >= 900) {
					// Mediocre
					recommendedValues.masterTextureLimit = 1;
					recommendedValues.useRealtimeReflections = false;
					recommendedValues.usePlanarReflections = false;
				} else if (memory >= 700) {
					// Low
					recommendedValues.masterTextureLimit = 2;
					recommendedValues.useRealtimeReflections = false;
					recommendedValues.usePlanarReflections = false;
				} else if (memory >= 500) {
					// Low
					recommendedValues.masterTextureLimit = 3;
					recommendedValues.useRealtimeReflections = false;
					recommendedValues.usePlanarReflections = false;
				} else {
					// Ultimate Low
					recommendedValues.masterTextureLimit = 3;
					recommendedValues.useRealtimeReflections = false;
					recommendedValues.usePlanarReflections = false;
				}
			}
		}

		/// <summary>
		/// A typed setting bound to one key path in the shared YAML store. Its value is cached in
		/// memory and is not re-read from the file after construction.
		/// </summary>
		public class Property<T> {
			private GlobalConfiguration Cfg;
			private T Value;
			private string[] Path;

			internal Property(GlobalConfiguration cfg, T defaultValue, string[] path) {
				Cfg = cfg;
				Path = path;

				try {
					Value = Cfg.YAML.Get<T>(path);
				} catch {
					// Any failure, whether a missing key or a value that does not convert to T,
					// falls back to the default. The default is not written back to the file.
					Value = defaultValue;
				}
			}

			public T Get() => Value;

			/// <summary>
			/// Writes through immediately, so the in-memory value and the stored value are updated
			/// together.
			/// </summary>
			public void Set(T value) {
				Value = value;
				Cfg.YAML.Set(value, Path);
			}

			/// <summary>
			/// Lets a Property be used directly inside string interpolation, as MakeURL does.
			/// </summary>
			override public string ToString() => Value.ToString();
		}
	}
}

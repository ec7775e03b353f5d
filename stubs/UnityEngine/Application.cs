/*
 * Stand-in for the engine's Application (scene loading by name runs the builder the host
 * registered with Host.RegisterScene; CaptureScreenshot writes a blank PNG of the screen's size),
 * Time, Screen, Input, KeyCode, Debug (to the console), QualitySettings, Handheld and LayerMask.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine {
	public static class Application {
		public static string loadedLevelName { get; internal set; } = "";

		public static AsyncOperation LoadLevelAsync(string levelName) {
			loadedLevelName = levelName;
			if (Host.scenes.TryGetValue(levelName, out Action builder)) {
				builder();
			}
			return new AsyncOperation(true);
		}

		public static void CaptureScreenshot(string filename, int superSize) {
			int scale = Math.Max(1, superSize);
			int w = Screen.width * scale, h = Screen.height * scale;
			var png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
			var header = new MemoryStream();
			header.Write(BigEndian(w));
			header.Write(BigEndian(h));
			header.Write(new byte[] { 8, 2, 0, 0, 0 });
			Chunk(png, "IHDR", header.ToArray());
			var pixels = new MemoryStream();
			using (var z = new ZLibStream(pixels, CompressionLevel.Optimal, true)) {
				z.Write(new byte[(w * 3 + 1) * h]);
			}
			Chunk(png, "IDAT", pixels.ToArray());
			Chunk(png, "IEND", new byte[0]);
			File.WriteAllBytes(filename, png.ToArray());
		}

		static byte[] BigEndian(int v) {
			return new[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v };
		}

		static void Chunk(Stream png, string type, byte[] data) {
			byte[] body = new byte[4 + data.Length];
			Encoding.ASCII.GetBytes(type).CopyTo(body, 0);
			data.CopyTo(body, 4);
			png.Write(BigEndian(data.Length));
			png.Write(body);
			png.Write(BigEndian((int)Crc32(body)));
		}

		internal static uint Crc32(byte[] data) {
			uint crc = 0xFFFFFFFF;
			foreach (byte b in data) {
				crc ^= b;
				for (int k = 0; k < 8; k++) {
					crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
				}
			}
			return ~crc;
		}
	}

	// Host.Step sets time and deltaTime.
	public static class Time {
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
	}

	// The setters are stand-in only: the host picks the screen size.
	public static class Screen {
		internal const int DefaultWidth = 1280, DefaultHeight = 720;

		public static int width { get; set; } = DefaultWidth;
		public static int height { get; set; } = DefaultHeight;
	}

	// Stand-in only: SetKeyUp marks a key released during the next Host.Step frame.
	public static class Input {
		static readonly HashSet<KeyCode> next = new HashSet<KeyCode>(), current = new HashSet<KeyCode>();

		public static bool GetKeyUp(KeyCode key) {
			return current.Contains(key);
		}

		public static void SetKeyUp(KeyCode key) {
			next.Add(key);
		}

		internal static void BeginFrame() {
			current.UnionWith(next);
			next.Clear();
		}

		internal static void EndFrame() {
			current.Clear();
		}

		internal static void Clear() {
			current.Clear();
			next.Clear();
		}
	}

	public enum KeyCode {
		C = 99
	}

	public static class Debug {
		public static void Log(object message) {
			Console.WriteLine(message);
		}

		public static void LogError(object message) {
			Console.Error.WriteLine("Error: " + message);
		}

		public static void LogException(Exception exception) {
			Console.Error.WriteLine("Exception: " + exception);
		}

		// An editor-only line in the scene view: nothing to show here.
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) {
		}
	}

	public enum QualityLevel {
		Simple = 2, Good = 3
	}

	public static class QualitySettings {
		public static int GetQualityLevel() {
			return (int)QualityLevel.Good;
		}
	}

	public enum AndroidActivityIndicatorStyle {
		Large = 0
	}

	// Stand-in only: ActivityIndicatorRunning tells whether the indicator is showing.
	public static class Handheld {
		public static bool ActivityIndicatorRunning { get; internal set; }

		public static void SetActivityIndicatorStyle(AndroidActivityIndicatorStyle style) {
		}

		public static void StartActivityIndicator() {
			ActivityIndicatorRunning = true;
		}

		public static void StopActivityIndicator() {
			ActivityIndicatorRunning = false;
		}
	}

	public struct LayerMask {
		static readonly Dictionary<string, int> layers = new Dictionary<string, int> {
			{ "Default", 0 }, { "TransparentFX", 1 }, { "Ignore Raycast", 2 }, { "Water", 4 }, { "UI", 5 }
		};

		// Built-in names keep the engine's numbers; any other name gets the next user layer (8 up).
		public static int NameToLayer(string layerName) {
			if (!layers.TryGetValue(layerName, out int layer)) {
				layer = layers.Count + 3;
				layers[layerName] = layer;
			}
			return layer;
		}
	}
}

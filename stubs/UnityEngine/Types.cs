// Stand-in for the rest of the Unity engine the app's scripts call: values, assets, settings, input and time. The
// host sets what a device or a build would give (folders, bundle identifier, version, platform, screen size).
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }

		public override string ToString() { return string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0:0.00},{1:0.00},{2:0.00},{3:0.00}", r, g, b, a); }
	}

	public sealed class HideInInspector : Attribute { }

	public class Animator : Behaviour
	{
		// No animation here: the windows' scripts hide them after the close animation's time.
		public void SetTrigger(int id) { }

		public static int StringToHash(string name) { return name.GetHashCode(); }
	}

	public class AudioClip : Object { }

	// No sound device here: what would be heard is printed.
	public class AudioSource : Behaviour
	{
		public AudioClip clip;

		public void Play() { Console.WriteLine("[sound] " + (clip ? clip.name : "none")); }

		public void Stop() { }

		public void PlayOneShot(AudioClip clip, float volumeScale)
		{
			Console.WriteLine("[sound] " + (clip ? clip.name : "none") + ", volume " + volumeScale.ToString(System.Globalization.CultureInfo.InvariantCulture));
		}
	}

	public class Texture : Object
	{
		public int width, height;
	}

	public class Texture2D : Texture { }

	public class TextAsset : Object
	{
		public string text;
	}

	// Reads the app's Resources folder: text files give a TextAsset, images a Texture2D sized from the PNG's header.
	public static class Resources
	{
		public static string folder = "";

		public static Object Load(string path, Type systemTypeInstance)
		{
			string dir = Path.Combine(folder, Path.GetDirectoryName(path));
			string file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*").OrderBy(f => f).FirstOrDefault() : null;
			if (file == null) return null;
			Object asset;
			if (file.EndsWith(".png"))
			{
				byte[] png = File.ReadAllBytes(file);
				asset = new Texture2D { width = BinaryPrimitives.ReadInt32BigEndian(png.AsSpan(16)), height = BinaryPrimitives.ReadInt32BigEndian(png.AsSpan(20)) };
			}
			else asset = new TextAsset { text = File.ReadAllText(file) };
			asset.name = Path.GetFileName(path);
			return systemTypeInstance.IsInstanceOfType(asset) ? asset : null;
		}

		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
	}

	// Kept in a file in the persistent folder, so that a new run remembers them.
	public static class PlayerPrefs
	{
		static Dictionary<string, string> prefs;
		static string file;

		static Dictionary<string, string> Prefs
		{
			get
			{
				string path = Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
				if (path != file)
				{
					file = path;
					prefs = File.Exists(path) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path)) : new Dictionary<string, string>();
				}
				return prefs;
			}
		}

		public static int GetInt(string key, int defaultValue = 0)
		{
			string value;
			int number;
			return Prefs.TryGetValue(key, out value) && int.TryParse(value, out number) ? number : defaultValue;
		}

		public static string GetString(string key, string defaultValue = "")
		{
			string value;
			return Prefs.TryGetValue(key, out value) ? value : defaultValue;
		}

		public static void SetInt(string key, int value) { SetString(key, value.ToString()); }

		public static void SetString(string key, string value)
		{
			Prefs[key] = value;
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllText(file, JsonSerializer.Serialize(prefs));
		}
	}

	public enum RuntimePlatform { Android, IPhonePlayer }

	public static class Application
	{
		public static string bundleIdentifier = "", version = "", persistentDataPath = "", streamingAssetsPath = "";
		public static RuntimePlatform platform;

		public static void LoadLevel(string name) { Engine.RequestLoad(name); }

		// There is no browser here: the address is printed.
		public static void OpenURL(string url) { Console.WriteLine("[url] " + url); }

		// Renderer stand-in: nothing is drawn, so the picture is a blank (white) PNG of the screen's size times superSize.
		public static void CaptureScreenshot(string filename, int superSize)
		{
			int width = Screen.width * Math.Max(superSize, 1), height = Screen.height * Math.Max(superSize, 1);
			byte[] row = Enumerable.Repeat((byte)255, width + 1).ToArray();
			row[0] = 0;
			MemoryStream pixels = new MemoryStream();
			using (ZLibStream z = new ZLibStream(pixels, CompressionLevel.Fastest, true))
				for (int y = 0; y < height; y++) z.Write(row, 0, row.Length);
			byte[] header = new byte[13];
			BinaryPrimitives.WriteInt32BigEndian(header, width);
			BinaryPrimitives.WriteInt32BigEndian(header.AsSpan(4), height);
			header[8] = 8;
			string path = Path.Combine(persistentDataPath, filename);
			using (FileStream f = File.Create(path))
			{
				f.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
				Chunk(f, "IHDR", header);
				Chunk(f, "IDAT", pixels.ToArray());
				Chunk(f, "IEND", new byte[0]);
			}
			Debug.Log("Screenshot " + path);
		}

		static void Chunk(Stream s, string type, byte[] data)
		{
			byte[] head = new byte[8];
			BinaryPrimitives.WriteInt32BigEndian(head, data.Length);
			for (int i = 0; i < 4; i++) head[4 + i] = (byte)type[i];
			uint crc = 0xFFFFFFFF;
			foreach (byte b in head.Skip(4).Concat(data))
			{
				crc ^= b;
				for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
			}
			byte[] tail = new byte[4];
			BinaryPrimitives.WriteUInt32BigEndian(tail, ~crc);
			s.Write(head);
			s.Write(data);
			s.Write(tail);
		}
	}

	public static class Screen
	{
		public static int width = 720, height = 1280;
	}

	public enum KeyCode { Escape }

	// Keys the host presses, held for one frame or more.
	public static class Input
	{
		public static bool GetKey(KeyCode key) { return Engine.keys.TryGetValue(key.ToString().ToLowerInvariant(), out var k) && Engine.frameCount < k.up; }

		public static bool GetKeyDown(KeyCode key) { return GetKeyDown(key.ToString()); }

		public static bool GetKeyDown(string name) { return Engine.keys.TryGetValue(name.ToLowerInvariant(), out var k) && Engine.frameCount == k.down; }
	}

	// Simulated time: every frame is the same step long.
	public static class Time
	{
		public static float timeScale = 1f;
		internal static double now;

		public static float deltaTime { get { return 0.02f * timeScale; } }

		public static float time { get { return (float)now; } }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine("[log] " + message); }
	}
}

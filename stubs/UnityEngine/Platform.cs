// Stand-in for the Unity engine's platform services (Application, Screen, Time, Debug, PlayerPrefs, WWW,
// Resources) and its plain components and assets (Camera, colliders, textures, sprites, audio). Settings:
// UNITY_WWW_ROOT (the folder that stands in for the web), UNITY_DATA_PATH (the phone's data folder),
// UNITY_LANGUAGE (Application.systemLanguage).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

namespace UnityEngine
{
	public enum SystemLanguage { English, Japanese }

	public enum TextAnchor { UpperCenter, LowerCenter }

	public enum TextureFormat { RGB24 }

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	public static class Application
	{
		public static int loadedLevel = -1;
		public static string loadedLevelName = string.Empty;
		public static SystemLanguage systemLanguage;
		public static string persistentDataPath;
		public static string temporaryCachePath;
		internal static string sWwwRoot;

		internal static void ReadSettings()
		{
			persistentDataPath = Environment.GetEnvironmentVariable("UNITY_DATA_PATH");
			if (string.IsNullOrEmpty(persistentDataPath)) {
				persistentDataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "PicPuz");
			}
			temporaryCachePath = Path.Combine(persistentDataPath, "Cache");
			Directory.CreateDirectory(temporaryCachePath);
			string sLanguage = Environment.GetEnvironmentVariable("UNITY_LANGUAGE") ?? string.Empty;
			systemLanguage = sLanguage.StartsWith("ja", StringComparison.OrdinalIgnoreCase) ? SystemLanguage.Japanese : SystemLanguage.English;
			sWwwRoot = Environment.GetEnvironmentVariable("UNITY_WWW_ROOT");
			for (DirectoryInfo d = new DirectoryInfo(AppContext.BaseDirectory); string.IsNullOrEmpty(sWwwRoot) && d != null; d = d.Parent) {
				if (Directory.Exists(Path.Combine(d.FullName, "stubs", "server"))) sWwwRoot = Path.Combine(d.FullName, "stubs", "server");
			}
			Debug.Open(Path.Combine(persistentDataPath, "Player.log"));
		}

		public static void LoadLevel(string name) { Engine.RequestLevel(name); }

		public static void LoadLevel(int index) { Engine.RequestLevel(Engine.SceneName(index)); }

		/// <summary>
		/// Writes fixed bytes to the file at once instead of the screen's pixels. Unity captures
		/// the rendered frame at the end of that frame.
		/// </summary>
		public static void CaptureScreenshot(string filename)
		{
			string sPath = Path.Combine(persistentDataPath, filename);
			File.WriteAllBytes(sPath, Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR4nGNgYGAAAAAFAAFa7eIAAAAASUVORK5CYII="));
			Engine.Print("[Screen] screenshot saved to " + sPath);
		}
	}

	public static class Screen
	{
		public static int width { get; private set; }
		public static int height { get; private set; }
		/// <summary>
		/// Fixed at 320 here. Unity reports the device's own value.
		/// </summary>
		public static float dpi { get { return 320f; } }

		public static void SetResolution(int width, int height, bool fullscreen)
		{
			Screen.width = width;
			Screen.height = height;
		}
	}

	public static class Time
	{
		/// <summary>
		/// Each Advance moves game time by exactly this step times timeScale, and unscaledDeltaTime
		/// is this fixed step. Unity measures real elapsed time instead.
		/// </summary>
		public const float FRAME = 1f / 30f;
		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		public static float unscaledDeltaTime { get { return FRAME; } }
		public static float timeScale = 1f;
		public static int frameCount { get; private set; }

		internal static void Reset()
		{
			time = 0f;
			deltaTime = 0f;
			timeScale = 1f;
			frameCount = 0;
		}

		internal static void Advance()
		{
			frameCount++;
			deltaTime = FRAME * timeScale;
			time += deltaTime;
		}
	}

	public static class Debug
	{
		static StreamWriter writer;

		internal static void Open(string sPath)
		{
			if (writer != null) writer.Dispose();
			writer = new StreamWriter(sPath, true) { AutoFlush = true };
		}

		public static void Log(object message)
		{
			if (writer != null) writer.WriteLine(message);
		}

		public static void LogError(object message)
		{
			Log("Error: " + message);
			Console.Error.WriteLine("Error: " + message);
			Engine.Errors.Add(message + string.Empty);
		}

		public static void LogException(Exception exception) { LogError(exception); }
	}

	public static class PlayerPrefs
	{
		static readonly Dictionary<string, string> dicValues = new Dictionary<string, string>();

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

		internal static void Load()
		{
			dicValues.Clear();
			if (!File.Exists(FilePath)) return;
			foreach (string line in File.ReadAllLines(FilePath)) {
				int i = line.IndexOf('\t');
				if (0 < i) dicValues[line.Substring(0, i)] = line.Substring(i + 1).Replace("\\n", "\n");
			}
		}

		static void Save()
		{
			StringBuilder sb = new StringBuilder();
			foreach (KeyValuePair<string, string> kvp in dicValues) sb.Append(kvp.Key).Append('\t').Append(kvp.Value.Replace("\n", "\\n")).Append('\n');
			File.WriteAllText(FilePath, sb.ToString());
		}

		public static int GetInt(string key, int defaultValue)
		{
			return dicValues.TryGetValue(key, out string s) && int.TryParse(s, out int i) ? i : defaultValue;
		}

		public static string GetString(string key, string defaultValue)
		{
			return dicValues.TryGetValue(key, out string s) ? s : defaultValue;
		}

		public static void SetInt(string key, int value) { SetString(key, value.ToString()); }

		public static void SetString(string key, string value)
		{
			dicValues[key] = value;
			// Every SetInt or SetString rewrites the whole file at once. Unity keeps changes in
			// memory until PlayerPrefs.Save or quit.
			Save();
		}
	}

	public sealed class WaitForSeconds
	{
		internal float seconds;

		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	// WWW reads $UNITY_WWW_ROOT/HOST/PATH and is finished at once.
	public class WWW : IDisposable
	{
		public readonly byte[] bytes;
		public readonly string error;

		public WWW(string url)
		{
			string sPath = Regex.Replace(Regex.Replace(url, "^[a-z]+://", string.Empty), "/+", "/");
			string sFile = Path.Combine(Application.sWwwRoot ?? string.Empty, sPath);
			if (File.Exists(sFile)) {
				bytes = File.ReadAllBytes(sFile);
			} else {
				error = "404 Not Found: " + url;
			}
		}

		public string text { get { return bytes == null ? string.Empty : Encoding.UTF8.GetString(bytes); } }

		// The download is read whole at once; there is nothing to release.
		public void Dispose() { }
	}

	public static class Resources
	{
		/// <summary>
		/// Reads from a Resources folder next to the running program instead of built assets. A
		/// Texture2D gets the first matching file's bytes, and any other type is only a named new
		/// object.
		/// </summary>
		public static T Load<T>(string path) where T : Object, new()
		{
			string sDir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path) ?? string.Empty);
			string sName = Path.GetFileName(path);
			if (!Directory.Exists(sDir) || Directory.GetFiles(sDir, sName + ".*").Length == 0) return null;
			T asset = new T();
			asset.name = sName;
			if (asset is Texture2D tx) tx.LoadImage(File.ReadAllBytes(Directory.GetFiles(sDir, sName + ".*")[0]));
			return asset;
		}
	}

	public class Texture : Object { }

	public class Texture2D : Texture
	{
		public byte[] bytes;

		public Texture2D() { }

		public Texture2D(int width, int height, TextureFormat format, bool mipmap) { }

		/// <summary>
		/// Only keeps the bytes and reports success for any non-empty array. Unity decodes the
		/// image and returns false for data it cannot read.
		/// </summary>
		public bool LoadImage(byte[] data)
		{
			bytes = data;
			return data != null && 0 < data.Length;
		}
	}

	public class Sprite : Object { }

	public class AudioClip : Object { }

	public class SpriteRenderer : Component
	{
		public Sprite sprite;
	}

	public class AudioSource : Behaviour
	{
		public void PlayOneShot(AudioClip clip) { Engine.Print("[Sound] " + (clip == null ? "(no clip)" : clip.name)); }
	}

	public class Collider : Component
	{
		public bool enabled = true;
	}

	public class BoxCollider : Collider
	{
		public Vector3 size;
	}

	public class Camera : Behaviour
	{
		public Ray ScreenPointToRay(Vector3 position)
		{
			// Ignores the camera's position and projection. The ray starts at the point shifted by
			// half the screen size and points along +z.
			return new Ray(new Vector3(position.x - Screen.width / 2f, position.y - Screen.height / 2f, 0f), Vector3.forward);
		}
	}
}

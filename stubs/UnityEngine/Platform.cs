// Plain stand-in for the Unity engine: the platform side (Application, Time, Screen, WWW,
// PlayerPrefs, Debug), the attributes and the enums the scripts use.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine {

public static class Application {
	public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
	// The StreamingAssets folder beside the running program.
	public static string streamingAssetsPath { get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); } }
	public static bool isPlaying { get { return true; } }
	// Loaded at the start of the next frame.
	public static AsyncOperation LoadLevelAsync(string levelName) { return Engine.QueueLoad(levelName); }
	public static void Quit() { Engine.Quitting = true; }
}

// Advanced by Engine.Step only.
public static class Time {
	public static float time { get; internal set; }
	public static float deltaTime { get; internal set; }
	public static float realtimeSinceStartup { get; internal set; }
	public static int frameCount { get; internal set; }
	public static float timeScale { get; set; } = 1f;
}

public static class Screen {
	public static int width { get { return 480; } }
	public static int height { get { return 800; } }
}

// Reads a local file; done from the next frame on.
public sealed class WWW {
	readonly byte[] data;
	readonly int frame;

	public WWW(string url) {
		frame = Time.frameCount;
		string path = url.StartsWith("file://") ? url.Substring(7) : url;
		try { data = File.ReadAllBytes(path); }
		catch (Exception e) { error = "Couldn't open file " + path + ": " + e.Message; }
	}

	public bool isDone { get { return Time.frameCount > frame; } }
	public string error { get; private set; }
	public string text {
		get {
			if (data == null) return "";
			using (StreamReader r = new StreamReader(new MemoryStream(data), Encoding.UTF8, true)) return r.ReadToEnd();
		}
	}
	// A texture sized from the PNG header (8 x 8 when the data is no PNG).
	public Texture2D texture {
		get {
			if (data == null || data.Length < 24 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G') return new Texture2D(8, 8);
			return new Texture2D(BigEndian(16), BigEndian(20));
		}
	}
	int BigEndian(int at) { return data[at] << 24 | data[at + 1] << 16 | data[at + 2] << 8 | data[at + 3]; }
}

// Kept in PlayerPrefs.txt beside the running program, one key=value a line.
public static class PlayerPrefs {
	static Dictionary<string, string> data;
	static string FilePath { get { return Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt"); } }

	static Dictionary<string, string> Data {
		get {
			if (data != null) return data;
			data = new Dictionary<string, string>();
			if (File.Exists(FilePath))
				foreach (string line in File.ReadAllLines(FilePath)) {
					int i = line.IndexOf('=');
					if (i > 0) data[line.Substring(0, i)] = line.Substring(i + 1);
				}
			return data;
		}
	}

	public static int GetInt(string key) { return GetInt(key, 0); }
	public static int GetInt(string key, int defaultValue) {
		string s;
		int v;
		return Data.TryGetValue(key, out s) && int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out v) ? v : defaultValue;
	}
	public static void SetInt(string key, int value) {
		Data[key] = value.ToString(CultureInfo.InvariantCulture);
		List<string> lines = new List<string>();
		foreach (KeyValuePair<string, string> e in data) lines.Add(e.Key + "=" + e.Value);
		File.WriteAllLines(FilePath, lines);
	}
	public static void DeleteAll() {
		data = new Dictionary<string, string>();
		File.Delete(FilePath);
	}
}

public static class Debug {
	public static void Log(object message) { Console.WriteLine(message); }
}

[AttributeUsage(AttributeTargets.Field)]
public sealed class HideInInspector : Attribute { }

[AttributeUsage(AttributeTargets.Class)]
public sealed class ExecuteInEditMode : Attribute { }

public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor, IPhonePlayer, Android, LinuxPlayer }

public enum Space { World, Self }

public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
}

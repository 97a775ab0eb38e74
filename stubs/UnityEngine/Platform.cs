// Stand-in for the Unity player's platform services (UnityEngine): paths and platform, screen,
// touch and mouse input fed by the host, logging, Resources, JsonUtility, and the Android app
// side reached through AndroidJavaClass, which only records and prints what it is told.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		IPhonePlayer = 8,
		Android = 11,
		LinuxPlayer = 13
	}

	// This is an Android build; a host may set any of these.
	public static class Application
	{
		public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;
		public static string dataPath { get; set; } = Path.Combine(AppContext.BaseDirectory, "Assets");
		public static string persistentDataPath { get; set; } = Environment.CurrentDirectory;
		public static string streamingAssetsPath { get; set; } = Path.Combine(AppContext.BaseDirectory, "Assets", "StreamingAssets");
		public static string temporaryCachePath { get; set; } = Path.GetTempPath();
	}

	public static class Screen
	{
		public static int width { get; set; } = 720;
		public static int height { get; set; } = 1280;
	}

	public enum TouchPhase
	{
		Began,
		Moved,
		Stationary,
		Ended
	}

	public struct Touch
	{
		public TouchPhase phase { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
	}

	// The host sets the fingers down and the mouse state for each frame.
	public static class Input
	{
		public static Touch[] touches { get; set; } = new Touch[0];
		public static readonly HashSet<int> heldMouseButtons = new HashSet<int>();
		public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

		public static int touchCount => touches.Length;

		public static Touch GetTouch(int index) => touches[index];
		public static bool GetMouseButton(int button) => heldMouseButtons.Contains(button);
		public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float value) ? value : 0;
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
	}

	public static class Caching
	{
		public static bool ready => true;
	}

	public class TextAsset : Object
	{
		public TextAsset(string text)
		{
			this.text = text;
		}

		public string text { get; }

		public override string ToString() => text;
	}

	// Reads dataPath/Resources/PATH.* as a TextAsset.
	public static class Resources
	{
		public static Object Load(string path)
		{
			string full = Path.Combine(Application.dataPath, "Resources", path);
			string folder = Path.GetDirectoryName(full);
			string file = Directory.Exists(folder) ? Directory.GetFiles(folder, Path.GetFileName(full) + ".*").FirstOrDefault() : null;
			return file == null ? null : new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
		}

		// Nothing to free: unused assets go with the garbage collector.
		public static void UnloadUnusedAssets()
		{
		}
	}

	public static class JsonUtility
	{
		private static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

		public static string ToJson(object obj) => JsonSerializer.Serialize(obj, obj.GetType(), options);
		public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, options);
	}

	// The Android app's side: every object stands for the current activity, which prints each
	// call and keeps it in received for the host to read.
	public class AndroidJavaObject
	{
		public static readonly List<string> received = new List<string>();

		public void Call(string methodName, params object[] args)
		{
			received.Add(methodName);
			Console.WriteLine("Android <- " + methodName);
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className)
		{
		}

		public T GetStatic<T>(string fieldName) where T : AndroidJavaObject, new() => new T();
	}
}

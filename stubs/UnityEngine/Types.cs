// Stand-in for the Unity engine (UnityEngine): math types, time, random, logging, prefs, application and GUI statics.
using System;
using System.Collections.Generic;
using System.IO;
using EngineHost;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static Vector2 zero => new Vector2(0, 0);
		public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y);
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y) : this(x, y, 0) { }
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero => new Vector3(0, 0, 0);
		public static Vector3 one => new Vector3(1, 1, 1);
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator *(Vector3 a, float f) => new Vector3(a.x * f, a.y * f, a.z * f);
		public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => t >= 1 ? b : t <= 0 ? a : a + (b - a) * t;
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color black => new Color(0, 0, 0);
		public static Color white => new Color(1, 1, 1);
	}

	public struct Rect
	{
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
	}

	public static class Time
	{
		public static float time => (float)Engine.time;
		public static float deltaTime => Engine.deltaTime;
	}

	public static class Random
	{
		/// <summary>
		/// The generator has a fixed seed of 1, so every run draws the same sequence, unlike Unity,
		/// which seeds its generator randomly at startup.
		/// </summary>
		internal static System.Random generator = new System.Random(1);
		public static int Range(int min, int max) => max <= min ? min : generator.Next(min, max);
	}

	public struct Mathf
	{
		public static int CeilToInt(float f) => (int)Math.Ceiling(f);
		public static int RoundToInt(float f) => (int)Math.Round(f);
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			var text = message == null ? "Null" : message.ToString();
			Console.WriteLine(text);
			Engine.Log.Add(text);
		}
	}

	public static class PlayerPrefs
	{
		internal static readonly Dictionary<string, object> values = new Dictionary<string, object>();
		public static bool HasKey(string key) => values.ContainsKey(key);
		public static string GetString(string key, string defaultValue = "") => values.TryGetValue(key, out var stored) && stored is string text ? text : defaultValue;
		public static void SetString(string key, string value) => values[key] = value;
		public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out var stored) && stored is int number ? number : defaultValue;
		public static void SetInt(string key, int value) => values[key] = value;
		public static void DeleteAll() => values.Clear();
		/// <summary>
		/// Save does nothing in this stub and values live only in memory for the process, unlike
		/// Unity, which writes the prefs to disk.
		/// </summary>
		public static void Save() { }
	}

	public static class GUIUtility { public static string systemCopyBuffer { get; set; } = ""; }

	public enum RuntimePlatform { Android, IPhonePlayer, WindowsEditor, OSXEditor, LinuxPlayer }
	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
	public enum FullScreenMovieControlMode { Full, Minimal, CancelOnInput, Hidden }
	public enum TextureFormat { ARGB32, RGB24 }

	public class Application
	{
		public static string bundleIdentifier => App.bundleIdentifier;
		public static string version => App.version;
		public static RuntimePlatform platform => App.platform;
		public static string persistentDataPath => App.persistentDataPath;
		public static NetworkReachability internetReachability => App.internetReachability;
		public static void CaptureScreenshot(string filename) => File.WriteAllBytes(filename, new Texture2D(640, 360).EncodeToJPG(75));
		/// <summary>
		/// Quit only logs a line here and the program keeps running, unlike Unity, which closes the
		/// player.
		/// </summary>
		public static void Quit() => Debug.Log("Application.Quit");
		public static void OpenURL(string url) => App.Opened.Add(url);
	}

	public class Handheld
	{
		public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode)
		{
			Movies.Played.Add((path, controlMode));
			return true;
		}
	}

	public class GUI { public static bool Button(Rect position, string text) => Engine.guiClicks.Remove(text); }
}

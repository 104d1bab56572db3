// Stand-in for the Unity engine (UnityEngine): textures, fonts, resources, WWW, JsonUtility and scene loading.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using EngineHost;
using LitJson;

namespace UnityEngine
{
	public class Texture : Object
	{
		public int width { get; internal set; }
		public int height { get; internal set; }
	}

	public sealed class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }
		public bool LoadImage(byte[] data) => data != null && data.Length > 0;
		public byte[] EncodeToJPG(int quality)
		{
			var o = new List<byte> { 0xFF, 0xD8, 0xFF, 0xDB, 0, 67, 0 };
			for (int i = 0; i < 64; i++) o.Add(1);
			o.AddRange(new byte[] { 0xFF, 0xC0, 0, 11, 8, (byte)(height >> 8), (byte)height, (byte)(width >> 8), (byte)width, 1, 1, 0x11, 0 });
			o.AddRange(new byte[] { 0xFF, 0xC4, 0, 38 });
			foreach (var c in new byte[] { 0x00, 0x10 }) { o.Add(c); o.Add(1); o.AddRange(new byte[15]); o.Add(0); }
			o.AddRange(new byte[] { 0xFF, 0xDA, 0, 8, 1, 1, 0, 0, 63, 0 });
			int bits = 2 * ((width + 7) / 8) * ((height + 7) / 8);
			o.AddRange(new byte[bits / 8]);
			if (bits % 8 != 0) o.Add((byte)(0xFF >> (bits % 8)));
			o.Add(0xFF); o.Add(0xD9);
			return o.ToArray();
		}
	}

	public class Material : Object { public Texture mainTexture { get; set; } }

	public sealed class Font : Object
	{
		readonly HashSet<char> cs = new HashSet<char>();
		public Material material { get; set; } = new Material { mainTexture = new Texture2D(128, 128) };
		public void RequestCharactersInTexture(string characters)
		{
			foreach (var c in characters) cs.Add(c);
			int n = 128;
			while ((n / 32) * (n / 32) < cs.Count) n *= 2;
			material.mainTexture = new Texture2D(n, n);
		}
	}

	public class TextAsset : Object
	{
		public string text { get; internal set; }
		public override string ToString() => text;
	}

	public sealed class Resources
	{
		public static Object Load(string path)
		{
			var n = Path.GetFileName(path);
			if (Engine.prefabs.TryGetValue(path, out var b))
			{
				if (!Engine.made.TryGetValue(path, out var g) || !g) Engine.made[path] = g = Engine.Build(b);
				return g;
			}
			if (Engine.texts.TryGetValue(path, out var t)) return new TextAsset { name = n, text = t };
			var d = Path.Combine(Engine.ResourcesPath, Path.GetDirectoryName(path) ?? "");
			if (Directory.Exists(d))
				foreach (var f in Directory.GetFiles(d, n + ".*"))
					if (Path.GetFileNameWithoutExtension(f) == n)
					{
						var e = Path.GetExtension(f).ToLowerInvariant();
						if (e == ".png" || e == ".jpg") return new Texture2D(128, 128) { name = n };
						return new TextAsset { name = n, text = File.ReadAllText(f, Encoding.UTF8) };
					}
			return null;
		}
	}

	public sealed class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> f = new List<KeyValuePair<string, string>>();
		public void AddField(string fieldName, string value) => f.Add(new KeyValuePair<string, string>(fieldName, value));
	}

	public class WWW : IDisposable
	{
		static readonly HttpClient hc = new HttpClient(new HttpClientHandler { UseProxy = false });
		volatile bool done;
		string err;
		byte[] b = new byte[0];
		public WWW(string url) : this(url, null) { }
		public WWW(string url, WWWForm form) => Go(url, form);
		async void Go(string url, WWWForm form)
		{
			try
			{
				// completes on the thread pool, whatever the host's synchronization context
				var r = await (form == null ? hc.GetAsync(url) : hc.PostAsync(url, new FormUrlEncodedContent(form.f))).ConfigureAwait(false);
				b = await r.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
				if (!r.IsSuccessStatusCode) err = (int)r.StatusCode + " " + r.ReasonPhrase;
			}
			catch (Exception e) { err = e.Message; }
			done = true;
		}
		public bool isDone => done;
		public string error => done ? err : null;
		public byte[] bytes => done ? b : new byte[0];
		public string text => Encoding.UTF8.GetString(bytes);
		public void Dispose() { }
	}

	public static class JsonUtility { public static T FromJson<T>(string json) => JsonMapper.ToObject<T>(json); }

	public class AsyncOperation
	{
		internal string s;
		public float progress { get; internal set; }
		public bool isDone { get; internal set; }
		public bool allowSceneActivation { get; set; } = true;
	}
}

namespace UnityEngine.SceneManagement
{
	public class SceneManager
	{
		public static void LoadScene(string sceneName) { Engine.Has(sceneName); Engine.next = sceneName; }
		public static AsyncOperation LoadSceneAsync(string sceneName)
		{
			Engine.Has(sceneName);
			var o = new AsyncOperation { s = sceneName };
			Engine.ops.Add(o);
			return o;
		}
	}
}

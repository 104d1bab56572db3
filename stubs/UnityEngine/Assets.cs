// Stand-in for the Unity engine (UnityEngine): textures, fonts, resources, WWW, JsonUtility and scene loading.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading;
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
		/// <summary>
		/// Unlike Unity, which decodes PNG or JPG data, resizes the texture and returns false for
		/// data it cannot read, this stub accepts any non-empty array and never changes width or
		/// height.
		/// </summary>
		public bool LoadImage(byte[] data) => data != null && data.Length > 0;
		/// <summary>
		/// The quality argument is ignored.
		/// </summary>
		public byte[] EncodeToJPG(int quality)
		{
			// a black greyscale baseline JPEG: Huffman code "0" = symbol 0, so each 8x8 block is 2 zero bits
			var jpeg = new List<byte> { 0xFF, 0xD8, 0xFF, 0xDB, 0, 67, 0 };
			for (int i = 0; i < 64; i++) jpeg.Add(1);
			jpeg.AddRange(new byte[] { 0xFF, 0xC0, 0, 11, 8, (byte)(height >> 8), (byte)height, (byte)(width >> 8), (byte)width, 1, 1, 0x11, 0 });
			jpeg.AddRange(new byte[] { 0xFF, 0xC4, 0, 38 });
			foreach (var tableClass in new byte[] { 0x00, 0x10 }) { jpeg.Add(tableClass); jpeg.Add(1); jpeg.AddRange(new byte[15]); jpeg.Add(0); }
			jpeg.AddRange(new byte[] { 0xFF, 0xDA, 0, 8, 1, 1, 0, 0, 63, 0 });
			int bits = 2 * ((width + 7) / 8) * ((height + 7) / 8);
			jpeg.AddRange(new byte[bits / 8]);
			if (bits % 8 != 0) jpeg.Add((byte)(0xFF >> (bits % 8)));
			jpeg.Add(0xFF); jpeg.Add(0xD9);
			return jpeg.ToArray();
		}
	}

	public class Material : Object { public Texture mainTexture { get; set; } }

	public sealed class Font : Object
	{
		readonly HashSet<char> requested = new HashSet<char>();
		public Material material { get; set; } = new Material { mainTexture = new Texture2D(128, 128) };
		public void RequestCharactersInTexture(string characters)
		{
			foreach (var character in characters) requested.Add(character);
			int size = 128;
			while ((size / 32) * (size / 32) < requested.Count) size *= 2;
			material.mainTexture = new Texture2D(size, size);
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
			var name = Path.GetFileName(path);
			if (Engine.prefabs.TryGetValue(path, out var build))
			{
				if (!Engine.builtPrefabs.TryGetValue(path, out var prefab) || !prefab) Engine.builtPrefabs[path] = prefab = Engine.Build(build);
				return prefab;
			}
			if (Engine.texts.TryGetValue(path, out var text)) return new TextAsset { name = name, text = text };
			var dir = Path.Combine(Engine.ResourcesPath, Path.GetDirectoryName(path) ?? "");
			if (Directory.Exists(dir))
				foreach (var file in Directory.GetFiles(dir, name + ".*"))
					if (Path.GetFileNameWithoutExtension(file) == name)
					{
						var ext = Path.GetExtension(file).ToLowerInvariant();
						// Every image file loads as a 128 by 128 texture here, whatever its real
						// size.
						if (ext == ".png" || ext == ".jpg") return new Texture2D(128, 128) { name = name };
						return new TextAsset { name = name, text = File.ReadAllText(file, Encoding.UTF8) };
					}
			return null;
		}
	}

	public sealed class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
		public void AddField(string fieldName, string value) => fields.Add(new KeyValuePair<string, string>(fieldName, value));
	}

	public class WWW : IDisposable
	{
		static readonly HttpClient client = new HttpClient(new HttpClientHandler { UseProxy = false });
		volatile bool done;
		long landedFrame;
		string errorText;
		byte[] body = new byte[0];
		public WWW(string url) : this(url, null) { }
		public WWW(string url, WWWForm form) => Fetch(url, form);
		async void Fetch(string url, WWWForm form)
		{
			try
			{
				// completes on the thread pool, whatever the host's synchronization context
				var request = form == null ? client.GetAsync(url) : client.PostAsync(url, new FormUrlEncodedContent(form.fields));
				var response = await request.ConfigureAwait(false);
				body = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
				if (!response.IsSuccessStatusCode) errorText = (int)response.StatusCode + " " + response.ReasonPhrase;
			}
			catch (Exception exception) { errorText = exception.Message; }
			landedFrame = Volatile.Read(ref Engine.frame);
			done = true;
		}
		// a reply is seen no earlier than the frame after the one in which it landed
		public bool isDone => done && Engine.frame > landedFrame;
		public string error => isDone ? errorText : null;
		public byte[] bytes => isDone ? body : new byte[0];
		public string text => Encoding.UTF8.GetString(bytes);
		/// <summary>
		/// Disposing does nothing in this stub, while Unity's WWW aborts a request that is still
		/// running.
		/// </summary>
		public void Dispose() { }
	}

	public static class JsonUtility { public static T FromJson<T>(string json) => JsonMapper.ToObject<T>(json); }

	public class AsyncOperation
	{
		internal string sceneName;
		public float progress { get; internal set; }
		public bool isDone { get; internal set; }
		public bool allowSceneActivation { get; set; } = true;
	}
}

namespace UnityEngine.SceneManagement
{
	public class SceneManager
	{
		public static void LoadScene(string sceneName) { Engine.RequireScene(sceneName); Engine.nextScene = sceneName; }
		public static AsyncOperation LoadSceneAsync(string sceneName)
		{
			Engine.RequireScene(sceneName);
			var load = new AsyncOperation { sceneName = sceneName };
			Engine.sceneLoads.Add(load);
			return load;
		}
	}
}

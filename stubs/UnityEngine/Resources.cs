// Stand-in for the Unity engine: Resources, assets (TextAsset, Texture2D, Material, AudioClip), AssetBundle, WWW, Caching.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine {
	public static class Resources {
		public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));
		public static Object Load(string path, Type systemTypeInstance) {
			// Any type but TextAsset or Object gets an empty placeholder, or null, instead of the
			// asset Unity would load.
			if (!systemTypeInstance.IsAssignableFrom(typeof(TextAsset))) return Placeholder(systemTypeInstance, Path.GetFileName(path));
			string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path) ?? "");
			if (Directory.Exists(dir))
				foreach (string f in Directory.GetFiles(dir, Path.GetFileName(path) + ".*"))
					if (Path.GetFileNameWithoutExtension(f) == Path.GetFileName(path))
						return new TextAsset { bytes = File.ReadAllBytes(f), name = Path.GetFileName(path) };
			return null;
		}
		internal static Object Placeholder(Type t, string name) {
			if (t == typeof(GameObject)) { GameObject g = new GameObject(name); g.SetActive(false); return g; }
			if (t.IsAbstract || typeof(Component).IsAssignableFrom(t) || t == typeof(TextAsset) || t.Namespace != "UnityEngine") return null;
			Object o = (Object)Activator.CreateInstance(t, true);
			o.name = name;
			return o;
		}
		public static Object[] FindObjectsOfTypeAll(Type type) => Object.FindObjectsOfType(type, true);
		public static T[] FindObjectsOfTypeAll<T>() where T : Object => Array.ConvertAll(FindObjectsOfTypeAll(typeof(T)), o => (T)o);
		/// <summary>
		/// Does nothing here, while Unity frees the asset.
		/// </summary>
		public static void UnloadAsset(Object assetToUnload) { }
		public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation();
	}

	public class AsyncOperation : YieldInstruction { }

	public class TextAsset : Object {
		public byte[] bytes { get; internal set; } = new byte[0];
		public string text => Encoding.UTF8.GetString(bytes);
	}

	public class Texture : Object { }

	public class Texture2D : Texture {
		internal Texture2D() { }
		public Texture2D(int width, int height) { }
		/// <summary>
		/// Reports success without decoding anything. Unity decodes PNG or JPG data and returns
		/// false when it cannot.
		/// </summary>
		public bool LoadImage(byte[] data) => true;
	}

	public class Material : Object {
		public Texture mainTexture { get; set; }
	}

	public class AudioClip : Object { }

	public class AssetBundle : Object {
		List<string> names = new List<string>();
		/// <summary>
		/// Reads the bundle as one asset name per line, not in Unity's bundle format, and the
		/// assets it loads are placeholders.
		/// </summary>
		internal AssetBundle(byte[] bytes) {
			foreach (string l in Encoding.UTF8.GetString(bytes).Split('\n'))
				if (l.Trim().Length > 0) names.Add(l.Trim());
		}
		public T LoadAsset<T>(string name) where T : Object => (T)LoadAsset(name, typeof(T));
		public Object LoadAsset(string name, Type type) =>
			destroyed || !names.Contains(name) ? null : Resources.Placeholder(type == typeof(Object) ? typeof(Texture2D) : type, name);
		public void Unload(bool unloadAllLoadedObjects) { destroyed = true; }
	}

	public static class Caching {
		internal static string FileFor(string url, int version) {
			string n = url.Split('?')[0].Replace('\\', '/'), dir = Path.Combine(Application.persistentDataPath, "UnityCache");
			Directory.CreateDirectory(dir);
			return Path.Combine(dir, n.Substring(n.LastIndexOf('/') + 1) + "." + version);
		}
		public static bool IsVersionCached(string url, int version) => File.Exists(FileFor(url, version));
	}

	public class WWW : CustomYieldInstruction, IDisposable {
		static readonly HttpClient client = new HttpClient();
		volatile bool done;
		byte[] _bytes = new byte[0];
		string _error;
		AssetBundle bundle;

		public WWW(string url) : this(url, null) { }
		WWW(string url, string cacheFile) {
			this.url = url;
			// Files are read at once; HTTP runs in the background.
			if (url.StartsWith("http://") || url.StartsWith("https://")) Task.Run(() => Fetch(cacheFile));
			else Fetch(cacheFile).Wait();
		}
		public static WWW LoadFromCacheOrDownload(string url, int version) => new WWW(url, Caching.FileFor(url, version));

		async Task Fetch(string cacheFile) {
			try {
				if (cacheFile != null && File.Exists(cacheFile)) _bytes = File.ReadAllBytes(cacheFile);
				else if (url.StartsWith("http://") || url.StartsWith("https://")) {
					using (HttpResponseMessage r = await client.GetAsync(url)) {
						_bytes = await r.Content.ReadAsByteArrayAsync();
						if (!r.IsSuccessStatusCode) _error = (int)r.StatusCode + " " + r.ReasonPhrase;
					}
				} else _bytes = File.ReadAllBytes(url.StartsWith("file:") ? new Uri(url).LocalPath : url);
				if (cacheFile != null && _error == null && !File.Exists(cacheFile)) File.WriteAllBytes(cacheFile, _bytes);
			} catch (Exception e) {
				_error = e.Message;
			}
			done = true;
		}

		public string url { get; private set; }
		public bool isDone => done;
		/// <summary>
		/// Only ever 0 or 1. Unity's progress also reports values in between during a download.
		/// </summary>
		public float progress => done ? 1f : 0f;
		public string error => done ? _error : null;
		public byte[] bytes => done ? _bytes : new byte[0];
		public Texture2D texture { get { Texture2D t = new Texture2D(2, 2); t.LoadImage(bytes); return t; } }
		public AssetBundle assetBundle { get { if (bundle == null && done && _error == null) bundle = new AssetBundle(_bytes); return bundle; } }
		public override bool keepWaiting => !done;
		public void Dispose() { }
	}
}

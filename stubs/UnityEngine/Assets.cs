// Stand-in for the Unity engine: Resources, WWW and asset bundles over the repository's Resources/ and Bundles/ folders.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	/// <summary>The content root: the folder that holds GartaLin.sln, found from the working folder or this assembly's.</summary>
	internal static class Content
	{
		static string root;
		internal static string Root
		{
			get
			{
				if (root == null)
				{
					foreach (string start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
						for (DirectoryInfo d = new DirectoryInfo(start); d != null && root == null; d = d.Parent)
							if (File.Exists(Path.Combine(d.FullName, "GartaLin.sln"))) root = d.FullName;
					if (root == null) root = Directory.GetCurrentDirectory();
				}
				return root;
			}
		}

		/// <summary>The asset at folder/name (a view, a text, or an art placeholder), or null.</summary>
		internal static Object Load(string folder, string name, Type type, Dictionary<string, Object> cache)
		{
			string key = name + "|" + (type == null ? "" : type.FullName);
			Object asset;
			if (cache.TryGetValue(key, out asset) && asset != null) return asset;
			string dir = Path.GetDirectoryName(Path.Combine(folder, name));
			string file = Path.GetFileName(name);
			if (!Directory.Exists(dir)) return null;
			string[] files = Directory.GetFiles(dir, file + ".*").Where(f => Path.GetFileNameWithoutExtension(f) == file).OrderBy(f => f).ToArray();
			foreach (string path in files)
			{
				asset = LoadFile(path, type);
				if (asset != null) break;
			}
			cache[key] = asset;
			return asset;
		}

		internal static Object LoadFile(string path, Type type)
		{
			string ext = Path.GetExtension(path).ToLowerInvariant();
			string name = Path.GetFileNameWithoutExtension(path);
			Object asset;
			if (ext == ".prefab")
			{
				GameObject go = View.BuildAsset(path);
				if (type == null || type.IsAssignableFrom(typeof(GameObject))) return go;
				return typeof(Component).IsAssignableFrom(type) ? go.GetComponent(type) : null;
			}
			if (ext == ".xml" || ext == ".txt" || ext == ".json" || ext == ".bytes") asset = new TextAsset { data = File.ReadAllBytes(path) };
			else if (ext == ".png" || ext == ".jpg" || ext == ".tga" || ext == ".psd") asset = new Texture2D();
			else if (ext == ".mat") asset = new Material();
			else if (ext == ".wav" || ext == ".mp3" || ext == ".ogg") asset = new AudioClip();
			else if (ext == ".ttf" || ext == ".otf") asset = new Font();
			else if (ext == ".shader") asset = new Shader();
			else if (ext == ".anim") asset = new AnimationClip();
			else asset = new Object();
			asset.name = name;
			return type == null || type.IsInstanceOfType(asset) ? asset : null;
		}
	}

	public static class Resources
	{
		internal static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
		static string Folder { get { return Path.Combine(Content.Root, "Resources"); } }
		public static Object Load(string path) { return Content.Load(Folder, path, null, cache); }
		public static Object Load(string path, Type type) { return Content.Load(Folder, path, type, cache); }
		public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
		public static void UnloadAsset(Object o) { }
	}

	/// <summary>An asset bundle is a folder of assets laid out as Resources/ is.</summary>
	public class AssetBundle : Object
	{
		internal string folder;
		readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
		public Object mainAsset
		{
			get
			{
				Object o = Load(Path.GetFileName(folder));
				if (o != null) return o;
				string[] files = Directory.GetFiles(folder);
				return files.Length == 1 ? Content.LoadFile(files[0], null) : null;
			}
		}
		public Object Load(string name) { return Content.Load(folder, name, null, cache); }
		public Object Load(string name, Type type) { return Content.Load(folder, name, type, cache); }
		public bool Contains(string name) { return Load(name) != null; }
		public void Unload(bool unloadAllLoadedObjects) { cache.Clear(); }
	}

	/// <summary>
	/// Reads file:// URLs and paths (relative ones against the content root) at once: a folder is an asset bundle,
	/// a file gives text and bytes. Other URLs fail: no run reaches a network.
	/// </summary>
	public class WWW
	{
		readonly string path;
		byte[] data;
		AssetBundle bundle;
		public string url { get; private set; }
		public string error { get; private set; }
		public bool isDone { get { return true; } }
		public float progress { get { return 1; } }

		public WWW(string url)
		{
			this.url = url;
			string p = url;
			foreach (string prefix in new[] { "jar:file://", "file://" })
				if (p.StartsWith(prefix)) { p = p.Substring(prefix.Length); break; }
			if (p.Contains("://")) { error = "Could not resolve host: " + url; return; }
			path = Path.IsPathRooted(p) ? p : Path.Combine(Content.Root, p);
			if (Directory.Exists(path)) bundle = new AssetBundle { folder = path, name = Path.GetFileName(path) };
			else if (File.Exists(path)) data = File.ReadAllBytes(path);
			else error = "Couldn't open file " + path;
		}

		public static WWW LoadFromCacheOrDownload(string url, int version)
		{
			WWW www = new WWW(url);
			if (www.error == null) Caching.cached.Add(url + "#" + version);
			return www;
		}

		public string text { get { return data == null ? "" : System.Text.Encoding.UTF8.GetString(data); } }
		public byte[] bytes { get { return data ?? new byte[0]; } }
		public AssetBundle assetBundle { get { return bundle; } }
		public Texture2D texture { get { return new Texture2D { name = Path.GetFileNameWithoutExtension(path ?? "") }; } }
		/// <summary>Lets the downloaded data go; text and bytes are empty after it.</summary>
		public void Dispose() { data = null; }
	}
}

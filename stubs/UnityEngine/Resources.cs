// Stand-in for the Unity engine's Resources and TextAsset (registered assets, then files under the Resources folder).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		public TextAsset() { }
		public TextAsset(string text) { bytes = Encoding.UTF8.GetBytes(text); }
		public byte[] bytes { get; internal set; }
		public string text { get { return Encoding.UTF8.GetString(bytes).TrimStart('\uFEFF'); } }
		public override string ToString() { return text; }
	}

	public static class Resources
	{
		internal static readonly Dictionary<string, Object> registered = new Dictionary<string, Object>();
		internal static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

		public static Object Load(string path) { return Load(path, typeof(Object)); }

		public static Object Load(string path, Type type)
		{
			Object asset;
			if (!registered.TryGetValue(path, out asset) && !cache.TryGetValue(path, out asset))
			{
				asset = LoadFile(path);
				if (asset != null) cache[path] = asset;
			}
			// LoadFile tries only the first file whose name matches. When files of several kinds
			// share a name, a type that doesn't match it gives null here, whereas Unity returns
			// the asset of the asked type.
			return asset != null && type.IsInstanceOfType(asset) ? asset : null;
		}

		// The file under ResourcesPath whose name without extension is the path's last part (names compared ignoring case).
		static Object LoadFile(string path)
		{
			string directory = Path.Combine(EngineHost.ResourcesPath, Path.GetDirectoryName(path) ?? "");
			if (!Directory.Exists(directory)) return null;
			foreach (string file in Directory.GetFiles(directory))
			{
				if (!string.Equals(Path.GetFileNameWithoutExtension(file), Path.GetFileName(path), StringComparison.OrdinalIgnoreCase)) continue;
				string extension = Path.GetExtension(file).ToLowerInvariant();
				byte[] data = File.ReadAllBytes(file);
				Object asset;
				if (extension == ".wav" || extension == ".mp3" || extension == ".ogg") asset = AudioClip.FromBytes(data, extension == ".wav");
				else if (extension == ".png" || extension == ".jpg")
				{
					var texture = new Texture2D(1, 1);
					texture.LoadImage(data);
					asset = texture;
				}
				else if (extension == ".meta") continue;
				else asset = new TextAsset { bytes = data };
				asset.name = Path.GetFileNameWithoutExtension(file);
				return asset;
			}
			return null;
		}
	}
}

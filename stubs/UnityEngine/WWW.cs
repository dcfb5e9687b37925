// Stand-in for the Unity engine's WWW (file:// read at once, http:// fetched in the background) and AssetBundle.
using System;
using System.Collections;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
	// An IEnumerator that ends when the download is done, so a coroutine can yield it.
	public class WWW : IEnumerator
	{
		static readonly HttpClient client = new HttpClient();
		readonly string url;
		readonly Task<byte[]> download;
		byte[] result;
		string failure;

		public WWW(string url)
		{
			this.url = url;
			if (url.StartsWith("file://"))
			{
				string path = url.Substring("file://".Length);
				if (File.Exists(path)) result = File.ReadAllBytes(path);
				else failure = "Couldn't open file " + path;
				return;
			}
			Interlocked.Increment(ref EngineHost.PendingIO);
			download = Task.Run(async () =>
			{
				try
				{
					using (HttpResponseMessage response = await client.GetAsync(url))
					{
						if (!response.IsSuccessStatusCode) failure = (int)response.StatusCode + " " + response.ReasonPhrase;
						return await response.Content.ReadAsByteArrayAsync();
					}
				}
				catch (Exception e)
				{
					failure = e.Message;
					return null;
				}
				finally { Interlocked.Decrement(ref EngineHost.PendingIO); }
			});
		}

		public bool isDone { get { return download == null || download.IsCompleted; } }
		public float progress { get { return isDone ? 1 : 0; } }
		public string error { get { return isDone ? failure : null; } }
		public byte[] bytes { get { return isDone ? (download == null ? result : download.Result) ?? new byte[0] : new byte[0]; } }
		public string text { get { return Encoding.UTF8.GetString(bytes).TrimStart('\uFEFF'); } }

		// The clip is named after its file, without extension, as Resources names its assets.
		public AudioClip GetAudioClip(bool threeD, bool stream, AudioType audioType)
		{
			AudioClip clip = AudioClip.FromBytes(bytes, audioType == AudioType.WAV);
			clip.name = Path.GetFileNameWithoutExtension(url);
			return clip;
		}

		public object Current { get { return null; } }
		public bool MoveNext() { return !isDone; }
		public void Reset() { }
	}

	// Bundles are not rebuilt: one made from bytes holds nothing loadable.
	public class AssetBundle : Object
	{
		public static AssetBundleCreateRequest CreateFromMemory(byte[] binary)
		{
			return new AssetBundleCreateRequest(new AssetBundle()) { isDone = true };
		}

		public static AssetBundle CreateFromMemoryImmediate(byte[] binary) { return new AssetBundle(); }

		public Object Load(string name, Type type) { return null; }
		public Object[] LoadAll() { return new Object[0]; }
		public void Unload(bool unloadAllLoadedObjects) { destroyed = true; }
	}

	public class AssetBundleCreateRequest : AsyncOperation
	{
		internal AssetBundleCreateRequest(AssetBundle bundle) { assetBundle = bundle; }
		public AssetBundle assetBundle { get; private set; }
	}
}

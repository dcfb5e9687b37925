// Stand-in for the Unity engine's textures, shaders, audio, animation and particles: nothing renders or plays; animation and particle plays are recorded, the clip an audio source plays is printed to the log.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
	public enum TextureFormat { ARGB32 = 5 }
	public enum TextureWrapMode { Clamp }
	public enum WrapMode { Loop = 2, PingPong = 4 }
	public enum AudioType { MPEG = 13, WAV = 20 }

	public class Shader : Object { }

	public class Texture : Object
	{
		public int width { get; protected set; }
		public int height { get; protected set; }
		public TextureWrapMode wrapMode { get; set; }
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) : this(width, height, TextureFormat.ARGB32, true) { }

		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			this.width = width;
			this.height = height;
		}

		// The size comes from a PNG header.
		public bool LoadImage(byte[] bytes)
		{
			// Only a PNG header is read for the size and no pixels are decoded; JPEG data, which
			// Unity also loads, returns false here.
			if (bytes == null || bytes.Length < 24 || bytes[1] != 'P' || bytes[2] != 'N' || bytes[3] != 'G') return false;
			width = BigEndian(bytes, 16);
			height = BigEndian(bytes, 20);
			return true;
		}

		static int BigEndian(byte[] b, int i) { return b[i] << 24 | b[i + 1] << 16 | b[i + 2] << 8 | b[i + 3]; }

		/// <summary>
		/// ReadPixels and Apply do nothing, whereas Unity copies screen pixels into the texture and
		/// uploads it.
		/// </summary>
		public void ReadPixels(Rect source, int destX, int destY) { }

		public void Apply() { }

		// A valid blank (transparent) PNG of the texture's size.
		public byte[] EncodeToPNG()
		{
			int w = Math.Max(width, 1), h = Math.Max(height, 1);
			var raw = new byte[(w * 4 + 1) * h];
			var compressed = new MemoryStream();
			using (var zlib = new ZLibStream(compressed, CompressionLevel.Fastest, true)) zlib.Write(raw, 0, raw.Length);
			var png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
			var header = new byte[13];
			WriteBigEndian(header, 0, w);
			WriteBigEndian(header, 4, h);
			header[8] = 8;
			header[9] = 6;
			Chunk(png, "IHDR", header);
			Chunk(png, "IDAT", compressed.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		static void WriteBigEndian(byte[] b, int i, int value)
		{
			b[i] = (byte)(value >> 24); b[i + 1] = (byte)(value >> 16); b[i + 2] = (byte)(value >> 8); b[i + 3] = (byte)value;
		}

		static void Chunk(Stream png, string type, byte[] content)
		{
			var chunk = new byte[content.Length + 12];
			WriteBigEndian(chunk, 0, content.Length);
			for (int i = 0; i < 4; i++) chunk[4 + i] = (byte)type[i];
			content.CopyTo(chunk, 8);
			uint crc = 0xFFFFFFFF;
			for (int i = 4; i < content.Length + 8; i++)
			{
				crc ^= chunk[i];
				for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
			}
			WriteBigEndian(chunk, content.Length + 8, (int)~crc);
			png.Write(chunk, 0, chunk.Length);
		}
	}

	public class AudioClip : Object
	{
		public float length { get; internal set; }

		// The length of a WAV comes from its header (data size / byte rate); other formats give 0.
		internal static AudioClip FromBytes(byte[] bytes, bool wav)
		{
			var clip = new AudioClip();
			if (!wav || bytes == null || bytes.Length < 12) return clip;
			int byteRate = 0;
			for (int i = 12; i + 8 <= bytes.Length; )
			{
				string id = System.Text.Encoding.ASCII.GetString(bytes, i, 4);
				int size = BitConverter.ToInt32(bytes, i + 4);
				if (id == "fmt " && i + 20 <= bytes.Length) byteRate = BitConverter.ToInt32(bytes, i + 16);
				if (id == "data" && byteRate > 0) { clip.length = (float)size / byteRate; break; }
				if (size < 0) break;
				i += 8 + size + (size & 1);
			}
			return clip;
		}
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip { get; set; }
		public bool loop { get; set; }
		public bool mute { get; set; }
		public float volume { get; set; } = 1;
		public void Play() { Debug.Log("Audio " + name + ": " + (clip == null ? "no clip" : clip.name)); }
	}

	public class AudioListener : Behaviour
	{
		public static bool pause { get; set; }
	}

	public class AnimationState
	{
		public WrapMode wrapMode { get; set; }
	}

	// No clip ever plays, so isPlaying stays false and callers waiting on it go on at once.
	public class Animation : Behaviour
	{
		readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		public List<string> played = new List<string>();
		public WrapMode wrapMode { get; set; }
		public bool isPlaying { get { return false; } }

		public AnimationState this[string name]
		{
			get
			{
				AnimationState state;
				// Any name gets a state created on demand, unlike Unity, which gives null for an
				// animation that is not in the component.
				if (!states.TryGetValue(name, out state)) states[name] = state = new AnimationState();
				return state;
			}
		}

		public bool Play() { return Play(""); }
		/// <summary>
		/// Always returns true and only records the name, whereas Unity returns false when no such
		/// clip can be played.
		/// </summary>
		public bool Play(string animation) { played.Add(animation); return true; }
		public AnimationState PlayQueued(string animation) { played.Add(animation); return this[animation]; }
		public void Stop(string animation) { }
	}

	public class ParticleSystem : Component
	{
		public float duration { get; set; } = 5;
		public float startDelay { get; set; }
		public float startSize { get; set; } = 1;
		public float time { get; private set; }
		public int playCount;
		public void Play() { playCount++; }
		public void Simulate(float t) { time = t; }
	}
}

// Stand-in for the Unity engine's Application, Time, Debug, Input, Screen, SystemInfo and Profiler.
using System;
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform { OSXPlayer, WindowsPlayer, OSXWebPlayer, WindowsWebPlayer, IPhonePlayer, Android, LinuxPlayer }

	public enum SystemLanguage { Catalan, Chinese, English, French, German, Italian, Japanese, Portuguese, Russian, Spanish }

	public enum KeyCode { Escape }

	public static class Application
	{
		public static string loadedLevelName { get { return Engine.loadedLevelName; } }
		public static string persistentDataPath
		{
			get { Directory.CreateDirectory(EngineHost.PersistentDataPath); return EngineHost.PersistentDataPath; }
		}
		public static RuntimePlatform platform { get { return EngineHost.Platform; } }
		public static SystemLanguage systemLanguage { get { return EngineHost.SystemLanguage; } }
		public static int targetFrameRate { get { return Engine.targetFrameRate; } set { Engine.targetFrameRate = value; } }

		// Inside a frame the load happens at its end; outside the frame loop at once.
		public static void LoadLevel(string name)
		{
			if (!Engine.inStep) Engine.LoadLevel(name, null);
			else
			{
				Engine.pendingLevel = name;
				Engine.pendingLoad = null;
			}
		}

		public static AsyncOperation LoadLevelAsync(string name)
		{
			var operation = new AsyncOperation();
			if (Engine.inStep)
			{
				Engine.pendingLevel = name;
				Engine.pendingLoad = operation;
			}
			else Engine.LoadLevel(name, operation);
			return operation;
		}

		public static void OpenURL(string url) { EngineHost.OpenedUrls.Add(url); Debug.Log("Open URL: " + url); }
	}

	public static class Time
	{
		public static float time { get { return (float)Engine.time; } }
		/// <summary>
		/// deltaTime is the fixed EngineHost.FrameStep scaled by timeScale, whereas Unity measures
		/// the real time since the last frame.
		/// </summary>
		public static float deltaTime { get { return EngineHost.FrameStep * Engine.timeScale; } }
		public static float timeScale { get { return Engine.timeScale; } set { Engine.timeScale = value; } }
	}

	public static class Debug
	{
		public static void Log(object message) { Write("", message); }
		public static void LogWarning(object message) { Write("WARNING: ", message); }
		public static void LogError(object message) { Write("ERROR: ", message); }

		static void Write(string level, object message)
		{
			string line = level + (message == null ? "Null" : message.ToString());
			EngineHost.LogLines.Add(line);
			if (EngineHost.EchoLog) Console.WriteLine(line);
		}
	}

	public static class Input
	{
		public static bool GetKeyDown(KeyCode key) { return EngineHost.KeysDown.Contains(key); }
	}

	public struct Resolution
	{
		public int width, height;
	}

	public static class Screen
	{
		/// <summary>
		/// The screen size is fixed at 1024 by 768 in this stub, whereas Unity reports the real
		/// screen or window size.
		/// </summary>
		public static int width { get { return 1024; } }
		public static int height { get { return 768; } }
		public static Resolution currentResolution { get { return new Resolution { width = width, height = height }; } }
		public static int sleepTimeout { get; set; }
	}

	public static class SleepTimeout
	{
		public const int NEVER_SLEEP = -1;
	}

	public static class SystemInfo
	{
		/// <summary>
		/// A fixed model name, where Unity reports the device's own model.
		/// </summary>
		public static string deviceModel { get { return "Stand-in device"; } }
		public static string operatingSystem { get { return Environment.OSVersion.ToString(); } }

		// A GUID kept under the persistent data path, so it is stable per installation.
		public static string deviceUniqueIdentifier
		{
			get
			{
				string file = Path.Combine(Application.persistentDataPath, "device-id");
				if (!File.Exists(file)) File.WriteAllText(file, Guid.NewGuid().ToString("N"));
				return File.ReadAllText(file).Trim();
			}
		}
	}

	public static class Profiler
	{
		public static uint GetMonoUsedSize() { return (uint)GC.GetTotalMemory(false); }
	}
}

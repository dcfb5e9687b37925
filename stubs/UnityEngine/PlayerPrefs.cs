// Stand-in for the Unity engine's PlayerPrefs (in memory, saved as JSON to a file under the persistent data path).
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		// Values are kept as "i:<int>" or "s:<string>".
		static Dictionary<string, string> values;
		static string loadedFrom;

		static string FilePath { get { return Path.Combine(EngineHost.PersistentDataPath, "playerprefs.json"); } }

		internal static void Load()
		{
			loadedFrom = FilePath;
			values = File.Exists(loadedFrom)
				? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(loadedFrom))
				: new Dictionary<string, string>();
		}

		static Dictionary<string, string> Values
		{
			get
			{
				if (values == null || loadedFrom != FilePath) Load();
				return values;
			}
		}

		static void Save()
		{
			Directory.CreateDirectory(EngineHost.PersistentDataPath);
			File.WriteAllText(FilePath, JsonSerializer.Serialize(values));
		}

		public static bool HasKey(string key) { return Values.ContainsKey(key); }

		public static void DeleteKey(string key)
		{
			if (Values.Remove(key)) Save();
		}

		public static int GetInt(string key) { return GetInt(key, 0); }

		public static int GetInt(string key, int defaultValue)
		{
			string value;
			return Values.TryGetValue(key, out value) && value.StartsWith("i:") ? int.Parse(value.Substring(2)) : defaultValue;
		}

		public static string GetString(string key)
		{
			string value;
			return Values.TryGetValue(key, out value) && value.StartsWith("s:") ? value.Substring(2) : "";
		}

		public static void SetInt(string key, int value)
		{
			Values[key] = "i:" + value;
			// Every change is written to the file at once, whereas Unity keeps changes in memory
			// until PlayerPrefs.Save or quitting.
			Save();
		}

		public static void SetString(string key, string value)
		{
			Values[key] = "s:" + value;
			Save();
		}
	}
}

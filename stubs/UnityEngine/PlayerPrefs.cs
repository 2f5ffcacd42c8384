// Stand-in for Unity's engine (UnityEngine): PlayerPrefs kept as JSON in <persistentDataPath>/PlayerPrefs.txt.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static Dictionary<string, string> prefs;

		static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");

		static Dictionary<string, string> Prefs
		{
			get
			{
				if (prefs == null)
					prefs = File.Exists(FilePath) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath)) : new Dictionary<string, string>();
				return prefs;
			}
		}

		public static bool HasKey(string key) => Prefs.ContainsKey(key);

		public static string GetString(string key) => Prefs.TryGetValue(key, out string v) ? v : "";

		public static void SetString(string key, string value)
		{
			Prefs[key] = value;
			// Each set writes the file here, whereas Unity writes only on PlayerPrefs.Save or at
			// quit.
			File.WriteAllText(FilePath, JsonSerializer.Serialize(prefs));
		}

		// tests: read the file again on next use
		internal static void Reset() { prefs = null; }
	}
}

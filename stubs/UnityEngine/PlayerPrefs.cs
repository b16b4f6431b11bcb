// Stand-in for the Unity engine's PlayerPrefs: the device's saved settings, kept here in one JSON
// file. Its path is a setting: PlayerPrefs.path, taken at start from the environment variable
// PLAYERPREFS_FILE, else PlayerPrefs.json in the working folder. Values outlive a run.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static string s_Path = Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? "PlayerPrefs.json";
		static Dictionary<string, object> s_Values;

		// Setting it reads the values kept at the new path, as a new run would.
		public static string path
		{
			get { return s_Path; }
			set { s_Path = value; s_Values = null; }
		}

		static Dictionary<string, object> Values
		{
			get
			{
				if (s_Values == null)
				{
					s_Values = new Dictionary<string, object>();
					if (File.Exists(s_Path))
					{
						foreach (KeyValuePair<string, JsonElement> pair in JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(s_Path)))
						{
							s_Values[pair.Key] = pair.Value.ValueKind == JsonValueKind.Number ? (object)pair.Value.GetInt32() : pair.Value.GetString();
						}
					}
				}
				return s_Values;
			}
		}

		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void DeleteKey(string key) { Values.Remove(key); }
		public static void SetString(string key, string value) { Values[key] = value; }
		public static void SetInt(string key, int value) { Values[key] = value; }

		public static string GetString(string key)
		{
			return Values.TryGetValue(key, out object v) ? v as string ?? "" : "";
		}

		public static int GetInt(string key)
		{
			return Values.TryGetValue(key, out object v) && v is int i ? i : 0;
		}

		public static void Save()
		{
			File.WriteAllText(s_Path, JsonSerializer.Serialize(Values));
		}
	}
}

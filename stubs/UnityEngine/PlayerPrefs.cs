// Stand-in for the Unity engine: player preferences kept in persistentDataPath/PlayerPrefs.json.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
	/// <summary>String preferences, read from the file on first use and written by Save.</summary>
	public static class PlayerPrefs
	{
		private static Dictionary<string, string> s_values;

		private static string path
		{
			get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); }
		}

		private static Dictionary<string, string> values
		{
			get
			{
				if (s_values == null)
				{
					s_values = File.Exists(path) ? JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(path)) : new Dictionary<string, string>();
				}
				return s_values;
			}
		}

		public static string GetString(string key, string defaultValue)
		{
			string value;
			return values.TryGetValue(key, out value) ? value : defaultValue;
		}

		/// <summary>A null value removes the key.</summary>
		public static void SetString(string key, string value)
		{
			if (value == null)
			{
				values.Remove(key);
			}
			else
			{
				values[key] = value;
			}
		}

		public static void Save()
		{
			File.WriteAllText(path, JsonConvert.SerializeObject(values));
		}

		public static void DeleteAll()
		{
			values.Clear();
		}
	}
}

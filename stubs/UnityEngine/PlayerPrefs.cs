// Stands in for the Unity engine: PlayerPrefs, kept in a file in Application.persistentDataPath.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static Dictionary<string, string[]> values;

		internal static string FilePath
		{
			get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); }
		}

		static Dictionary<string, string[]> Values
		{
			get
			{
				if (null == values)
				{
					values = File.Exists(FilePath)
						? JsonSerializer.Deserialize<Dictionary<string, string[]>>(File.ReadAllText(FilePath))
						: new Dictionary<string, string[]>();
				}
				return values;
			}
		}

		static string Get(string key, string type)
		{
			return Values.TryGetValue(key, out string[] entry) && entry[0] == type ? entry[1] : null;
		}

		public static int GetInt(string key, int defaultValue = 0)
		{
			string v = Get(key, "int");
			return null == v ? defaultValue : int.Parse(v, CultureInfo.InvariantCulture);
		}

		public static void SetInt(string key, int value)
		{
			Values[key] = new[] { "int", value.ToString(CultureInfo.InvariantCulture) };
		}

		public static float GetFloat(string key, float defaultValue = 0f)
		{
			string v = Get(key, "float");
			return null == v ? defaultValue : float.Parse(v, CultureInfo.InvariantCulture);
		}

		public static void SetFloat(string key, float value)
		{
			Values[key] = new[] { "float", value.ToString("R", CultureInfo.InvariantCulture) };
		}

		public static string GetString(string key, string defaultValue = "")
		{
			return Get(key, "string") ?? defaultValue;
		}

		public static void SetString(string key, string value)
		{
			Values[key] = new[] { "string", value };
		}

		public static bool HasKey(string key)
		{
			return Values.ContainsKey(key);
		}

		public static void DeleteKey(string key)
		{
			Values.Remove(key);
		}

		public static void DeleteAll()
		{
			values = new Dictionary<string, string[]>();
		}

		/// <summary>
		/// The file changes only here, while Unity also writes prefs when the application quits.
		/// </summary>
		public static void Save()
		{
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllText(FilePath, JsonSerializer.Serialize(Values));
		}

		/// <summary>Forgets what is in memory, so the next read loads the file, as a new launch does.</summary>
		internal static void Unload()
		{
			values = null;
		}
	}
}

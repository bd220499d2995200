// Stand-in for the Unity engine's PlayerPrefs: a key-value file in Application.persistentDataPath.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static partial class PlayerPrefs
	{
		const string FileName = "PlayerPrefs.json";
		static Dictionary<string, string> s_Values;

		static Dictionary<string, string> Values
		{
			get
			{
				if (s_Values == null)
				{
					string file = Path.Combine(Application.persistentDataPath, FileName);
					s_Values = File.Exists(file)
						? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(file))
						: new Dictionary<string, string>();
				}
				return s_Values;
			}
		}

		/// <summary>Forgets what is held in memory; the next access reads the file again.</summary>
		internal static void Reset()
		{
			s_Values = null;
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
			Values.Clear();
		}

		public static void Save()
		{
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllText(Path.Combine(Application.persistentDataPath, FileName), JsonSerializer.Serialize(Values));
		}

		static string Get(string key, char kind)
		{
			string stored;
			return Values.TryGetValue(key, out stored) && stored.Length > 1 && stored[0] == kind ? stored.Substring(2) : null;
		}

		public static int GetInt(string key)
		{
			return GetInt(key, 0);
		}

		public static int GetInt(string key, int defaultValue)
		{
			string value = Get(key, 'i');
			return value == null ? defaultValue : int.Parse(value, CultureInfo.InvariantCulture);
		}

		public static float GetFloat(string key)
		{
			return GetFloat(key, 0f);
		}

		public static float GetFloat(string key, float defaultValue)
		{
			string value = Get(key, 'f');
			return value == null ? defaultValue : float.Parse(value, CultureInfo.InvariantCulture);
		}

		public static string GetString(string key)
		{
			return GetString(key, "");
		}

		public static string GetString(string key, string defaultValue)
		{
			return Get(key, 's') ?? defaultValue;
		}

		public static void SetInt(string key, int value)
		{
			Values[key] = "i:" + value.ToString(CultureInfo.InvariantCulture);
		}

		public static void SetFloat(string key, float value)
		{
			Values[key] = "f:" + value.ToString("R", CultureInfo.InvariantCulture);
		}

		public static void SetString(string key, string value)
		{
			Values[key] = "s:" + value;
		}
	}
}

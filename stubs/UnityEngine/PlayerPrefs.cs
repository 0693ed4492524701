// Stand-in for UnityEngine.PlayerPrefs: saved settings kept in memory and, on Save, in the file
// PlayerPrefs.txt under Application.persistentDataPath (read the first time after a reset or a folder change).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		private static readonly Dictionary<string, object> values = new Dictionary<string, object>();
		private static string loadedFrom;

		private static string FilePath
		{
			get { return Path.Combine(Host.PersistentDataPath, "PlayerPrefs.txt"); }
		}

		public static int GetInt(string key, int defaultValue = 0)
		{
			return Get(key, defaultValue);
		}

		public static float GetFloat(string key, float defaultValue = 0f)
		{
			return Get(key, defaultValue);
		}

		public static string GetString(string key, string defaultValue = "")
		{
			return Get(key, defaultValue);
		}

		public static void SetInt(string key, int value)
		{
			Set(key, value);
		}

		public static void SetFloat(string key, float value)
		{
			Set(key, value);
		}

		public static void SetString(string key, string value)
		{
			Set(key, value);
		}

		/// <summary>One line a key: type, key and value, tab separated, escaped.</summary>
		public static void Save()
		{
			Load();
			Directory.CreateDirectory(Host.PersistentDataPath);
			File.WriteAllLines(FilePath, values.Select(pair => (pair.Value is int ? "i" : pair.Value is float ? "f" : "s")
				+ "\t" + Uri.EscapeDataString(pair.Key) + "\t" + Uri.EscapeDataString(Convert.ToString(pair.Value, CultureInfo.InvariantCulture))));
		}

		internal static void Reset()
		{
			values.Clear();
			loadedFrom = null;
		}

		private static T Get<T>(string key, T defaultValue)
		{
			Load();
			object value;
			return values.TryGetValue(key, out value) && value is T ? (T)value : defaultValue;
		}

		private static void Set(string key, object value)
		{
			Load();
			// Values stay in memory only. Unity also writes its prefs when the application quits,
			// but here nothing reaches PlayerPrefs.txt except through Save.
			values[key] = value;
		}

		private static void Load()
		{
			if (loadedFrom == Host.PersistentDataPath) { return; }
			loadedFrom = Host.PersistentDataPath;
			values.Clear();
			if (!File.Exists(FilePath)) { return; }
			foreach (string line in File.ReadAllLines(FilePath))
			{
				string[] part = line.Split('\t');
				if (part.Length != 3) { continue; }
				string text = Uri.UnescapeDataString(part[2]);
				values[Uri.UnescapeDataString(part[1])] = part[0] == "i" ? int.Parse(text, CultureInfo.InvariantCulture)
					: part[0] == "f" ? (object)float.Parse(text, CultureInfo.InvariantCulture) : text;
			}
		}
	}
}

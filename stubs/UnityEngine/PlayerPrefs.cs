// Stands in for UnityEngine.PlayerPrefs: int and string settings kept in PlayerPrefs.json under
// Application.persistentDataPath; read when first used (again when that folder changes), written on each change.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		private class Store
		{
			public Dictionary<string, int> Ints { get; set; } = new Dictionary<string, int>();
			public Dictionary<string, string> Strings { get; set; } = new Dictionary<string, string>();
		}

		private static Store _store;
		private static string _file;

		private static Store Data
		{
			get
			{
				string file = Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
				if (_store == null || file != _file)
				{
					_file = file;
					_store = File.Exists(file) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(file)) : new Store();
				}
				return _store;
			}
		}

		public static int GetInt(string key, int defaultValue = 0) { int v; return Data.Ints.TryGetValue(key, out v) ? v : defaultValue; }
		public static string GetString(string key, string defaultValue = "") { string v; return Data.Strings.TryGetValue(key, out v) ? v : defaultValue; }
		public static bool HasKey(string key) { return Data.Ints.ContainsKey(key) || Data.Strings.ContainsKey(key); }

		/// <summary>
		/// Each Set writes the whole file at once, unlike Unity, which keeps changes in memory
		/// until Save is called or the application quits.
		/// </summary>
		public static void SetInt(string key, int value) { Remove(key); Data.Ints[key] = value; Save(); }
		public static void SetString(string key, string value) { Remove(key); Data.Strings[key] = value; Save(); }

		public static void Save()
		{
			Store data = Data;
			string dir = Path.GetDirectoryName(_file);
			if (dir.Length > 0) Directory.CreateDirectory(dir);
			File.WriteAllText(_file, JsonSerializer.Serialize(data));
		}

		private static void Remove(string key)
		{
			Data.Ints.Remove(key);
			Data.Strings.Remove(key);
		}

		internal static void Forget() { _store = null; }
	}
}

// Stand-in for Unity's PlayerPrefs: the values live in memory and Save writes them to a plain text
// file, PlayerPrefs.txt under Application.persistentDataPath, so a second run remembers them.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine {
	public static class PlayerPrefs {
		static Dictionary<string, string> values;

		static string file { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

		static Dictionary<string, string> all {
			get {
				if (values == null) {
					values = File.Exists(file) ? File.ReadAllLines(file).Select(l => l.Split('\t', 2)).ToDictionary(p => p[0], p => p[1]) : new Dictionary<string, string>();
				}
				return values;
			}
		}

		public static bool HasKey(string key) { return all.ContainsKey(key); }
		public static string GetString(string key, string defaultValue = "") { return HasKey(key) ? all[key] : defaultValue; }
		/// <summary>
		/// A key stored by SetString is parsed here and throws if it is not a number; Unity keeps
		/// each value's type and returns the default instead.
		/// </summary>
		public static int GetInt(string key, int defaultValue = 0) { return HasKey(key) ? int.Parse(all[key]) : defaultValue; }
		public static float GetFloat(string key, float defaultValue = 0) { return HasKey(key) ? float.Parse(all[key], CultureInfo.InvariantCulture) : defaultValue; }
		public static void SetString(string key, string value) { all[key] = value; }
		public static void SetInt(string key, int value) { all[key] = value.ToString(); }
		public static void SetFloat(string key, float value) { all[key] = value.ToString(CultureInfo.InvariantCulture); }
		public static void DeleteAll() { all.Clear(); }
		public static void Save() { File.WriteAllLines(file, all.Select(p => p.Key + "\t" + p.Value)); }
	}
}

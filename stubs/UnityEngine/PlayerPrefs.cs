// Stands in for the engine's UnityEngine.PlayerPrefs: values kept in memory and saved to one file under Application.persistentDataPath.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private const string FILE_NAME = "PlayerPrefs.txt";
        /// <summary>
        /// Values reach the file only when Save is called. Unity also writes them when the
        /// application quits.
        /// </summary>
        private static Dictionary<string, string> s_values;

        private static Dictionary<string, string> values
        {
            get
            {
                if (s_values == null) s_values = load();
                return s_values;
            }
        }

        private static string file_path { get { return Path.Combine(Application.persistentDataPath, FILE_NAME); } }

        public static void SetString(string key, string value) { values[key] = value ?? string.Empty; }

        public static string GetString(string key) { return GetString(key, string.Empty); }
        public static string GetString(string key, string defaultValue) { string v; return values.TryGetValue(key, out v) ? v : defaultValue; }

        public static bool HasKey(string key) { return values.ContainsKey(key); }
        public static void DeleteKey(string key) { values.Remove(key); }

        /// <summary>Writes every value to the file: one line each, key and value in base64.</summary>
        public static void Save()
        {
            StringBuilder sb = new StringBuilder();
            foreach (KeyValuePair<string, string> pair in values)
            {
                sb.Append(encode(pair.Key)).Append('\t').Append(encode(pair.Value)).Append('\n');
            }
            File.WriteAllText(file_path, sb.ToString());
        }

        /// <summary>Drops the values held in memory; the next access reads the file again.</summary>
        internal static void reset() { s_values = null; }

        private static Dictionary<string, string> load()
        {
            Dictionary<string, string> result = new Dictionary<string, string>();
            if (!File.Exists(file_path)) return result;
            foreach (string line in File.ReadAllLines(file_path))
            {
                string[] parts = line.Split('\t');
                if (parts.Length != 2) continue;
                result[decode(parts[0])] = decode(parts[1]);
            }
            return result;
        }

        private static string encode(string _text) { return Convert.ToBase64String(Encoding.UTF8.GetBytes(_text)); }
        private static string decode(string _text) { return Encoding.UTF8.GetString(Convert.FromBase64String(_text)); }
    }
}

// Stand-in for UnityEngine (Unity engine core): PlayerPrefs.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    /// <summary>Typed key/value store saved to a file under Application.persistentDataPath.</summary>
    public static class PlayerPrefs
    {
        private const string FileName = "playerprefs.txt";
        private static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        private static bool loaded;

        private static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, FileName); }
        }

        public static void SetInt(string key, int value)
        {
            Set(key, value);
        }

        public static void SetString(string key, string value)
        {
            Set(key, value ?? "");
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            object v = Get(key);
            return v is int ? (int)v : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            object v = Get(key);
            return v is string ? (string)v : defaultValue;
        }

        /// <summary>Writes every key to the file: one line a key, "type key value", key and strings escaped.</summary>
        public static void Save()
        {
            StringBuilder sb = new StringBuilder();
            foreach (KeyValuePair<string, object> pair in values)
            {
                string type;
                string text;
                if (pair.Value is int)
                {
                    type = "i";
                    text = ((int)pair.Value).ToString(CultureInfo.InvariantCulture);
                }
                else
                {
                    type = "s";
                    text = Uri.EscapeDataString((string)pair.Value);
                }
                sb.Append(type).Append(' ').Append(Uri.EscapeDataString(pair.Key)).Append(' ').Append(text).Append('\n');
            }
            File.WriteAllText(FilePath, sb.ToString());
        }

        private static void Set(string key, object value)
        {
            Load();
            values[key] = value;
            // Each Set rewrites the whole file at once. Unity keeps changes in memory until Save
            // is called or the application quits.
            Save();
        }

        private static object Get(string key)
        {
            Load();
            object v;
            return key != null && values.TryGetValue(key, out v) ? v : null;
        }

        private static void Load()
        {
            if (loaded)
            {
                return;
            }
            loaded = true;
            if (!File.Exists(FilePath))
            {
                return;
            }
            foreach (string line in File.ReadAllLines(FilePath))
            {
                string[] parts = line.Split(' ');
                if (parts.Length != 3)
                {
                    continue;
                }
                string key = Uri.UnescapeDataString(parts[1]);
                switch (parts[0])
                {
                    case "i":
                        values[key] = int.Parse(parts[2], CultureInfo.InvariantCulture);
                        break;
                    default:
                        values[key] = Uri.UnescapeDataString(parts[2]);
                        break;
                }
            }
        }

        /// <summary>Forgets every key and removes the file.</summary>
        internal static void ResetAll()
        {
            values.Clear();
            loaded = true;
            if (File.Exists(FilePath))
            {
                File.Delete(FilePath);
            }
        }
    }
}

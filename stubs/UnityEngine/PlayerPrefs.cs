// Stand-in for UnityEngine.PlayerPrefs: saved values kept in a plain file, one "type<TAB>key<TAB>value"
// line each. The file's path comes from PLAYERPREFS_PATH (default: a file in the user's config
// folder); it is read at first use and written by Save.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static Dictionary<string, object> values;

        static string FilePath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("PLAYERPREFS_PATH");
                if (string.IsNullOrEmpty(path))
                {
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "runner", "playerprefs.txt");
                }
                return path;
            }
        }

        static Dictionary<string, object> Values
        {
            get
            {
                if (values == null)
                {
                    values = new Dictionary<string, object>();
                    if (File.Exists(FilePath))
                    {
                        foreach (string line in File.ReadAllLines(FilePath))
                        {
                            string[] parts = line.Split('\t');
                            if (parts.Length == 3)
                            {
                                values[parts[1]] = parts[0] == "int" ? int.Parse(parts[2], CultureInfo.InvariantCulture)
                                    : parts[0] == "float" ? (object)float.Parse(parts[2], CultureInfo.InvariantCulture) : parts[2];
                            }
                        }
                    }
                }
                return values;
            }
        }

        /// <summary>Forgets the values in memory, so the next use reads the file again.</summary>
        internal static void Unload()
        {
            values = null;
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return Values.TryGetValue(key, out object value) && value is int i ? i : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Values[key] = value;
        }

        public static float GetFloat(string key, float defaultValue = 0f)
        {
            return Values.TryGetValue(key, out object value) && value is float f ? f : defaultValue;
        }

        public static void SetFloat(string key, float value)
        {
            Values[key] = value;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return Values.TryGetValue(key, out object value) && value is string s ? s : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            Values[key] = value;
        }

        public static bool HasKey(string key)
        {
            return Values.ContainsKey(key);
        }

        public static void DeleteAll()
        {
            Values.Clear();
        }

        /// <summary>
        /// Unity also writes the values to disk by itself when the application quits; nothing in
        /// this class does that.
        /// </summary>
        public static void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(FilePath)));
            var lines = new List<string>();
            foreach (var pair in Values)
            {
                string type = pair.Value is int ? "int" : pair.Value is float ? "float" : "string";
                lines.Add(type + "\t" + pair.Key + "\t" + Convert.ToString(pair.Value, CultureInfo.InvariantCulture));
            }
            File.WriteAllLines(FilePath, lines);
        }
    }
}

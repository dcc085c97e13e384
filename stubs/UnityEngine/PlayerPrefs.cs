// Stand-in of UnityEngine.PlayerPrefs: the keys are kept in the file PlayerPrefs.txt under
// Application.persistentDataPath, one "key=value" a line (\n and \\ escaped), written on every change.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static readonly object s_lock = new object();
        static Dictionary<string, string> s_values;

        static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); }
        }

        internal static void Reload()
        {
            lock (s_lock)
            {
                s_values = null;
            }
        }

        static Dictionary<string, string> Values
        {
            get
            {
                if (s_values != null) return s_values;
                Dictionary<string, string> values = new Dictionary<string, string>();
                string path = FilePath;
                if (File.Exists(path))
                {
                    foreach (string line in File.ReadAllLines(path))
                    {
                        int eq = line.IndexOf('=');
                        if (eq > 0) values[line.Substring(0, eq)] = Unescape(line.Substring(eq + 1));
                    }
                }
                s_values = values;
                return values;
            }
        }

        static string Unescape(string s)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] == '\\' && i + 1 < s.Length)
                {
                    i++;
                    sb.Append(s[i] == 'n' ? '\n' : s[i] == 'r' ? '\r' : s[i]);
                }
                else
                {
                    sb.Append(s[i]);
                }
            }
            return sb.ToString();
        }

        static string Get(string key)
        {
            lock (s_lock)
            {
                string value;
                return Values.TryGetValue(key, out value) ? value : null;
            }
        }

        static void Set(string key, string value)
        {
            lock (s_lock)
            {
                Values[key] = value;
                // Every Set rewrites the whole file at once, whereas Unity keeps changes in memory
                // and writes them on Save or when the application quits.
                Save();
            }
        }

        public static void Save()
        {
            lock (s_lock)
            {
                StringBuilder sb = new StringBuilder();
                foreach (KeyValuePair<string, string> pair in Values)
                    sb.Append(pair.Key).Append('=').Append(pair.Value.Replace("\\", "\\\\").Replace("\n", "\\n").Replace("\r", "\\r")).Append('\n');
                File.WriteAllText(FilePath, sb.ToString());
            }
        }

        public static bool HasKey(string key)
        {
            return Get(key) != null;
        }

        public static void DeleteKey(string key)
        {
            lock (s_lock)
            {
                if (Values.Remove(key)) Save();
            }
        }

        public static void DeleteAll()
        {
            lock (s_lock)
            {
                Values.Clear();
                Save();
            }
        }

        public static void SetInt(string key, int value)
        {
            Set(key, value.ToString(CultureInfo.InvariantCulture));
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            int value;
            return int.TryParse(Get(key), NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : defaultValue;
        }

        public static void SetFloat(string key, float value)
        {
            Set(key, value.ToString("R", CultureInfo.InvariantCulture));
        }

        public static float GetFloat(string key, float defaultValue = 0f)
        {
            float value;
            return float.TryParse(Get(key), NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            Set(key, value ?? "");
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return Get(key) ?? defaultValue;
        }
    }
}

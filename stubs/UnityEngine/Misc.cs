// Stand-in for the Unity engine (UnityEngine): Random, Debug, PlayerPrefs.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
    public static class Random
    {
        static System.Random s_rng = new System.Random();
        public static void InitState(int seed) { s_rng = new System.Random(seed); }
        /// <summary>
        /// This overload never returns max, since NextDouble stays below 1, while Unity's float
        /// Range includes max.
        /// </summary>
        public static float Range(float min, float max) { return min + (float)s_rng.NextDouble() * (max - min); }
        // max exclusive
        public static int Range(int min, int max) { return s_rng.Next(min, max); }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
    }

    // Kept in PlayerPrefs.txt beside the program, one "type<TAB>key<TAB>value" line each (I int, F float, S string), written at every change.
    // The scripts' keys and values hold no tabs or line breaks.
    public static class PlayerPrefs
    {
        static Dictionary<string, KeyValuePair<char, string>> s_values;
        static string FilePath { get { return Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt"); } }
        static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

        internal static void Unload() { s_values = null; }

        static Dictionary<string, KeyValuePair<char, string>> Values
        {
            get
            {
                if (s_values != null) return s_values;
                s_values = new Dictionary<string, KeyValuePair<char, string>>();
                if (File.Exists(FilePath))
                    foreach (string line in File.ReadAllLines(FilePath))
                    {
                        string[] parts = line.Split('\t');
                        s_values[parts[1]] = new KeyValuePair<char, string>(parts[0][0], parts[2]);
                    }
                return s_values;
            }
        }

        public static void Save()
        {
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, KeyValuePair<char, string>> kv in Values)
                lines.Add(kv.Value.Key + "\t" + kv.Key + "\t" + kv.Value.Value);
            File.WriteAllLines(FilePath, lines);
        }

        /// <summary>
        /// Set writes the file on every call, while Unity keeps changes in memory until Save is
        /// called or the application quits.
        /// </summary>
        static void Set(string key, char type, string value) { Values[key] = new KeyValuePair<char, string>(type, value); Save(); }
        static string Get(string key, char type)
        {
            KeyValuePair<char, string> v;
            return Values.TryGetValue(key, out v) && v.Key == type ? v.Value : null;
        }

        public static void SetInt(string key, int value) { Set(key, 'I', value.ToString(Inv)); }
        public static void SetFloat(string key, float value) { Set(key, 'F', value.ToString("R", Inv)); }
        public static void SetString(string key, string value) { Set(key, 'S', value); }
        public static int GetInt(string key, int defaultValue) { string s = Get(key, 'I'); return s == null ? defaultValue : int.Parse(s, Inv); }
        public static float GetFloat(string key, float defaultValue) { string s = Get(key, 'F'); return s == null ? defaultValue : float.Parse(s, Inv); }
        public static string GetString(string key, string defaultValue) { string s = Get(key, 'S'); return s ?? defaultValue; }
        public static void DeleteAll() { Values.Clear(); Save(); }
    }
}

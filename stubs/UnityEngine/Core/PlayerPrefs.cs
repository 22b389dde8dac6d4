// Stand-in for UnityEngine.PlayerPrefs: kept in PlayerPrefs.json in the working folder, written on
// Save() and when the host ends.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        class Store
        {
            public Dictionary<string, int> Ints = new Dictionary<string, int>();
            public Dictionary<string, float> Floats = new Dictionary<string, float>();
            public Dictionary<string, string> Strings = new Dictionary<string, string>();
        }

        static Store _store;

        public static string FilePath { get { return Path.Combine(Environment.CurrentDirectory, "PlayerPrefs.json"); } }

        static Store Data
        {
            get
            {
                if (_store == null) Reload();
                return _store;
            }
        }

        /// Reads the file again, dropping what was not saved (a fresh start of the program).
        public static void Reload()
        {
            _store = null;
            try
            {
                if (File.Exists(FilePath)) _store = JsonConvert.DeserializeObject<Store>(File.ReadAllText(FilePath));
            }
            catch (Exception e) { Debug.LogWarning("PlayerPrefs file unreadable: " + e.Message); }
            // An unreadable file leaves an empty store after the warning, and the next Save writes
            // that empty store over the file.
            if (_store == null) _store = new Store();
        }

        public static void Save()
        {
            if (_store == null) return;
            File.WriteAllText(FilePath, JsonConvert.SerializeObject(_store, Formatting.Indented));
        }

        static void Remove(string key)
        {
            Data.Ints.Remove(key);
            Data.Floats.Remove(key);
            Data.Strings.Remove(key);
        }

        public static void SetInt(string key, int value) { Remove(key); Data.Ints[key] = value; }
        public static void SetFloat(string key, float value) { Remove(key); Data.Floats[key] = value; }
        public static void SetString(string key, string value) { Remove(key); Data.Strings[key] = value; }

        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { int v; return Data.Ints.TryGetValue(key, out v) ? v : defaultValue; }
        public static float GetFloat(string key) { return GetFloat(key, 0f); }
        public static float GetFloat(string key, float defaultValue) { float v; return Data.Floats.TryGetValue(key, out v) ? v : defaultValue; }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue) { string v; return Data.Strings.TryGetValue(key, out v) ? v : defaultValue; }

        public static bool HasKey(string key) { return Data.Ints.ContainsKey(key) || Data.Floats.ContainsKey(key) || Data.Strings.ContainsKey(key); }
        public static void DeleteKey(string key) { Remove(key); }

        public static void DeleteAll()
        {
            _store = new Store();
        }
    }
}

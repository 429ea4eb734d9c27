// Stand-in for the engine's runtime services: Time, Input, PlayerPrefs (kept in a plain file in the
// working folder), Application (its OpenURL, the browser, writes the address out) and Camera.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float fixedDeltaTime = 0.02f;
        public static float timeScale = 1;

        public static float time { get; internal set; }

        public static float deltaTime { get; internal set; }
    }

    public static class Input
    {
        public static Vector3 mousePosition;

        public static bool GetKeyDown(string name) => Engine.Down == name;

        public static bool GetKeyUp(string name) => Engine.Up == name;

        public static bool GetMouseButtonDown(int button) => Engine.Down == "mouse " + button;

        public static bool GetMouseButtonUp(int button) => Engine.Up == "mouse " + button;
    }

    public static class PlayerPrefs
    {
        private const string FileName = "PlayerPrefs.txt";
        private static Dictionary<string, object> _values;

        // One line a key: its kind (i or s), the key and the value, split by tabs.
        private static Dictionary<string, object> Values
        {
            get
            {
                if (_values == null)
                {
                    _values = new Dictionary<string, object>();
                    foreach (string[] parts in File.Exists(FileName) ? File.ReadAllLines(FileName).Select(l => l.Split('\t', 3)) : new string[0][])
                    {
                        _values[parts[1]] = parts[0] == "i" ? int.Parse(parts[2]) : parts[2];
                    }
                }
                return _values;
            }
        }

        public static bool HasKey(string key) => Values.ContainsKey(key);

        public static string GetString(string key) => Values.TryGetValue(key, out object value) && value is string text ? text : string.Empty;

        public static int GetInt(string key) => Values.TryGetValue(key, out object value) && value is int number ? number : 0;

        public static void SetString(string key, string value) => Set(key, value ?? string.Empty);

        public static void SetInt(string key, int value) => Set(key, value);

        private static void Set(string key, object value)
        {
            Values[key] = value;
            // The file is rewritten on every Set; Unity keeps changes in memory until
            // PlayerPrefs.Save or quitting.
            File.WriteAllLines(FileName, Values.Select(p => (p.Value is int ? "i\t" : "s\t") + p.Key + "\t" + p.Value));
        }

        internal static void DeleteAll()
        {
            _values = new Dictionary<string, object>();
            File.Delete(FileName);
        }
    }

    public static class Application
    {
        public static string loadedLevelName { get; internal set; }

        // Takes effect at the end of the frame.
        public static void LoadLevel(string name)
        {
            Engine.PendingLevel = name;
        }

        public static void OpenURL(string url)
        {
            Console.WriteLine("open " + url);
        }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;

        public float aspect => Engine.Aspect;

        /// <summary>
        /// Only activeInHierarchy is checked; Unity's Camera.main also skips a Camera component
        /// that is disabled.
        /// </summary>
        public static Camera main => Engine.Objects.Where(g => g.CompareTag("MainCamera") && g.activeInHierarchy).Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null);
    }
}

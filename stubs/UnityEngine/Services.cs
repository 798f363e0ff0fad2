// Stand-in for Unity's engine: PlayerPrefs kept in memory, Input fed by the host, Application,
// Screen, Debug and Resources. Not Unity's code.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        /// <summary>
        /// Values last only as long as the process, unlike Unity's PlayerPrefs, which are saved and
        /// read back on the next run.
        /// </summary>
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static int GetInt(string key, int defaultValue = 0)
        {
            return values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        }

        public static void SetInt(string key, int value) { values[key] = value; }

        public static string GetString(string key, string defaultValue = "")
        {
            return values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        }

        public static void SetString(string key, string value) { values[key] = value; }
        public static bool HasKey(string key) { return values.ContainsKey(key); }
        public static void DeleteAll() { values.Clear(); }
    }

    public enum KeyCode
    {
        Return,
        Escape
    }

    /// <summary>
    /// A key that the host presses is held for one frame and released in the next.
    /// </summary>
    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> released = new HashSet<KeyCode>();

        public static void Press(KeyCode key) { held.Add(key); }
        public static bool GetKey(KeyCode key) { return held.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return released.Contains(key); }

        internal static void EndFrame()
        {
            released.Clear();
            released.UnionWith(held);
            held.Clear();
        }
    }

    public enum SystemLanguage
    {
        English,
        Russian,
        Ukrainian
    }

    public enum UserAuthorization
    {
        WebCam
    }

    public static class Application
    {
        /// <summary>
        /// Fixed at false here, while in Unity this is true when running inside the Editor.
        /// </summary>
        public static bool isEditor { get { return false; } }

        /// <summary>
        /// From the machine's locale (LC_ALL, LC_MESSAGES, LANG): ru is Russian, uk Ukrainian,
        /// anything else English.
        /// </summary>
        public static SystemLanguage systemLanguage
        {
            get
            {
                string locale = new[] { "LC_ALL", "LC_MESSAGES", "LANG" }.Select(Environment.GetEnvironmentVariable).FirstOrDefault(v => !string.IsNullOrEmpty(v)) ?? "";
                switch (locale.Length < 2 ? locale : locale.Substring(0, 2))
                {
                    case "ru": return SystemLanguage.Russian;
                    case "uk": return SystemLanguage.Ukrainian;
                    default: return SystemLanguage.English;
                }
            }
        }

        /// <summary>
        /// Only prints the URL, where Unity opens it.
        /// </summary>
        public static void OpenURL(string url) { Console.WriteLine("Application.OpenURL: " + url); }

        public static void Quit()
        {
            Console.WriteLine("Application.Quit");
            Engine.Quit = true;
        }

        /// <summary>
        /// Returns nothing and only prints, while Unity returns an AsyncOperation and asks the
        /// user.
        /// </summary>
        public static void RequestUserAuthorization(UserAuthorization mode)
        {
            Console.WriteLine("Application.RequestUserAuthorization: " + mode);
        }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class Screen
    {
        public static int sleepTimeout = SleepTimeout.SystemSetting;
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
    }

    public static class Resources
    {
        /// <summary>
        /// A sprite for Resources/path.png beside the program, sized from the PNG header; else null.
        /// </summary>
        public static T Load<T>(string path) where T : Object
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".png");
            // Any type but Sprite gives null here, while Unity also loads other asset types from
            // Resources.
            if (typeof(T) != typeof(Sprite) || !File.Exists(file)) return null;
            byte[] header = new byte[24];
            using (FileStream stream = File.OpenRead(file)) stream.ReadExactly(header, 0, 24);
            return new Sprite(Path.GetFileName(path), BigEndian(header, 16), BigEndian(header, 20)) as T;
        }

        static int BigEndian(byte[] b, int at) { return b[at] << 24 | b[at + 1] << 16 | b[at + 2] << 8 | b[at + 3]; }
    }
}

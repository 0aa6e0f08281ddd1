// Stand-in for the engine's application services (UnityEngine): scenes, logging, time, prefs and Resources.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityStub;

namespace UnityEngine
{
    /// <summary>
    /// Only twelve languages plus Unknown, numbered from English; Unity's enum is alphabetical from
    /// Afrikaans, so the numeric values differ.
    /// </summary>
    public enum SystemLanguage
    {
        English,
        Spanish,
        Italian,
        German,
        Polish,
        Portuguese,
        Russian,
        French,
        Greek,
        Chinese,
        Czech,
        Danish,
        Unknown
    }

    public static class Application
    {
        private static readonly string[] LanguageCodes = {"en", "es", "it", "de", "pl", "pt", "ru", "fr", "el", "zh", "cs", "da"};

        public static int loadedLevel { get; internal set; }
        public static string loadedLevelName { get; internal set; }

        public static SystemLanguage systemLanguage
        {
            get
            {
                // Read from the LANG variable rather than the device settings. Its first two
                // letters are looked up in LanguageCodes, whose order must match the enum because
                // the index is cast: "ru_RU" gives 6, Russian.
                var lang = Environment.GetEnvironmentVariable("LANG") ?? string.Empty;
                var index = Array.IndexOf(LanguageCodes, lang.Length >= 2 ? lang.Substring(0, 2) : lang);
                return index < 0 ? SystemLanguage.Unknown : (SystemLanguage) index;
            }
        }

        public static void LoadLevel(string name)
        {
            Engine.RequestLoad(name);
        }

        public static AsyncOperation LoadLevelAsync(string name)
        {
            return Engine.RequestLoad(name);
        }

        public static void Quit()
        {
            Engine.Print("[quit]");
            Engine.QuitRequested = true;
        }

        public static void OpenURL(string url)
        {
            // Only printed; Unity hands the URL to the system to open.
            Engine.Print("[url] " + url);
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Engine.Print(message == null ? "Null" : message.ToString());
        }

        public static void LogWarning(object message)
        {
            Engine.Print("[warning] " + message);
        }

        public static void LogError(object message)
        {
            Engine.Print("[error] " + message);
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }

        public static float deltaTime
        {
            get { return Engine.DeltaTime; }
        }
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Kept in memory only and emptied by Engine.Reset; Unity saves prefs, so they survive
        /// restarts.
        /// </summary>
        internal static readonly Dictionary<string, int> Values = new Dictionary<string, int>();

        public static int GetInt(string key)
        {
            int value;
            return Values.TryGetValue(key, out value) ? value : 0;
        }

        public static void SetInt(string key, int value)
        {
            Values[key] = value;
        }
    }

    public static class Resources
    {
        private static string Folder
        {
            get { return Path.Combine(AppContext.BaseDirectory, "Resources"); }
        }

        public static T Load<T>(string path) where T : Object
        {
            var full = Path.Combine(Folder, path);
            var dir = Path.GetDirectoryName(full);
            if (!Directory.Exists(dir)) return null;
            return Directory.GetFiles(dir, Path.GetFileName(full) + ".*").Select(f => AssetFile.Read(f, File.ReadAllBytes(f)) as T).FirstOrDefault(a => a != null);
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            var dir = Path.Combine(Folder, path);
            if (!Directory.Exists(dir)) return new T[0];
            return Directory.GetFiles(dir).OrderBy(f => f, StringComparer.Ordinal)
                .Select(f => AssetFile.Read(f, File.ReadAllBytes(f)) as T).Where(a => a != null).ToArray();
        }
    }

    internal static class AssetFile
    {
        public static Object Read(string fileName, byte[] data)
        {
            var name = Path.GetFileNameWithoutExtension(fileName);
            switch (Path.GetExtension(fileName).ToLowerInvariant())
            {
                case ".png":
                    var texture = new Texture2D(BigEndian(data, 16), BigEndian(data, 20)) {name = name};
                    return Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f), 100);
                case ".wav":
                    var byteRate = BitConverter.ToInt32(data, 28);
                    for (var i = 12; i + 8 <= data.Length; i += 8 + BitConverter.ToInt32(data, i + 4))
                    {
                        if (data[i] == 'd' && data[i + 1] == 'a' && data[i + 2] == 't' && data[i + 3] == 'a')
                            return new AudioClip(name, (float) BitConverter.ToInt32(data, i + 4) / byteRate);
                    }
                    return null;
                default:
                    return null;
            }
        }

        private static int BigEndian(byte[] data, int offset)
        {
            return (data[offset] << 24) | (data[offset + 1] << 16) | (data[offset + 2] << 8) | data[offset + 3];
        }
    }
}

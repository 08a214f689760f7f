// Stand-in for the Unity engine (not the engine itself): time, input, the device and its storage.
// What the engine reads from the device the host sets here: the platform, the save folder, the
// mouse and keys, the resources. Device calls print what they are asked.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// Always English in this stub, whereas Unity reports the device's language.
    /// </summary>
    public enum RuntimePlatform
    {
        LinuxPlayer,
        Android,
        IPhonePlayer
    }

    public enum SystemLanguage
    {
        English
    }

    public enum KeyCode
    {
        Escape
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
    }

    public static class Input
    {
        static bool held;
        static bool pressed;
        static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

        public static bool multiTouchEnabled { get; set; }
        public static Vector3 mousePosition { get; private set; }

        public static bool GetMouseButtonDown(int button)
        {
            // Only the left button (0) is ever down in this stub; Unity also reports the right and
            // middle buttons.
            return button == 0 && pressed;
        }

        public static bool GetMouseButton(int button)
        {
            return button == 0 && held;
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return keysDown.Contains(key);
        }

        /// <summary>Host: the mouse button held or not, at this screen point, for the next frames.</summary>
        public static void SetMouse(bool down, Vector3 position)
        {
            pressed = down && !held;
            held = down;
            mousePosition = position;
        }

        /// <summary>Host: a key held or released.</summary>
        public static void SetKey(KeyCode key, bool down)
        {
            if (down)
            {
                if (keys.Add(key))
                {
                    keysDown.Add(key);
                }
            }
            else
            {
                keys.Remove(key);
            }
        }

        internal static void EndFrame()
        {
            pressed = false;
            keysDown.Clear();
        }

        internal static void Clear()
        {
            held = pressed = false;
            keys.Clear();
            keysDown.Clear();
        }
    }

    public static class Application
    {
        /// <summary>Set by the host.</summary>
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.LinuxPlayer;

        /// <summary>Set by the host: the folder of the save file and the prefs.</summary>
        public static string persistentDataPath { get; set; } = ".";

        public static bool isMobilePlatform
        {
            get { return platform == RuntimePlatform.Android || platform == RuntimePlatform.IPhonePlayer; }
        }

        public static SystemLanguage systemLanguage
        {
            get { return SystemLanguage.English; }
        }

        public static void OpenURL(string url)
        {
            // Only prints in this stub; Unity opens the link in the device's browser.
            Console.WriteLine("OpenURL " + url);
        }
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier
        {
            // The machine name in this stub; Unity gives an identifier specific to the device.
            get { return Environment.MachineName; }
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public static class Handheld
    {
        public static void Vibrate()
        {
            // Prints in this stub instead of vibrating the device as Unity does.
            Console.WriteLine("Handheld.Vibrate");
        }
    }

    public class AndroidJavaObject
    {
        /// <summary>
        /// The class name and arguments are ignored and no Java object is made, unlike Unity on
        /// Android.
        /// </summary>
        public AndroidJavaObject(string className, params object[] args)
        {
        }

        public T GetStatic<T>(string fieldName)
        {
            return Answer<T>(fieldName);
        }

        public void Call(string methodName, params object[] args)
        {
            Answer<object>(methodName, args);
        }

        public T Call<T>(string methodName, params object[] args)
        {
            return Answer<T>(methodName, args);
        }

        /// <summary>Prints what it is asked (`vibrate 100`); a Java object asked for is a new proxy.</summary>
        static T Answer<T>(string member, params object[] args)
        {
            Console.WriteLine(string.Join(" ", new[] { member }.Concat(args.Select(arg => arg is Array array ? string.Join(",", array.Cast<object>()) : arg.ToString()))));
            return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(member) : default(T);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }

    /// <summary>Kept in a file in Application.persistentDataPath, read again when that folder changes.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;
        static string loadedFile;

        static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); }
        }

        static Dictionary<string, string> Values
        {
            get
            {
                if (values == null || loadedFile != FilePath)
                {
                    loadedFile = FilePath;
                    values = File.Exists(loadedFile) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(loadedFile)) : new Dictionary<string, string>();
                }
                return values;
            }
        }

        public static bool HasKey(string key)
        {
            return Values.ContainsKey("i:" + key) || Values.ContainsKey("s:" + key);
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return Values.TryGetValue("i:" + key, out string value) ? int.Parse(value) : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return Values.TryGetValue("s:" + key, out string value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Set("i:", key, value.ToString());
        }

        public static void SetString(string key, string value)
        {
            Set("s:", key, value);
        }

        public static void DeleteAll()
        {
            Values.Clear();
            Save();
        }

        public static void Save()
        {
            string json = JsonSerializer.Serialize(Values);
            File.WriteAllText(loadedFile, json);
        }

        static void Set(string type, string key, string value)
        {
            Values.Remove("i:" + key);
            Values.Remove("s:" + key);
            Values[type + key] = value;
            // Each set writes the file at once in this stub, whereas Unity keeps changes in memory
            // until Save or until the app quits.
            Save();
        }

        internal static void Unload()
        {
            values = null;
        }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> registered = new Dictionary<string, Object>();

        public static Object Load(string path)
        {
            return registered.TryGetValue(path, out Object found) ? found : null;
        }

        /// <summary>Host: what Load returns for this path (a prefab, a text asset).</summary>
        public static void Register(string path, Object asset)
        {
            registered[path] = asset;
        }

        internal static void Clear()
        {
            registered.Clear();
        }
    }
}

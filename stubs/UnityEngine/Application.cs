// Stand-in for UnityEngine: Application, Debug, Screen, SystemInfo, Input, Handheld, PlayerPrefs, Resources (headless).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
    public enum ScreenOrientation { Unknown = 0, Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4, AutoRotation = 5, Landscape = 3 }
    public enum Space { World = 0, Self = 1 }

    public sealed class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class Application
    {
        static string persistent;
        public static string loadedLevelName { get; internal set; } = "";
        public static int loadedLevel { get; internal set; } = -1;
        public static bool isPlaying { get { return true; } }
        /// <summary>
        /// Always Android here, whatever the host; Unity reports the platform actually running, so
        /// code that branches on it takes the Android path.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static int targetFrameRate { get; set; } = -1;
        /// <summary>
        /// Fixed at local-network reachability; Unity reports the device's current connection, so
        /// offline branches never run here.
        /// </summary>
        public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }
        public static string dataPath { get { return AppContext.BaseDirectory.TrimEnd('/', '\\'); } }
        public static string persistentDataPath
        {
            get
            {
                // Created once under the current working directory and then cached; Unity uses a
                // per-application folder chosen by the platform.
                if (persistent == null) persistent = Directory.CreateDirectory(Path.Combine(Directory.GetCurrentDirectory(), "persistent")).FullName;
                return persistent;
            }
        }
        public static string temporaryCachePath { get { return Directory.CreateDirectory(Path.Combine(persistentDataPath, "cache")).FullName; } }

        public static void LoadLevel(string name) { EngineHost.QueueLoad(name, false); }
        public static void LoadLevel(int index) { LoadLevel(index >= 0 && index < EngineHost.sceneNames.Count ? EngineHost.sceneNames[index] : null); }
        public static void LoadLevelAdditive(string name) { EngineHost.QueueLoad(name, true); }
        public static AsyncOperation LoadLevelAsync(string name) { return EngineHost.QueueLoad(name, false); }
        public static AsyncOperation LoadLevelAdditiveAsync(string name) { return EngineHost.QueueLoad(name, true); }

        public static void Quit() { EngineHost.QuitRequested = true; }
        /// <summary>
        /// Only logs the address; Unity hands it to the system to open.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }
    }

    public static class Debug
    {
        public static void Log(object message) { EngineHost.Write(message == null ? "Null" : message.ToString()); }
        public static void Log(object message, Object context) { Log(message); }
        public static void LogWarning(object message) { EngineHost.Write("[Warning] " + message); }
        public static void LogWarning(object message, Object context) { LogWarning(message); }
        public static void LogError(object message) { EngineHost.Write("[Error] " + message); }
        public static void LogError(object message, Object context) { LogError(message); }
        public static void LogException(Exception exception) { EngineHost.Write("[Error] " + exception); }
        public static void LogException(Exception exception, Object context) { LogException(exception); }
    }

    public static class Screen
    {
        /// <summary>
        /// A fixed 960 by 640 screen at 326 dpi; Unity reports the real display.
        /// </summary>
        public static int width { get { return 960; } }
        public static int height { get { return 640; } }
        public static float dpi { get { return 326f; } }
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
        public static bool autorotateToPortrait { get; set; }
        public static bool autorotateToPortraitUpsideDown { get; set; }
        public static bool autorotateToLandscapeLeft { get; set; } = true;
        public static bool autorotateToLandscapeRight { get; set; } = true;
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier
        {
            get
            {
                // Derived only from the machine name (SHA-1, lowercase hex), so every run on one
                // machine, and machines sharing a name, get the same value.
                byte[] h = System.Security.Cryptography.SHA1.HashData(Encoding.UTF8.GetBytes(Environment.MachineName));
                return Convert.ToHexString(h).ToLowerInvariant();
            }
        }
        public static string deviceModel { get { return "Headless"; } }
        public static string deviceName { get { return Environment.MachineName; } }
        public static string operatingSystem { get { return Environment.OSVersion.ToString(); } }
    }

    public static class Input
    {
        public static Vector3 mousePosition { get { return Vector3.zero; } }
        public static int touchCount { get { return 0; } }
        public static bool GetKey(KeyCode key) { return false; }
        public static bool GetKeyDown(KeyCode key) { return key == pressed && Time.frameCount == pressedFrame; }
        public static bool GetKeyUp(KeyCode key) { return key == pressed && Time.frameCount == pressedFrame; }
        static KeyCode pressed;
        static int pressedFrame = -1;
        // Stand-in only: the next frame is one in which key went down and up (a phone's back key is Escape).
        public static void Press(KeyCode key) { pressed = key; pressedFrame = Time.frameCount + 1; }
        internal static void Release() { pressedFrame = -1; }
    }

    public enum KeyCode { None = 0, Backspace = 8, Return = 13, Escape = 27, Space = 32, Menu = 319 }

    public static class Handheld
    {
        public static void Vibrate() { Debug.Log("Handheld.Vibrate"); }
    }

    // Kept in memory and in ./playerprefs.txt (lines of escaped key, type, value), so they survive a restart.
    public static class PlayerPrefs
    {
        static Dictionary<string, object> prefs;
        static string File { get { return Path.Combine(Directory.GetCurrentDirectory(), "playerprefs.txt"); } }
        static CultureInfo inv = CultureInfo.InvariantCulture;

        static Dictionary<string, object> Prefs
        {
            get
            {
                if (prefs != null) return prefs;
                prefs = new Dictionary<string, object>();
                if (System.IO.File.Exists(File))
                    foreach (string[] p in System.IO.File.ReadAllLines(File).Select(l => l.Split('\t')).Where(p => p.Length == 3))
                    {
                        string v = Uri.UnescapeDataString(p[2]);
                        prefs[Uri.UnescapeDataString(p[0])] = p[1] == "i" ? int.Parse(v) : p[1] == "f" ? float.Parse(v, inv) : (object)v;
                    }
                return prefs;
            }
        }
        /// <summary>
        /// Every change rewrites the whole file at once; Unity keeps changes in memory until Save
        /// is called or the application quits.
        /// </summary>
        static void Put(string key, object value) { lock (Prefs) { Prefs[key] = value; Save(); } }
        static T Get<T>(string key, T defaultValue)
        {
            object v;
            lock (Prefs) return Prefs.TryGetValue(key, out v) && v is T ? (T)v : defaultValue;
        }

        public static void SetInt(string key, int value) { Put(key, value); }
        public static void SetFloat(string key, float value) { Put(key, value); }
        public static void SetString(string key, string value) { Put(key, value ?? ""); }
        public static int GetInt(string key, int defaultValue = 0) { return Get(key, defaultValue); }
        public static float GetFloat(string key, float defaultValue = 0f) { return Get(key, defaultValue); }
        public static string GetString(string key, string defaultValue = "") { return Get(key, defaultValue); }
        public static bool HasKey(string key) { lock (Prefs) return Prefs.ContainsKey(key); }
        public static void DeleteKey(string key) { lock (Prefs) { Prefs.Remove(key); Save(); } }
        public static void DeleteAll() { lock (Prefs) { Prefs.Clear(); Save(); } }
        public static void Save()
        {
            lock (Prefs)
                System.IO.File.WriteAllLines(File, Prefs.Select(p => Uri.EscapeDataString(p.Key) + "\t" + (p.Value is int ? "i" : p.Value is float ? "f" : "s")
                    + "\t" + Uri.EscapeDataString(p.Value is float ? ((float)p.Value).ToString("R", inv) : p.Value.ToString())));
        }
    }

    public static class Resources
    {
        static List<string> shipped;
        internal static Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
        public static Object Load(string path, Type systemTypeInstance)
        {
            Object o;
            string key = systemTypeInstance.Name + ":" + path;
            if (!loaded.TryGetValue(key, out o) || o == null) loaded[key] = o = Make(path, systemTypeInstance);
            return o;
        }
        static Object Make(string path, Type t)
        {
            Action<GameObject> build;
            if ((t == typeof(Object) || t == typeof(GameObject)) && EngineHost.prefabs.TryGetValue(path, out build))
            {
                GameObject g = GameObject.NewAsset(Path.GetFileName(path));
                build(g);
                // what build made under the template is part of the asset, not of the scene
                List<GameObject> parts = new List<GameObject>();
                g.Collect(parts, false);
                foreach (GameObject p in parts) GameObject.all.Remove(p);
                return g;
            }
            // Textures and clips come back blank for any path, whether or not such an asset
            // exists.
            if (t == typeof(Texture) || t == typeof(Texture2D)) return new Texture2D(1, 1) { name = Path.GetFileName(path) };
            if (t == typeof(AudioClip)) return new AudioClip { name = Path.GetFileName(path) };
            if (t == typeof(Object) || t == typeof(TextAsset))
            {
                string file = Find(path);
                if (file != null) return new TextAsset(System.IO.File.ReadAllBytes(file)) { name = Path.GetFileName(path) };
                if (t == typeof(TextAsset)) return null;
            }
            // Unlike Unity, which returns null for a missing asset, a path with neither a
            // registered prefab nor a text file still yields an empty GameObject here.
            if (t == typeof(Object) || t == typeof(GameObject)) return GameObject.NewAsset(Path.GetFileName(path));
            return null;
        }
        /// <summary>
        /// Unloads nothing, not even the cache, and is already done when returned.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { isDone = true, progress = 1f }; }

        static string Find(string path)
        {
            if (shipped == null)
            {
                shipped = new List<string> { Path.Combine(AppContext.BaseDirectory, "Resources") };
                for (DirectoryInfo d = new DirectoryInfo(Directory.GetCurrentDirectory()); d != null; d = d.Parent)
                    if (Directory.Exists(Path.Combine(d.FullName, "src", "Resources"))) { shipped.Add(Path.Combine(d.FullName, "src", "Resources")); break; }
            }
            foreach (string dir in shipped)
                foreach (string ext in new[] { ".txt", ".xml", ".json", ".bytes" })
                    if (System.IO.File.Exists(Path.Combine(dir, path + ext))) return Path.Combine(dir, path + ext);
            return null;
        }
    }
}

// Stand-in for the Unity player loop: the host calls EngineHost.Frame (not a Unity API).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineHost
    {
        internal class Invocation { public MonoBehaviour owner; public string method; public float at, rate; }
        internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static List<Coroutine> routines = new List<Coroutine>();
        internal static List<Invocation> invokes = new List<Invocation>();
        internal static List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
        internal static List<AsyncOperation> loads = new List<AsyncOperation>();
        internal static List<string> sceneNames = new List<string>();
        static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static Dictionary<string, Action<GameObject>> prefabs = new Dictionary<string, Action<GameObject>>();

        public static bool QuitRequested;
        public static List<string> Log = new List<string>();

        public static void RegisterScene(string name, Action create)
        {
            if (!sceneNames.Contains(name)) sceneNames.Add(name);
            scenes[name] = create;
        }

        // Resources.Load(path) builds the prefab once: an inactive template whose Instantiate copies carry what build added.
        public static void RegisterPrefab(string path, Action<GameObject> build) { prefabs[path] = build; }

        public static void Frames(int n, float deltaTime = 1f / 30f) { for (int i = 0; i < n; i++) Frame(deltaTime); }

        public static void Frame(float deltaTime = 1f / 30f)
        {
            Destroys();  // what a tap between frames destroyed goes at the end of its frame, before the next frame's Starts
            // Time advances only by the deltaTime the caller passes, and realtimeSinceStartup only
            // by the unscaled value, not by wall-clock time as in Unity.
            Time.unscaledDeltaTime = deltaTime;
            Time.deltaTime = deltaTime * Time.timeScale;
            Time.time += Time.deltaTime;
            Time.realtimeSinceStartup += deltaTime;
            Time.frameCount++;

            foreach (MonoBehaviour m in behaviours.ToArray())
                if (!m.started && m.awoken && !m.destroyed && m.isActiveAndEnabled) { m.started = true; m.Call("Start"); }
            Each("Update");
            foreach (Invocation i in invokes.ToArray())
            {
                if (i.at > Time.time || !invokes.Contains(i)) continue;
                if (i.owner.destroyed) { invokes.Remove(i); continue; }
                if (!i.owner.gameObject.activeInHierarchy) continue;
                if (i.rate > 0f) i.at += i.rate; else invokes.Remove(i);
                i.owner.Call(i.method);
            }
            foreach (Coroutine c in routines.ToArray())
                if (!c.done && c.steppedFrame != Time.frameCount && c.Ready()) c.Step();
            Each("LateUpdate");

            Destroys();
            foreach (AsyncOperation op in loads.ToArray())
            {
                op.progress = 0.9f;
                if (!op.allowSceneActivation) continue;
                loads.Remove(op);
                LoadScene(op.scene, op.additive);
                op.progress = 1f;
                op.isDone = true;
            }
        }

        static void Destroys()
        {
            foreach (KeyValuePair<Object, float> d in destroyQueue.ToArray())
                if (d.Value <= Time.time) { destroyQueue.Remove(d); d.Key.DestroyNow(); }
        }

        static void Each(string method)
        {
            foreach (MonoBehaviour m in behaviours.ToArray())
                if (m.started && !m.destroyed && m.isActiveAndEnabled) m.Call(method);
        }

        static void LoadScene(string name, bool additive)
        {
            Action create;
            if (name == null || !scenes.TryGetValue(name, out create))
            {
                Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            if (!additive)
            {
                foreach (GameObject g in GameObject.all.ToArray())
                    if (g.transform.parent == null && !g.keep) g.DestroyNow();
                Application.loadedLevelName = name;
                Application.loadedLevel = sceneNames.IndexOf(name);
                Time.levelStart = Time.time;
            }
            try { create(); }
            catch (Exception e) { Debug.LogException(e); }
        }

        internal static AsyncOperation QueueLoad(string name, bool additive)
        {
            AsyncOperation op = new AsyncOperation { scene = name, additive = additive };
            loads.Add(op);
            return op;
        }

        public static void Reset()
        {
            // Prefab templates (assets) stay whole, as Unity keeps assets; the project's static caches hold them.
            foreach (GameObject g in GameObject.all.ToArray()) if (!g.transform.root.gameObject.asset) g.DestroyNow();
            behaviours.Clear(); routines.Clear(); invokes.Clear(); destroyQueue.Clear(); loads.Clear(); Resources.loaded.Clear();
            Time.time = Time.deltaTime = Time.unscaledDeltaTime = Time.realtimeSinceStartup = Time.levelStart = 0f;
            Time.frameCount = 0;
            Input.Release();  // a key pressed for a frame not run is not pressed in the next run
            Time.timeScale = 1f;
            Application.loadedLevelName = "";
            Application.loadedLevel = -1;
            QuitRequested = false;
            lock (Log) Log.Clear();
        }

        internal static void Write(string line)
        {
            Console.Out.WriteLine(line);
            lock (Log)
            {
                Log.Add(line);
                if (Log.Count > 5000) Log.RemoveRange(0, Log.Count - 5000);
            }
        }

        // Instantiate: copies each field of a component; references into the copied tree point at the copies.
        internal static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
        {
            if (from is Behaviour) ((Behaviour)to).on = ((Behaviour)from).on;
            // Unlike Unity, which copies only serialized fields, every instance field is copied,
            // private and non-serialized ones included.
            for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object v = f.GetValue(from);
                    // as Unity's serializer: delegates and dictionaries/sets are not carried over to the copy
                    if (typeof(Delegate).IsAssignableFrom(f.FieldType) || (v is IEnumerable && !(v is string) && !(v is IList) && !(v is Object))) continue;
                    f.SetValue(to, Remap(v, map));
                }
        }
        static object Remap(object v, Dictionary<Object, Object> map)
        {
            Object o = v as Object;
            Object mapped;
            if ((object)o != null) return map.TryGetValue(o, out mapped) ? mapped : v;
            Array a = v as Array;
            if (a != null)
            {
                a = (Array)a.Clone();
                for (int i = 0; i < a.Length; i++) a.SetValue(Remap(a.GetValue(i), map), i);
                return a;
            }
            IList l = v as IList;
            if (l != null && v.GetType().IsGenericType)
            {
                IList n = (IList)Activator.CreateInstance(v.GetType());
                foreach (object e in l) n.Add(Remap(e, map));
                return n;
            }
            // Other reference objects are shared with the original, where Unity's serializer gives
            // the copy its own instance of a serializable class.
            return v;
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float realtimeSinceStartup { get; internal set; }
        public static int frameCount { get; internal set; }
        internal static float levelStart;
        public static float timeScale { get; set; } = 1f;
        public static float timeSinceLevelLoad { get { return time - levelStart; } }
    }

    public class AsyncOperation : YieldInstruction
    {
        internal string scene;
        internal bool additive;
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
        /// <summary>
        /// Stored but never read by the frame loop.
        /// </summary>
        public int priority { get; set; }
    }
}

// Stand-in for the Unity engine's player loop and services (life cycle, coroutines, Invoke,
// Instantiate, Time, Input, Application, Screen, Debug, PlayerPrefs), with EngineHost as the
// host's side: load a scene, run frames, click, press, back key, pause and resume, unload. Not
// the engine itself.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
    /// <summary>The host's side of the engine, for the example and the tests.</summary>
    public static class EngineHost
    {
        public const float DeltaTime = 1f / 32f;

        public static bool QuitRequested { get; internal set; }
        public static int Errors { get; internal set; }
        public static IReadOnlyList<GameObject> Roots => Engine.roots;

        /// <summary>Makes the root and everything under it the live scene and activates it.</summary>
        public static void Load(GameObject root)
        {
            Engine.loaded = true;
            Engine.roots.Add(root);
            root.SetActive(true);
        }

        public static void RunFrames(int count)
        {
            for (int i = 0; i < count && !QuitRequested; i++)
                Engine.Frame();
        }

        public static void RunSeconds(float seconds) => RunFrames(Math.Max(1, (int)Math.Ceiling(seconds / DeltaTime)));

        public static void Click(Button button)
        {
            if (button && button.gameObject.activeInHierarchy && button.interactable)
                Engine.Guard(() => button.onClick.Invoke());
        }

        public static void PointerDown(GameObject target)
        {
            foreach (var handler in target.GetComponents<IPointerDownHandler>())
                Engine.Guard(() => handler.OnPointerDown(new PointerEventData()));
        }

        public static void PointerUp(GameObject target)
        {
            foreach (var handler in target.GetComponents<IPointerUpHandler>())
                Engine.Guard(() => handler.OnPointerUp(new PointerEventData()));
        }

        /// <summary>Sends OnApplicationPause to the live, enabled behaviours: true as the app goes to the background, false as it comes back.</summary>
        public static void Pause(bool paused)
        {
            foreach (var b in Engine.Live().Where(b => b.enabledNow && !b.destroyed))
                Engine.Call(b, "OnApplicationPause", paused);
        }

        /// <summary>The back key counts as pressed during the next frame.</summary>
        public static void Back() => Engine.backKey = true;

        /// <summary>Destroys everything live, so the next scene starts clean; PlayerPrefs are saved and read again.</summary>
        public static void Unload()
        {
            foreach (var root in Engine.roots.ToArray())
                Object.Destroy(root);
            Engine.roots.Clear();
            Engine.routines.Clear();
            Engine.invokes.Clear();
            Engine.loaded = false;
            Engine.backKey = false;
            Engine.time = 0;
            QuitRequested = false;
            PlayerPrefs.Save();
            PlayerPrefs.values = null;
        }
    }

    internal static class Engine
    {
        internal class Routine { public MonoBehaviour owner; public IEnumerator body; public int frame; public double at; public bool endOfFrame; }
        internal class Pending { public MonoBehaviour owner; public string method; public double due; }

        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<Routine> routines = new List<Routine>();
        internal static readonly List<Pending> invokes = new List<Pending>();
        internal static bool loaded, backKey;
        internal static double time;
        static int frame, suspended;
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        internal static void Created(GameObject go)
        {
            if (loaded)
                roots.Add(go);
        }

        internal static void Attach(GameObject go, Component c)
        {
            c.gameObject = go;
            go.components.Add(c);
        }

        static GameObject Root(GameObject go)
        {
            Transform t = go.transform;
            while (t.parent != null)
                t = t.parent;
            return t.gameObject;
        }

        internal static void SetParent(Transform child, Transform parent)
        {
            if (child.parentTransform != null)
                child.parentTransform.children.Remove(child);
            else
                roots.Remove(child.gameObject);
            child.parentTransform = parent;
            if (parent != null)
                parent.children.Add(child);
            else if (loaded)
                roots.Add(child.gameObject);
            Sync(child.gameObject);
        }

        /// <summary>Brings every behaviour under go up to date: Awake, OnEnable, OnDisable.</summary>
        internal static void Sync(GameObject go)
        {
            if (suspended > 0 || go.destroyed || !roots.Contains(Root(go)))
                return;
            foreach (var b in go.components.OfType<MonoBehaviour>().ToArray())
                SyncBehaviour(b);
            foreach (var child in go.transform.children.ToArray())
                Sync(child.gameObject);
        }

        static void SyncBehaviour(MonoBehaviour b)
        {
            if (b.destroyed)
                return;
            bool live = b.gameObject.activeInHierarchy;
            if (live && !b.awoken)
            {
                b.awoken = true;
                Call(b, "Awake");
                live = !b.destroyed && b.gameObject.activeInHierarchy;
            }
            bool on = live && b.enabled;
            if (on && !b.enabledNow)
            {
                b.enabledNow = true;
                Call(b, "OnEnable");
            }
            else if (!on && b.enabledNow)
            {
                b.enabledNow = false;
                Call(b, "OnDisable");
            }
            if (!live)
                routines.RemoveAll(r => r.owner == b);
        }

        /// <summary>Each message is always sent with the same parameter types.</summary>
        static MethodInfo Find(Type type, string name, Type[] parameters)
        {
            if (methods.TryGetValue((type, name), out var found))
                return found;
            for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                found = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, parameters, null);
            return methods[(type, name)] = found;
        }

        internal static void Call(MonoBehaviour b, string name, params object[] args)
        {
            MethodInfo m = Find(b.GetType(), name, args.Select(a => a.GetType()).ToArray());
            if (m != null)
                Guard(() => m.Invoke(b, args));
        }

        /// <summary>As in Unity, an exception in a script is logged and the loop goes on.</summary>
        internal static void Guard(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Debug.LogException(e is TargetInvocationException && e.InnerException != null ? e.InnerException : e);
            }
        }

        static IEnumerable<GameObject> Walk(GameObject go)
        {
            yield return go;
            foreach (var child in go.transform.children.ToArray())
                foreach (var d in Walk(child.gameObject))
                    yield return d;
        }

        /// <summary>The behaviours on active objects, in hierarchy order.</summary>
        internal static MonoBehaviour[] Live() => roots.ToArray().SelectMany(Walk).Where(g => g.activeInHierarchy)
            .SelectMany(g => g.components.OfType<MonoBehaviour>()).ToArray();

        internal static void Frame()
        {
            frame++;
            time += EngineHost.DeltaTime;
            var live = Live();
            foreach (var b in live)
            {
                if (b.enabledNow && !b.started && !b.destroyed)
                {
                    b.started = true;
                    Call(b, "Start");
                }
            }
            foreach (var b in live)
            {
                if (b.enabledNow && b.started && !b.destroyed)
                    Call(b, "Update");
            }
            foreach (var p in invokes.Where(p => p.due <= time).ToArray())
            {
                if (invokes.Remove(p))
                    Call(p.owner, p.method);
            }
            foreach (var r in routines.Where(r => !r.endOfFrame && r.frame <= frame && r.at <= time).ToArray())
            {
                if (routines.Contains(r))
                    Step(r);
            }
            foreach (var r in routines.Where(r => r.endOfFrame).ToArray())
            {
                if (routines.Contains(r))
                    Step(r);
            }
            backKey = false;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because " + owner.gameObject.name + " is inactive");
                return null;
            }
            var r = new Routine { owner = owner, body = body };
            routines.Add(r);
            Step(r);
            return new Coroutine();
        }

        static void Step(Routine r)
        {
            bool more = false;
            Guard(() => more = r.body.MoveNext());
            if (!more)
            {
                routines.Remove(r);
                return;
            }
            object current = r.body.Current;
            r.frame = frame + 1;
            r.endOfFrame = current is WaitForEndOfFrame;
            r.at = current is WaitForSeconds wait ? time + wait.seconds : 0;
        }

        internal static void Invoke(MonoBehaviour owner, string method, float delay) =>
            invokes.Add(new Pending { owner = owner, method = method, due = time + delay });

        internal static void CancelInvoke(MonoBehaviour owner, string method) =>
            invokes.RemoveAll(p => p.owner == owner && p.method == method);

        internal static void Destroy(GameObject go)
        {
            foreach (var b in Walk(go).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToArray())
            {
                if (b.enabledNow)
                {
                    b.enabledNow = false;
                    Call(b, "OnDisable");
                }
            }
            foreach (var g in Walk(go).ToArray())
            {
                g.destroyed = true;
                foreach (var c in g.components)
                    Forget(c);
            }
            if (go.transform.parentTransform != null)
                go.transform.parentTransform.children.Remove(go.transform);
            roots.Remove(go);
        }

        internal static void Destroy(Component c)
        {
            if (c is MonoBehaviour b && b.enabledNow)
            {
                b.enabledNow = false;
                Call(b, "OnDisable");
            }
            c.gameObject.components.Remove(c);
            Forget(c);
        }

        static void Forget(Component c)
        {
            c.destroyed = true;
            routines.RemoveAll(r => r.owner == c);
            invokes.RemoveAll(p => p.owner == c);
        }

        internal static T FindObjectOfType<T>() where T : Object =>
            roots.ToArray().SelectMany(Walk).Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).FirstOrDefault();

        /// <summary>
        /// Clones the whole hierarchy; references inside it point at the clone's own objects and
        /// UnityEvent listeners whose target lies inside it are rebound, as Unity does.
        /// </summary>
        internal static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject copy;
            suspended++;
            try
            {
                copy = CloneTree(source, map);
                copy.name = source.name + "(Clone)";
                foreach (var pair in map.ToArray())
                {
                    if (pair.Key is Component c)
                        CopyFields(c, pair.Value, map);
                }
                if (parent != null)
                    SetParent(copy.transform, parent);
            }
            finally
            {
                suspended--;
            }
            Sync(copy);
            return (T)map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name) { active = source.active };
            map[source] = go;
            foreach (var c in source.components)
            {
                Component n = c is Transform ? go.transform : (Component)Activator.CreateInstance(c.GetType());
                if (!(c is Transform))
                    Attach(go, n);
                map[c] = n;
            }
            foreach (var child in source.transform.children)
                SetParent(CloneTree(child.gameObject, map).transform, go.transform);
            return go;
        }

        static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != typeof(Object); t = t.BaseType)
            {
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    bool serialized = (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsNotSerialized && !f.IsInitOnly;
                    if (serialized && !typeof(Delegate).IsAssignableFrom(f.FieldType))
                        f.SetValue(to, CloneValue(f.GetValue(from), map));
                }
            }
            if (from is RectTransform a && to is RectTransform b)
            {
                b.localScale = a.localScale;
                b.position = a.position;
                b.anchorMin = a.anchorMin;
                b.anchorMax = a.anchorMax;
                b.anchoredPosition = a.anchoredPosition;
                b.sizeDelta = a.sizeDelta;
            }
        }

        static object CloneValue(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o)
                return map.TryGetValue(o, out var mapped) ? mapped : o;
            if (value is Events.UnityEventBase e)
                return e.Rebound(map);
            if (value is Array array)
            {
                var copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                    copy.SetValue(CloneValue(array.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (var item in list)
                    copy.Add(CloneValue(item, map));
                return copy;
            }
            return value;
        }
    }

    public static class Time
    {
        /// <summary>
        /// Fixed at 1/32 of a second every frame in this stub, while Unity measures the real length
        /// of each frame.
        /// </summary>
        public static float deltaTime => EngineHost.DeltaTime;
        public static float time => (float)Engine.time;
    }

    public enum KeyCode { None = 0, Escape = 27 }

    public static class Input
    {
        /// <summary>
        /// Only the Escape key is ever reported, and only in the frame after EngineHost.Back; Unity
        /// reports whatever key was actually pressed.
        /// </summary>
        public static bool GetKeyDown(KeyCode key) => key == KeyCode.Escape && Engine.backKey;
    }

    public enum RuntimePlatform { LinuxPlayer = 13, Android = 11 }

    public static class Application
    {
        /// <summary>
        /// Always LinuxPlayer in this stub, whatever the machine; Unity reports the platform the
        /// player actually runs on.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
        /// <summary>
        /// Only sets a flag that stops EngineHost.RunFrames; Unity's Quit shuts the player down.
        /// </summary>
        public static void Quit() => EngineHost.QuitRequested = true;
    }

    /// <summary>A phone's screen.</summary>
    public static class Screen
    {
        /// <summary>
        /// Fixed phone-sized values in this stub; Unity reports the real display.
        /// </summary>
        public static int width => 1080;
        public static int height => 1920;
        public static float dpi => 420f;
    }

    public static class Debug
    {
        /// <summary>
        /// Always true here; Unity gives true only in the editor and in development builds.
        /// </summary>
        public static bool isDebugBuild => true;
        public static void Log(object message) => Console.Error.WriteLine(message);
        public static void LogWarning(object message) => Console.Error.WriteLine("Warning: " + message);

        public static void LogError(object message)
        {
            EngineHost.Errors++;
            Console.Error.WriteLine("Error: " + message);
        }

        public static void LogException(Exception exception) => LogError(exception);
    }

    /// <summary>
    /// Kept in playerprefs.txt in the folder that GAME_DATA_DIR names (the current folder by
    /// default), so settings and scores survive a restart.
    /// </summary>
    public static class PlayerPrefs
    {
        internal static Dictionary<string, string> values;

        internal static string DataFile(string name) =>
            Path.Combine(Environment.GetEnvironmentVariable("GAME_DATA_DIR") ?? ".", name);

        static Dictionary<string, string> Values
        {
            get
            {
                if (values == null)
                {
                    string path = DataFile("playerprefs.txt");
                    values = !File.Exists(path) ? new Dictionary<string, string>() : File.ReadAllLines(path)
                        .Select(line => line.Split('\t')).Where(p => p.Length == 2)
                        .ToDictionary(p => Uri.UnescapeDataString(p[0]), p => Uri.UnescapeDataString(p[1]));
                }
                return values;
            }
        }

        static string Get(string key) => Values.TryGetValue(key, out var v) ? v : null;
        public static int GetInt(string key, int defaultValue = 0) => Get(key) is string v ? int.Parse(v, CultureInfo.InvariantCulture) : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) => Get(key) is string v ? float.Parse(v, CultureInfo.InvariantCulture) : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Get(key) ?? defaultValue;
        public static void SetInt(string key, int value) => Values[key] = value.ToString(CultureInfo.InvariantCulture);
        public static void SetFloat(string key, float value) => Values[key] = value.ToString("R", CultureInfo.InvariantCulture);
        public static void SetString(string key, string value) => Values[key] = value ?? "";

        public static void Save()
        {
            if (values == null)
                return;
            string path = DataFile("playerprefs.txt");
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
            File.WriteAllLines(path, values.Select(p => Uri.EscapeDataString(p.Key) + "\t" + Uri.EscapeDataString(p.Value)));
        }
    }
}

// Stand-in for the Unity player loop: the frame loop on simulated time (60 frames a second, no real
// waiting), lifecycle messages, coroutines, Invoke, Destroy, Instantiate's copy, scene loading, and
// the in-process Boot that gives what a fresh process gives. The host program and the tests drive it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

namespace StandIn
{
    public static class Engine
    {
        public const float FrameTime = 1f / 60f;
        public static List<string> Printed = new List<string>();
        public static List<string> Errors = new List<string>();
        public static int ActiveScene = -1;

        internal static int Building;
        static int serial, awaking;
        static List<GameObject> objects = new List<GameObject>();
        static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static List<Coroutine> coroutines = new List<Coroutine>();
        static List<Invocation> invokes = new List<Invocation>();
        static List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
        static List<Func<bool>> updaters = new List<Func<bool>>();
        static Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        static int pendingScene = -1;
        static List<AsyncOperation> pendingOps = new List<AsyncOperation>();
        static float fixedAccum;

        class Invocation { public MonoBehaviour owner; public string method; public float at, rate; }

        /// <summary>Prints a line that a player would see, and keeps it for the tests.</summary>
        public static void Print(string line)
        {
            Console.Out.WriteLine(line);
            Printed.Add(line);
        }

        // ---------------- boot, scenes, frames ----------------

        /// <summary>
        /// Starts the engine as a fresh process would: every static field of the engine and of the game back
        /// at its first value, no objects, time 0, saved data read from prefsPath, Random seeded.
        /// </summary>
        public static void Boot(string prefsPath, int seed)
        {
            Statics.Restore();
            PlayerPrefs.Load(prefsPath);
            UnityEngine.Random.InitState(seed);
        }

        /// <summary>Registers the builder of a scene, as the build settings list the scene files.</summary>
        public static void RegisterScene(int index, Action build) => scenes[index] = build;

        /// <summary>Loads a scene now (the player's first scene); SceneManager loads at the end of a frame.</summary>
        public static void LoadSceneNow(int index)
        {
            foreach (GameObject g in objects.ToList())
                if (!g.destroyed && !g.prefab && !g.kept && g.transform.parentT == null) DestroyNow(g);
            int first = serial;
            Building++;
            try { scenes[index](); }
            finally { Building--; }
            ActiveScene = index;
            foreach (GameObject g in objects.Where(o => o.serial >= first && !o.prefab && !o.destroyed).ToList())
                if (g.activeInHierarchy) Activate(g);
        }

        internal static void RequestScene(int index, AsyncOperation op)
        {
            if (!scenes.ContainsKey(index)) { Debug.LogError($"Scene {index} couldn't be loaded"); return; }
            pendingScene = index;
            if (op != null) pendingOps.Add(op);
        }

        /// <summary>Makes a prefab of an object: kept out of every scene, it gets no messages.</summary>
        public static GameObject MakePrefab(GameObject g)
        {
            g.transform.SetParent(null, false);
            g.SetPrefabFlag(true);
            return g;
        }

        public static void AddUpdater(Func<bool> step) => updaters.Add(step);

        /// <summary>Runs the given seconds of frames.</summary>
        public static void Run(float seconds)
        {
            for (int i = Mathf.RoundToInt(seconds / FrameTime); i > 0; i--) Frame();
        }

        public static void Frame()
        {
            Time.frameCount++;
            Time.unscaledTime += FrameTime;
            Time.frameDelta = FrameTime * Time.timeScale;
            Time.time += Time.frameDelta;
            Input.BeginFrame();

            foreach (MonoBehaviour b in Running(false))
                if (!b.started && !b.destroyed && !b.doomed && !b.gameObject.doomed && b.enabled && b.gameObject.activeInHierarchy)
                {
                    b.started = true;
                    Call(b, "Start", null, false);
                }

            fixedAccum += Time.frameDelta;
            while (fixedAccum >= Time.fixedDeltaTime - 1e-6f && Time.fixedDeltaTime > 0)
            {
                fixedAccum -= Time.fixedDeltaTime;
                Time.inFixed = true;
                try { foreach (MonoBehaviour b in Running(true)) Call(b, "FixedUpdate", null, false); }
                finally { Time.inFixed = false; }
                Physics.FixedStep();
            }

            foreach (MonoBehaviour b in Running(true)) Call(b, "Update", null, false);

            foreach (Invocation inv in invokes.ToList())
            {
                if (inv.owner.destroyed) { invokes.Remove(inv); continue; }
                if (Time.time + 1e-5f < inv.at) continue;
                if (inv.rate < 0) invokes.Remove(inv); else inv.at += Math.Max(inv.rate, FrameTime);
                Call(inv.owner, inv.method, null, false);
            }

            foreach (Coroutine c in coroutines.ToList())
            {
                if (c.done || c.owner.destroyed || !c.owner.gameObject.activeInHierarchy || c.lastFrame == Time.frameCount) continue;
                if (c.waitFor is Coroutine w && !w.done) continue;
                if (c.waitFor is AsyncOperation op && !op.isDone) continue;
                if (c.resumeAt > Time.time + 1e-5f) continue;
                Step(c);
            }

            foreach (MonoBehaviour b in Running(true)) Call(b, "LateUpdate", null, false);

            foreach (Func<bool> u in updaters.ToList())
            {
                bool keep;
                try { keep = u(); }
                catch (Exception e) { keep = false; LogException(e); }
                if (!keep) updaters.Remove(u);
            }

            Renderer.UpdateVisibility();

            foreach (var d in destroys.ToList())
                if (d.Value <= Time.time + 1e-5f) { destroys.Remove(d); DestroyNow(d.Key); }

            if (pendingScene >= 0)
            {
                int index = pendingScene;
                pendingScene = -1;
                Print($"Scene {index} loaded");
                LoadSceneNow(index);
                foreach (AsyncOperation op in pendingOps) op.isDone = true;
                pendingOps.Clear();
            }
        }

        static IEnumerable<MonoBehaviour> Running(bool startedOnly) => behaviours.ToList().Where(b =>
            !b.destroyed && !b.gameObject.prefab && b.enabled && (b.started || !startedOnly) && b.awoken &&
            b.gameObject.activeInHierarchy);

        // ---------------- objects ----------------

        internal static void Register(GameObject g)
        {
            g.serial = serial++;
            objects.Add(g);
        }

        /// <summary>Live components of type T (base types too) on objects in a scene, in creation order.</summary>
        public static IEnumerable<T> Live<T>() => objects.Where(o => !o.destroyed && !o.prefab)
            .SelectMany(o => o.components.Where(c => !c.destroyed).OfType<T>()).ToList();

        /// <summary>Every object in a scene, in creation order.</summary>
        public static IEnumerable<GameObject> SceneObjects() => objects.Where(o => !o.destroyed && !o.prefab).ToList();

        internal static GameObject Find(string path)
        {
            bool rooted = path.StartsWith("/");
            string[] parts = path.Trim('/').Split('/');
            foreach (GameObject g in objects)
            {
                if (g.destroyed || g.prefab || !g.activeInHierarchy || g.name != parts[parts.Length - 1]) continue;
                Transform t = g.transform;
                int i = parts.Length - 1;
                while (i > 0 && t.parentT != null && t.parentT.gameObject.name == parts[i - 1]) { t = t.parentT; i--; }
                if (i == 0 && (!rooted || t.parentT == null)) return g;
            }
            return null;
        }

        internal static void Activate(GameObject g)
        {
            foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToList())
            {
                if (b.destroyed || !g.activeInHierarchy) continue;
                if (!b.awoken) Awaken(b);
                else if (b.enabled && !b.onEnabled) Enable(b);
            }
        }

        internal static void Deactivate(GameObject g)
        {
            foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToList())
            {
                StopCoroutines(b, c => true);
                if (b.onEnabled) Disable(b);
            }
        }

        internal static void Awaken(Component c)
        {
            if (!(c is MonoBehaviour b) || b.awoken) return;
            if (!behaviours.Contains(b)) behaviours.Add(b);
            b.awoken = true;
            awaking++;
            Call(b, "Awake", null, false);
            awaking--;
            if (b.enabled && !b.destroyed && b.gameObject.activeInHierarchy) Enable(b);
        }

        internal static void Enable(MonoBehaviour b) { b.onEnabled = true; Call(b, "OnEnable", null, false); }
        internal static void Disable(MonoBehaviour b) { b.onEnabled = false; Call(b, "OnDisable", null, false); }

        internal static void Destroy(Object obj, float t)
        {
            if (obj == null) return;
            // Destroyed in an Awake (as a scene loads, say), an object gets no Start; it still goes at the frame's end.
            if (awaking > 0 && t <= 0)
            {
                obj.doomed = true;
                if (obj is GameObject g) foreach (GameObject h in g.Hierarchy()) h.doomed = true;
            }
            destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj == null) return;
            // Destroying a Transform component does nothing here, with no message, while Unity
            // refuses it and logs an error.
            if (obj is GameObject g)
            {
                foreach (GameObject h in g.Hierarchy().Reverse().ToList())
                {
                    foreach (MonoBehaviour b in h.components.OfType<MonoBehaviour>().ToList()) DestroyComponent(b);
                    foreach (Component c in h.components) c.destroyed = true;
                    h.destroyed = true;
                }
                g.transform.parentT?.children.Remove(g.transform);
                foreach (GameObject h in g.Hierarchy().ToList()) objects.Remove(h);
            }
            else if (obj is Component c && !(c is Transform))
            {
                DestroyComponent(c);
                c.gameObject.components.Remove(c);
            }
        }

        static void DestroyComponent(Component c)
        {
            if (c.destroyed) return;
            if (c is MonoBehaviour b)
            {
                StopCoroutines(b, x => true);
                if (b.onEnabled) Disable(b);
                if (b.awoken) Call(b, "OnDestroy", null, false);
                behaviours.Remove(b);
                invokes.RemoveAll(i => i.owner == b);
            }
            c.destroyed = true;
        }

        // ---------------- messages ----------------

        static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo m)) return m;
            for (Type t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
            return methods[(type, name)] = m;
        }

        /// <summary>Calls a message on a script, as Unity does by name; a coroutine method is started.</summary>
        internal static bool Call(MonoBehaviour b, string name, object arg, bool passArg)
        {
            MethodInfo m = FindMethod(b.GetType(), name);
            if (m == null) return false;
            ParameterInfo[] ps = m.GetParameters();
            object[] args = ps.Length == 0 ? Array.Empty<object>()
                : new[] { passArg && arg != null ? arg : ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null };
            try
            {
                object r = m.Invoke(b, args);
                if (r is IEnumerator e) StartCoroutine(b, e, null);
            }
            catch (TargetInvocationException e) { LogException(e.InnerException); }
            return true;
        }

        /// <summary>Logs an exception thrown inside a script, as the player does, and keeps it for the tests.</summary>
        public static void LogException(Exception e)
        {
            Errors.Add(e.ToString());
            Print($"Exception: {e.GetType().Name}: {e.Message}{Environment.NewLine}{e.StackTrace}");
        }

        // ---------------- coroutines and Invoke ----------------

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
        {
            if (routine == null) return null;
            var c = new Coroutine { owner = owner, root = routine, name = name };
            c.stack.Push(routine);
            coroutines.Add(c);
            Step(c);
            return c;
        }

        static void Step(Coroutine c)
        {
            c.lastFrame = Time.frameCount;
            c.waitFor = null;
            c.resumeAt = 0;
            while (!c.done)
            {
                IEnumerator top = c.stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { LogException(e); Finish(c); return; }
                if (!moved)
                {
                    c.stack.Pop();
                    if (c.stack.Count == 0) Finish(c);
                    continue;
                }
                switch (top.Current)
                {
                    case IEnumerator nested: c.stack.Push(nested); continue;
                    case WaitForSeconds w: c.resumeAt = Time.time + w.seconds; return;
                    default: c.waitFor = top.Current; return;
                }
            }
        }

        static void Finish(Coroutine c)
        {
            c.done = true;
            coroutines.Remove(c);
        }

        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
        {
            foreach (Coroutine c in coroutines.Where(c => c.owner == owner && which(c)).ToList()) Finish(c);
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float rate) =>
            invokes.Add(new Invocation { owner = owner, method = method, at = Time.time + time, rate = rate });

        // ---------------- Instantiate ----------------

        internal static Object Clone(Object original, Transform parent, Vector3? position = null, Quaternion? rotation = null)
        {
            GameObject src = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<object, object>();
            GameObject copy;
            Building++;
            try
            {
                copy = CopyObject(src, map);
                copy.name = src.name + "(Clone)";
                foreach (var pair in map.ToList())
                    if (pair.Key is Component from) CopyFields(from, (Component)pair.Value, map);
                Transform t = copy.transform;
                if (parent != null)
                {
                    t.parentT = parent;
                    parent.children.Add(t);
                    copy.SetPrefabFlag(parent.gameObject.prefab);
                }
                else
                {
                    t.localPos = src.transform.position;
                    t.localRot = src.transform.rotation;
                }
                if (position.HasValue) t.position = position.Value;
                if (rotation.HasValue) t.rotation = rotation.Value;
            }
            finally { Building--; }
            if (!copy.prefab && Building == 0)
                foreach (GameObject g in copy.Hierarchy().ToList())
                    if (g.activeInHierarchy) Activate(g);
            return original is GameObject ? copy : (Object)map[original];
        }

        static GameObject CopyObject(GameObject src, Dictionary<object, object> map)
        {
            var g = src.transform is RectTransform ? new GameObject(src.name, typeof(RectTransform)) : new GameObject(src.name);
            g.layer = src.layer;
            g.tag = src.tag;
            g.activeSelfFlag = src.activeSelfFlag;
            map[src] = g;
            map[src.transform] = g.transform;
            foreach (Component c in src.components.Skip(1).Where(c => !c.destroyed))
            {
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.gameObject = g;
                g.components.Add(n);
                map[c] = n;
            }
            foreach (Transform child in src.transform.children)
            {
                GameObject cg = CopyObject(child.gameObject, map);
                cg.transform.parentT = g.transform;
                g.transform.children.Add(cg.transform);
            }
            return g;
        }

        static readonly Assembly engineAssembly = typeof(Engine).Assembly;

        static void CopyFields(Component from, Component to, Dictionary<object, object> map)
        {
            for (Type t = from.GetType(); t != typeof(Component) && t != null; t = t.BaseType)
            {
                if (t == typeof(MonoBehaviour)) continue;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.DeclaringType == typeof(Transform) && (f.Name == "parentT" || f.Name == "children")) continue;
                    bool serialized = t.Assembly == engineAssembly || (f.IsPublic && !f.IsDefined(typeof(NonSerializedAttribute))) ||
                        f.IsDefined(typeof(SerializeField), true);
                    if (serialized) f.SetValue(to, CopyValue(f.GetValue(from), map));
                }
            }
        }

        static object CopyValue(object v, Dictionary<object, object> map)
        {
            switch (v)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out object m) ? m : o;
                case string _: return v;
                case Array a:
                    var arr = (Array)a.Clone();
                    for (int i = 0; i < arr.Length; i++) arr.SetValue(CopyValue(a.GetValue(i), map), i);
                    return arr;
                case IList list when v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>):
                    var l = (IList)Activator.CreateInstance(v.GetType());
                    foreach (object item in list) l.Add(CopyValue(item, map));
                    return l;
            }
            Type type = v.GetType();
            if (type.IsPrimitive || type.IsEnum || !type.IsDefined(typeof(SerializableAttribute), false) || v is Delegate) return v;
            object copy = Activator.CreateInstance(type, true);
            foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                f.SetValue(copy, CopyValue(f.GetValue(v), map));
            return copy;
        }

        // ---------------- statics ----------------

        /// <summary>
        /// The first value of every static field of the engine's and the game's assemblies, taken at the first
        /// boot and put back at each later one, so that a boot in the same process starts as a fresh one.
        /// </summary>
        static class Statics
        {
            static List<KeyValuePair<FieldInfo, object>> first;

            static IEnumerable<FieldInfo> Fields()
            {
                var assemblies = new List<Assembly> { engineAssembly };
                try { assemblies.Add(Assembly.Load("Game")); } catch (System.IO.FileNotFoundException) { }
                foreach (Type t in assemblies.SelectMany(a => a.GetTypes()))
                {
                    if (t.ContainsGenericParameters || t.Name.Contains('<') || t == typeof(Statics)) continue;
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (!f.IsLiteral && !f.IsInitOnly && !f.Name.Contains('<')) yield return f;
                }
            }

            static object Copy(object v)
            {
                if (v is Array a) return a.Clone();
                if (v is ICollection && v.GetType().IsGenericType && v.GetType().Namespace == "System.Collections.Generic")
                    return Activator.CreateInstance(v.GetType(), v);
                return v;
            }

            internal static void Restore()
            {
                if (first == null)
                {
                    first = Fields().Select(f => new KeyValuePair<FieldInfo, object>(f, Copy(f.GetValue(null)))).ToList();
                    return;
                }
                foreach (var p in first) p.Key.SetValue(null, Copy(p.Value));
            }
        }
    }
}

namespace UnityEngine
{
    public static class Time
    {
        internal static float frameDelta;
        internal static bool inFixed;
        public static float time;
        public static float unscaledTime;
        public static float timeScale = 1f;
        public static float fixedDeltaTime = 0.02f;
        public static int frameCount;
        /// <summary>
        /// Outside FixedUpdate this is always 1/60 s times timeScale in this stub, while in Unity
        /// it is the measured length of the last frame.
        /// </summary>
        public static float deltaTime => inFixed ? fixedDeltaTime : frameDelta;
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
    }

    public static class Debug
    {
        public static void Log(object message) => StandIn.Engine.Print(message?.ToString() ?? "Null");
        public static void LogWarning(object message) => StandIn.Engine.Print("Warning: " + message);
        public static void LogError(object message)
        {
            StandIn.Engine.Errors.Add(message?.ToString());
            StandIn.Engine.Print("Error: " + message);
        }
        /// <summary>
        /// These draw nothing in this stub, unlike Unity, where DrawRay draws a line in the
        /// editor's Scene view.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
    }

    /// <summary>Saved data kept in a file whose path the host sets, written at each change.</summary>
    public static class PlayerPrefs
    {
        static string path;
        static Dictionary<string, object> values = new Dictionary<string, object>();

        internal static void Load(string file)
        {
            path = file;
            values = new Dictionary<string, object>();
            if (file == null || !System.IO.File.Exists(file)) return;
            foreach (string line in System.IO.File.ReadAllLines(file))
            {
                string[] p = line.Split('\t');
                if (p.Length != 3) continue;
                values[Unescape(p[1])] = p[0] == "i" ? int.Parse(p[2])
                    : (object)float.Parse(p[2], System.Globalization.CultureInfo.InvariantCulture);
            }
        }

        static string Escape(string s) => s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n");
        static string Unescape(string s) => System.Text.RegularExpressions.Regex.Replace(s, @"\\(.)",
            m => m.Groups[1].Value == "t" ? "\t" : m.Groups[1].Value == "n" ? "\n" : m.Groups[1].Value);

        public static void Save()
        {
            // With no path given at Boot, nothing is written and saved values last only for this
            // run, unlike Unity, which always has a platform store to save to.
            if (path == null) return;
            System.IO.File.WriteAllLines(path, values.Select(kv =>
                (kv.Value is int ? "i" : "f") + "\t" + Escape(kv.Key) + "\t" +
                (kv.Value is float f ? f.ToString("R", System.Globalization.CultureInfo.InvariantCulture) : kv.Value.ToString())));
        }

        /// <summary>
        /// Each Set rewrites the whole file at once in this stub, whereas Unity keeps changes in
        /// memory until Save is called or the application quits.
        /// </summary>
        static void Set(string key, object value) { values[key] = value; Save(); }
        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetFloat(string key, float value) => Set(key, value);
        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0) => values.TryGetValue(key, out object v) && v is float f ? f : defaultValue;
        public static bool HasKey(string key) => values.ContainsKey(key);
        public static void DeleteAll() { values.Clear(); Save(); }
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    /// <summary>
    /// These attributes keep none of their arguments here; in Unity they only change how the
    /// Inspector draws a field in the editor.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class SpaceAttribute : Attribute { public SpaceAttribute() { } public SpaceAttribute(float height) { } }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    /// <summary>
    /// This stub has no edit mode, so the marker changes nothing; in Unity it makes a script's
    /// messages run in the editor outside play mode.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
        /// <summary>
        /// This gives "Scene" followed by the build index, unlike Unity, which gives the name of
        /// the scene file.
        /// </summary>
        public string name => "Scene" + buildIndex;
    }

    public static class SceneManager
    {
        public static void LoadScene(int index) => StandIn.Engine.RequestScene(index, null);
        public static AsyncOperation LoadSceneAsync(int index)
        {
            var op = new AsyncOperation();
            StandIn.Engine.RequestScene(index, op);
            return op;
        }
        public static Scene GetActiveScene() => new Scene { buildIndex = StandIn.Engine.ActiveScene };
    }
}

// Plain stand-in of part of the Unity engine: the host API (not Unity's) and the frame loop that runs the game's components.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        internal sealed class Timer { public MonoBehaviour owner; public string method; public float due, rate; public bool cancelled; }

        internal static readonly List<Component> live = new List<Component>();
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<(Object obj, float due)> destroyQueue = new List<(Object, float)>();
        internal static readonly List<Timer> timers = new List<Timer>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(string obj, string method, string arg)> messages = new List<(string, string, string)>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly Dictionary<string, Func<GameObject>> prefabs = new Dictionary<string, Func<GameObject>>();
        static readonly Dictionary<string, GameObject> templates = new Dictionary<string, GameObject>();
        static readonly Dictionary<(Type, string), MethodInfo[]> methodCache = new Dictionary<(Type, string), MethodInfo[]>();
        internal static int buildingPrefab;
        static bool inStep;
        static string pendingScene;

        public static event Action FrameTick;
        public static bool Online { get; set; } = true;
        public static int ScreenWidth = 1280, ScreenHeight = 720;
        public static string ResourcesPath = Path.Combine(AppContext.BaseDirectory, "Resources");

        public static void RegisterScene(string name, Action build) => scenes[name] = build;
        public static void RegisterPrefab(string path, Func<GameObject> build) => prefabs[path] = build;
        public static void QueueMessage(string objectName, string method, string arg) => messages.Add((objectName, method, arg));
        public static void KeyDown(KeyCode k) => Input.Queue(k);
        public static void Touch(Vector2 pos) => Input.Queue(pos);
        public static List<GameObject> Roots() => roots.Where(g => !g.destroyed).ToList();

        public static void Reset()
        {
            foreach (GameObject g in roots.ToList()) DestroyNow(g);
            live.Clear(); roots.Clear(); destroyQueue.Clear(); timers.Clear(); coroutines.Clear(); messages.Clear(); templates.Clear();
            buildingPrefab = 0; inStep = false; pendingScene = null; Online = true;
            Time.Reset(); Input.Reset(); PlayerPrefs.Load();
            SceneManager.Reset();
        }

        // A registered prefab, built once as a template.
        internal static GameObject Template(string path)
        {
            if (templates.TryGetValue(path, out GameObject t)) return t;
            if (!prefabs.TryGetValue(path, out Func<GameObject> build)) return null;
            buildingPrefab++;
            try { t = build(); }
            finally { buildingPrefab--; }
            return templates[path] = t;
        }

        internal static void LoadScene(string name)
        {
            if (inStep) { pendingScene = name; return; }
            if (!scenes.TryGetValue(name, out Action build)) { Debug.LogError("Scene '" + name + "' couldn't be loaded: no builder registered"); return; }
            foreach (GameObject g in roots.ToList()) if (!g.keepOnLoad) DestroyNow(g);
            SceneManager.active = name;
            Guard(build);
            SceneManager.RaiseLoaded();
        }

        public static void Step(float dt)
        {
            inStep = true;
            try
            {
                Time.Advance(dt);
                Input.NextFrame();
                var msgs = messages.ToList();
                messages.Clear();
                foreach (var m in msgs)
                {
                    GameObject g = GameObject.Find(m.obj);
                    if (g == null) Debug.LogError("SendMessage: object " + m.obj + " not found!");
                    else Guard(() => g.SendMessage(m.method, m.arg));
                }
                live.RemoveAll(c => c.destroyed);
                RunStarts();
                // Physics advances once per step by the frame's time, where Unity steps it at a
                // fixed timestep.
                foreach (Rigidbody rb in Active<Rigidbody>()) rb.Simulate(Time.deltaTime);
                // Only Update is sent each frame, with no FixedUpdate or LateUpdate, both of which
                // Unity also calls.
                foreach (MonoBehaviour mb in Behaviours()) if (mb.started && mb.onEnabled) CallMessage(mb, "Update");
                RunTimers();
                foreach (Coroutine c in coroutines.ToList())
                    if (!c.done && c.frame < Time.frameCount && Ready(c)) Advance(c);
                foreach (Animator a in Active<Animator>()) if (a.enabled) a.Advance(Time.deltaTime);
                if (FrameTick != null) foreach (Action tick in FrameTick.GetInvocationList()) Guard(tick);
                // As in Unity, a behaviour enabled during this frame starts before the frame ends (before LateUpdate).
                RunStarts();
                foreach (Coroutine c in coroutines.ToList())
                    if (!c.done && c.wait is WaitForEndOfFrame) Advance(c);
                coroutines.RemoveAll(c => c.done);
                timers.RemoveAll(t => t.cancelled);
                for (int guard = 0; guard < 100; guard++)
                {
                    var due = destroyQueue.Where(d => d.due <= Time.time + Time.Epsilon).ToList();
                    if (due.Count == 0) break;
                    destroyQueue.RemoveAll(d => due.Contains(d));
                    foreach (var d in due) DestroyNow(d.obj);
                }
            }
            finally { inStep = false; }
            if (pendingScene != null) { string s = pendingScene; pendingScene = null; LoadScene(s); }
        }

        static void RunStarts()
        {
            foreach (MonoBehaviour mb in Behaviours())
                if (mb.onEnabled && !mb.started) { mb.started = true; CallMessage(mb, "Start"); }
        }

        static List<MonoBehaviour> Behaviours() => live.OfType<MonoBehaviour>().ToList();
        static List<T> Active<T>() where T : Component => live.OfType<T>().Where(c => !c.destroyed && c.go.activeInHierarchy).ToList();

        static void RunTimers()
        {
            foreach (Timer t in timers.Where(t => !t.cancelled && t.due <= Time.time + Time.Epsilon).OrderBy(t => t.due).ToList())
            {
                if (t.cancelled) continue;
                if (t.owner.destroyed) { t.cancelled = true; continue; }
                if (t.rate > 0) t.due += t.rate; else t.cancelled = true;
                if (!CallMessage(t.owner, t.method, null, true))
                    Debug.LogError("Trying to Invoke method: " + t.owner.GetType().Name + "." + t.method + " couldn't be called.");
            }
        }

        internal static void Register(Component c)
        {
            if (c.registered) return;
            c.registered = true;
            live.Add(c);
        }

        internal static void SyncTree(GameObject go)
        {
            foreach (GameObject g in go.Tree(true).ToList())
                foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().ToList()) mb.Sync();
        }

        internal static void DestroyNow(Object obj)
        {
            if ((object)obj == null || obj.destroyed) return;
            if (obj is GameObject go)
            {
                var tree = go.Tree(true).ToList();
                var mbs = tree.SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
                foreach (MonoBehaviour mb in mbs) if (mb.onEnabled) { mb.onEnabled = false; CallMessage(mb, "OnDisable"); }
                foreach (MonoBehaviour mb in mbs) if (mb.awoken && !mb.destroyed) CallMessage(mb, "OnDestroy");
                foreach (GameObject g in tree) { g.destroyed = true; foreach (Component c in g.components) Forget(c); }
                Transform p = go.transform.parent;
                if (p != null) p.children.Remove(go.transform);
                roots.Remove(go);
            }
            else if (obj is Component c)
            {
                if (c is Transform) { Debug.LogError("Destroying the transform component is not permitted."); return; }
                if (c is MonoBehaviour mb)
                {
                    if (mb.onEnabled) { mb.onEnabled = false; CallMessage(mb, "OnDisable"); }
                    if (mb.awoken) CallMessage(mb, "OnDestroy");
                }
                Forget(c);
                c.go.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        static void Forget(Component c)
        {
            c.destroyed = true;
            timers.ForEach(t => { if (t.owner == (object)c) t.cancelled = true; });
            coroutines.ForEach(r => { if (r.owner == (object)c) r.done = true; });
        }

        internal static IEnumerable<GameObject> LiveObjects(bool includeInactive) =>
            roots.ToList().Where(r => !r.destroyed).SelectMany(r => r.Tree(includeInactive));

        internal static IEnumerable<Object> FindAll(Type type, bool includeInactive)
        {
            if (type == typeof(GameObject)) return LiveObjects(includeInactive).ToList();
            return live.Where(c => !c.destroyed && type.IsInstanceOfType(c) && !c.go.template && (includeInactive || c.go.activeInHierarchy)).ToList();
        }

        // ---- messages: Unity finds them by name, private ones too, up the inheritance chain ----
        static MethodInfo[] Methods(Type type, string name)
        {
            if (methodCache.TryGetValue((type, name), out MethodInfo[] found)) return found;
            var list = new List<MethodInfo>();
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
                list.AddRange(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(m => m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition));
            return methodCache[(type, name)] = list.ToArray();
        }

        internal static MethodInfo FindMethod(Type type, string name, bool withArg)
        {
            var all = Methods(type, name);
            return all.FirstOrDefault(m => m.GetParameters().Length == (withArg ? 1 : 0)) ?? all.FirstOrDefault();
        }

        // Calls a message on a behaviour; returns whether it has one. With anyArity, a one-parameter method gets arg.
        internal static bool CallMessage(MonoBehaviour mb, string name, object arg = null, bool anyArity = false)
        {
            MethodInfo m = anyArity ? FindMethod(mb.GetType(), name, arg != null) : Methods(mb.GetType(), name).FirstOrDefault(x => x.GetParameters().Length == 0);
            if (m == null) return false;
            Guard(() =>
            {
                var ps = m.GetParameters();
                object[] args = ps.Length == 0 ? null : new[] { arg ?? (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) };
                // The return value is dropped, so a Start or other message written as an
                // IEnumerator builds its iterator but never runs, where Unity starts it as a
                // coroutine.
                m.Invoke(mb, args);
            });
            return true;
        }

        // Runs game code the way Unity does: an exception is logged and the frame goes on.
        internal static void Guard(Action a)
        {
            try { a(); }
            catch (Exception e)
            {
                while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
                Debug.LogException(e);
            }
        }

        // ---- coroutines ----
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) { Debug.LogError("StartCoroutine: routine is null"); return null; }
            if (owner.go == null || owner.go.template || !owner.go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(c);
            Advance(c);
            return c;
        }

        /// <summary>
        /// Any other yield, a yielded Coroutine among them, resumes on the next frame, where Unity
        /// waits until that coroutine has finished.
        /// </summary>
        static bool Ready(Coroutine c) => c.wait switch
        {
            WaitForSeconds _ => Time.time >= c.until - Time.Epsilon,
            WaitForEndOfFrame _ => false,
            WWW www => www.isDone,
            _ => true,
        };

        // Runs the coroutine up to its next yield.
        static void Advance(Coroutine c)
        {
            bool more = false;
            try { more = c.routine.MoveNext(); }
            catch (Exception e) { Debug.LogException(e); c.done = true; return; }
            if (c.done) return;
            if (!more) { c.done = true; return; }
            c.wait = c.routine.Current;
            c.frame = Time.frameCount;
            if (c.wait is WaitForSeconds w) c.until = Time.time + w.seconds;
        }
    }
}

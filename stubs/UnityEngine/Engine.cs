// Stand-in for the Unity engine (a whole engine: a plain stand-in): the host side that Unity's player holds.
// It keeps the scene, runs the frame loop (Start, FixedUpdate, Update, LateUpdate, coroutines, OnGUI,
// OnPostRender, then the destroy queue) in fixed 1/30 s steps, and lets the host build prefabs and the scene,
// register level builders and feed input.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FrameTime = 1f / 30f;

        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        internal static List<Invocation> invokes = new List<Invocation>();
        internal static Dictionary<string, Action> levels = new Dictionary<string, Action>();
        internal static List<KeyValuePair<string, AsyncOperation>> pendingLevels = new List<KeyValuePair<string, AsyncOperation>>();
        static readonly Dictionary<(Type, string), MethodInfo[]> methodCache = new Dictionary<(Type, string), MethodInfo[]>();
        static int building;

        internal class Invocation { public MonoBehaviour owner; public string method; public float time, repeat; }

        /// <summary>Where Debug.Log lines go; the start prints them.</summary>
        public static Action<string, LogType> LogHandler = (text, type) => Console.WriteLine(text);

        /// <summary>True once Application.Quit was called.</summary>
        public static bool QuitRequested { get; internal set; }

        /// <summary>While true, new GameObjects are prefab assets: outside the scene, never awoken.</summary>
        public static bool BuildingAsset { get; set; }

        /// <summary>Builds scene objects without waking them; they wake together at the end, as a loaded scene does.</summary>
        public static void Build(Action build)
        {
            building++;
            try { build(); }
            finally
            {
                if (--building == 0)
                    foreach (var go in objects.ToArray())
                    {
                        if (go.isAsset) continue;
                        foreach (var c in go.components) if (!c.awoken) Cloner.FillDefaults(c);
                        // Only what this build made wakes; a level loaded later leaves the scene's scripts as they are.
                        if (go.activeInHierarchy) foreach (var c in go.components.ToArray()) if (!c.awoken && !c.destroyed) Activate(c);
                    }
            }
        }

        /// <summary>Builds a prefab asset: the objects made by build are kept out of the scene.</summary>
        public static T Prefab<T>(Func<T> build)
        {
            bool was = BuildingAsset;
            BuildingAsset = true;
            try { return build(); }
            finally { BuildingAsset = was; }
        }

        /// <summary>Registers what loading a level by index or name builds into the scene.</summary>
        public static void RegisterLevel(int index, string name, Action build)
        {
            levels[index.ToString()] = build;
            if (name != null) levels[name] = build;
        }

        /// <summary>Removes every object, coroutine and pending call, and sets time and input back to the start.</summary>
        public static void Reset()
        {
            // The old scene is unloaded as Unity unloads one: its scripts get OnDisable and OnDestroy, so that
            // static events let go of them. What they log then belongs to no run.
            var log = LogHandler;
            LogHandler = (text, type) => { };
            try
            {
                foreach (var go in objects.Where(g => !g.isAsset && !g.destroyed && g.transform.parentTransform == null).ToArray()) DestroyNow(go);
            }
            finally { LogHandler = log; }
            foreach (var go in objects)
            {
                go.destroyed = true;
                foreach (var c in go.components) c.destroyed = true;
            }
            objects.Clear();
            destroyQueue.Clear();
            coroutines.Clear();
            invokes.Clear();
            levels.Clear();
            pendingLevels.Clear();
            QuitRequested = false;
            BuildingAsset = false;
            building = 0;
            Time.Reset();
            Input.Reset();
            Screen.Reset();
            PlayerPrefs.Reload();
            Application.loadedLevel = 0;
            Camera.current = null;
        }

        public static void PressKey(KeyCode key) { Input.pendingDown.Add(key); }
        public static void ReleaseKey(KeyCode key) { Input.pendingUp.Add(key); }
        public static void MoveMouse(float x, float y) { Input.mousePosition = new Vector3(x, y, 0f); }
        public static void MouseButton(int button, bool down) { (down ? Input.pendingDown : Input.pendingUp).Add(KeyCode.Mouse0 + button); }

        internal static IEnumerable<GameObject> SceneObjects()
        {
            return objects.Where(g => !g.isAsset && !g.destroyed).ToArray();
        }

        static List<MonoBehaviour> Behaviours()
        {
            var list = new List<MonoBehaviour>();
            foreach (var go in objects.ToArray())
                if (!go.isAsset && go.activeInHierarchy)
                    foreach (var c in go.components) if (c is MonoBehaviour m && m.enabled && m.awoken) list.Add(m);
            return list;
        }

        static bool Alive(MonoBehaviour m) { return !m.destroyed && m.enabled && m.go.activeInHierarchy; }

        /// <summary>One frame of the player loop.</summary>
        public static void Step()
        {
            Time.Advance();
            Input.BeginFrame();
            foreach (var level in pendingLevels.ToArray())
            {
                pendingLevels.Remove(level);
                Build(levels[level.Key]);
                level.Value.isDone = true;
            }
            var all = Behaviours();
            foreach (var m in all) if (!m.started && Alive(m)) { m.started = true; Call(m, "Start"); }
            foreach (var m in all) if (Alive(m)) Call(m, "FixedUpdate");
            Physics.Simulate();
            foreach (var m in all) if (Alive(m)) Call(m, "Update");
            RunInvokes();
            foreach (var m in all) if (Alive(m)) Call(m, "LateUpdate");
            RunCoroutines(false);
            GUI.BeginFrame();
            foreach (var m in Behaviours()) if (Alive(m)) Call(m, "OnGUI");
            foreach (var cam in Object.FindObjectsOfType<Camera>())
                if (cam.enabled) foreach (var m in cam.GetComponents<MonoBehaviour>()) if (Alive(m)) Call(m, "OnPostRender");
            RunCoroutines(true);
            foreach (var d in destroyQueue.ToArray())
                if (d.Value <= Time.time) { destroyQueue.Remove(d); DestroyNow(d.Key); }
        }

        static void RunInvokes()
        {
            foreach (var inv in invokes.ToArray())
            {
                if (inv.owner.destroyed) { invokes.Remove(inv); continue; }
                if (inv.time > Time.time || !inv.owner.go.activeInHierarchy) continue;
                if (inv.repeat < 0f) invokes.Remove(inv); else inv.time += Mathf.Max(inv.repeat, FrameTime);
                Call(inv.owner, inv.method);
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            var c = new Coroutine { owner = owner, routine = routine, methodName = methodName };
            if (routine == null) { c.done = true; return c; }
            coroutines.Add(c);
            Advance(c);
            return c;
        }

        static void Advance(Coroutine c)
        {
            bool more;
            try { more = c.routine.MoveNext(); }
            catch (Exception e) { Debug.LogException(e); more = false; }
            if (!more || c.done) { Finish(c); return; }
            var wait = c.routine.Current;
            if (wait is IEnumerator nested) wait = c.owner.StartCoroutine(nested);
            c.waitingOn = wait;
            c.yieldFrame = Time.frameCount;
            if (wait is WaitForSeconds w) c.resumeTime = Time.time + w.seconds;
            if (wait is Coroutine child && child.done) Advance(c);
        }

        static void Finish(Coroutine c)
        {
            c.done = true;
            coroutines.Remove(c);
            foreach (var parent in coroutines.ToArray())
                if (parent.waitingOn == c && !parent.done) Advance(parent);
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (var c in coroutines.ToArray())
            {
                if (c.done || c.owner.destroyed || !c.owner.go.activeInHierarchy) { c.done = true; coroutines.Remove(c); continue; }
                if (c.waitingOn is WaitForEndOfFrame != endOfFrame) continue;
                if (!endOfFrame && c.yieldFrame >= Time.frameCount) continue;
                bool ready = c.waitingOn switch
                {
                    WaitForSeconds _ => Time.time >= c.resumeTime - 0.0001f,
                    Coroutine child => child.done,
                    AsyncOperation op => op.isDone,
                    WWW www => www.isDone,
                    _ => true
                };
                if (ready) Advance(c);
            }
        }

        /// <summary>The methods of that name with at most one parameter, on the nearest class that declares any.</summary>
        static MethodInfo[] Candidates(Type type, string name)
        {
            var key = (type, name);
            if (methodCache.TryGetValue(key, out var found)) return found;
            found = new MethodInfo[0];
            for (var t = type; t != null && found.Length == 0; t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(x => x.Name == name && x.GetParameters().Length <= 1).OrderBy(x => x.GetParameters().Length).ToArray();
            return methodCache[key] = found;
        }

        internal static MethodInfo FindMethod(Type type, string name) { return Candidates(type, name).FirstOrDefault(); }

        /// <summary>Calls one of Unity's messages on a component, if it has it; an exception is logged, as Unity does.</summary>
        internal static void Call(Component c, string method)
        {
            var m = FindMethod(c.GetType(), method);
            if (m == null || m.GetParameters().Length != 0) return;
            var result = Invoke(c, m, null);
            if (result is IEnumerator routine && c is MonoBehaviour mb) mb.StartCoroutine(routine);
        }

        static object Invoke(Component c, MethodInfo m, object[] args)
        {
            try { return m.Invoke(c, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
            return null;
        }

        /// <summary>SendMessage to one component: the method with one parameter gets the value, one without is called bare.</summary>
        internal static bool Message(Component c, string method, object value)
        {
            if (!(c is MonoBehaviour)) return false;
            var found = Candidates(c.GetType(), method);
            var m = found.FirstOrDefault(x => x.GetParameters().Length == 1 && (value == null ? !x.GetParameters()[0].ParameterType.IsValueType
                    : x.GetParameters()[0].ParameterType.IsInstanceOfType(value)))
                ?? found.FirstOrDefault(x => x.GetParameters().Length == 0)
                ?? found.FirstOrDefault();
            if (m == null) return false;
            var ps = m.GetParameters();
            object[] args = null;
            if (ps.Length == 1)
                args = new[] { value ?? (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) };
            var result = Invoke(c, m, args);
            if (result is IEnumerator routine) ((MonoBehaviour)c).StartCoroutine(routine);
            return true;
        }

        /// <summary>Awake and OnEnable for a component that joins the scene active.</summary>
        internal static void Activate(Component c)
        {
            if (building > 0 || c.go.isAsset || !c.go.activeInHierarchy || c.awoken) return;
            c.awoken = true;
            Call(c, "Awake");
            if (c is Behaviour b && b.enabled && !c.destroyed) Call(c, "OnEnable");
        }

        static void Wake(GameObject go)
        {
            foreach (var c in go.components.ToArray())
            {
                if (c.destroyed || !go.activeInHierarchy) continue;
                if (!c.awoken) Activate(c);
                else if (c is Behaviour b && b.enabled) Call(c, "OnEnable");
            }
        }

        /// <summary>Runs a change of active state or parent, then sends OnEnable/OnDisable (and a first Awake) where it changed.</summary>
        internal static void ChangeActivation(GameObject root, Action change)
        {
            var before = root.Tree(true).ToDictionary(g => g, g => g.activeInHierarchy);
            change();
            if (building > 0 || root.isAsset) return;
            foreach (var pair in before)
            {
                var go = pair.Key;
                bool now = go.activeInHierarchy;
                if (now == pair.Value) continue;
                if (now) Wake(go);
                else
                {
                    foreach (var c in go.components.ToArray())
                        if (c.awoken && c is Behaviour b && b.enabled) Call(c, "OnDisable");
                    foreach (var co in coroutines.Where(co => co.owner.go == go)) co.done = true;
                }
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj == null) return;
            if (obj is GameObject go)
            {
                foreach (var g in go.Tree(true).Reverse().ToArray())
                {
                    bool active = g.activeInHierarchy;
                    foreach (var c in g.components.ToArray()) DestroyComponent(c, active);
                    g.destroyed = true;
                    objects.Remove(g);
                }
                var parent = go.transform.parentTransform;
                if (parent != null) parent.children.Remove(go.transform);
            }
            else if (obj is Component c)
            {
                if (c is Transform) return;
                DestroyComponent(c, c.go.activeInHierarchy);
                c.go.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        static void DestroyComponent(Component c, bool active)
        {
            if (c.awoken && active && c is Behaviour b && b.enabled) Call(c, "OnDisable");
            if (c.awoken) Call(c, "OnDestroy");
            c.destroyed = true;
            invokes.RemoveAll(i => i.owner == c);
        }

        /// <summary>Application.Quit: OnApplicationQuit to every script, then the loop ends.</summary>
        internal static void Quit()
        {
            if (QuitRequested) return;
            foreach (var m in Behaviours()) Call(m, "OnApplicationQuit");
            QuitRequested = true;
        }
    }
}

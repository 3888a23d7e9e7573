// Stand-in for the Unity player loop and scene loading: the host (the example or a test) runs
// frames with Engine.RunFrame and registers a builder per scene name in Engine.scenes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    public static class Engine
    {
        internal class Pending { public MonoBehaviour owner; public string method; public double due; }

        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly HashSet<GameObject> kept = new HashSet<GameObject>();
        internal static readonly List<Object> pendingDestroy = new List<Object>();
        internal static readonly List<Pending> invokes = new List<Pending>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static double now;
        internal static int frameCount;
        internal static string pendingScene;
        internal static string activeScene = "";

        /// <summary>Host: the builder that makes each scene's objects, by scene name.</summary>
        public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();

        /// <summary>Host: forgets every object, timer and saved value, as a fresh start of the game.</summary>
        public static void Reset()
        {
            foreach (var g in roots.ToList()) DestroyNow(g);
            roots.Clear(); kept.Clear(); pendingDestroy.Clear(); invokes.Clear(); coroutines.Clear();
            now = 0; frameCount = 0; pendingScene = null; activeScene = "";
            Time.deltaTime = 0;
            PlayerPrefs.DeleteAll();
        }

        /// <summary>Host: runs one frame of the given length.</summary>
        public static void RunFrame(float deltaTime)
        {
            frameCount++;
            now += deltaTime;
            Time.deltaTime = deltaTime;
            var behaviours = StartNew();
            // Only Update is sent each frame. Unlike Unity, this stub sends no FixedUpdate or
            // LateUpdate.
            foreach (var mb in behaviours)
                if (mb.started && Runs(mb)) Call(mb, "Update", null);
            foreach (var inv in invokes.Where(i => i.due <= now + 1e-6).OrderBy(i => i.due).ToList())
            {
                invokes.Remove(inv);
                if (!inv.owner.destroyed) Call(inv.owner, inv.method, null);
            }
            foreach (var co in coroutines.ToList())
            {
                if (co.done || co.frame == frameCount || co.due > now + 1e-6) continue;
                if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy) { coroutines.Remove(co); continue; }
                Step(co);
            }
            DestroyPending();
            if (pendingScene != null)
            {
                string name = pendingScene;
                pendingScene = null;
                foreach (var g in roots.Where(r => !kept.Contains(r)).ToList()) DestroyNow(g);
                activeScene = name;
                scenes[name]();
            }
        }

        /// <summary>Host: calls Start on each active behaviour that has not started (as Unity does before
        /// a frame's input and updates); returns the active behaviours.</summary>
        public static List<MonoBehaviour> StartNew()
        {
            var behaviours = AllObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
            foreach (var mb in behaviours)
                if (!mb.started && Runs(mb)) { mb.started = true; Call(mb, "Start", null); }
            return behaviours;
        }

        static bool Runs(MonoBehaviour mb) { return !mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy; }

        internal static void LoadScene(string name)
        {
            if (scenes.ContainsKey(name)) pendingScene = name;
            else Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
        }

        internal static void Step(Coroutine co)
        {
            bool more;
            // An exception inside a coroutine ends it and leaves RunFrame. Unity would log the
            // exception and go on with the frame.
            try { more = co.routine.MoveNext(); }
            catch { co.done = true; coroutines.Remove(co); throw; }
            if (!more) { co.done = true; coroutines.Remove(co); return; }
            co.frame = frameCount;
            // Any yield other than WaitForSeconds resumes on the next frame. This includes a
            // yielded Coroutine, which Unity would wait on until it finishes.
            co.due = co.routine.Current is WaitForSeconds w ? now + w.seconds : now;
        }

        public static IEnumerable<GameObject> AllObjects()
        {
            foreach (var r in roots.ToList())
                foreach (var g in Tree(r)) yield return g;
        }

        static IEnumerable<GameObject> Tree(GameObject g)
        {
            yield return g;
            foreach (var c in g.transform.children.ToList())
                foreach (var d in Tree(c.gameObject)) yield return d;
        }

        internal static void Wake(MonoBehaviour mb)
        {
            if (!mb.awoken) { mb.awoken = true; Call(mb, "Awake", null); }
            if (mb.enabled && mb.gameObject.activeInHierarchy) Call(mb, "OnEnable", null);
        }

        internal static void ActiveChanged(GameObject go, bool nowActive)
        {
            foreach (var mb in go.components.OfType<MonoBehaviour>().ToList())
            {
                if (nowActive) Wake(mb);
                else if (mb.awoken && mb.enabled) Call(mb, "OnDisable", null);
            }
            foreach (var child in go.transform.children.ToList())
                if (child.gameObject.activeSelf) ActiveChanged(child.gameObject, nowActive);
        }

        static void DestroyPending()
        {
            var list = pendingDestroy.ToList();
            pendingDestroy.Clear();
            foreach (var o in list)
            {
                if (o.destroyed) continue;
                if (o is GameObject g) DestroyNow(g);
                else if (o is Component c)
                {
                    if (c is MonoBehaviour mb && mb.awoken && mb.enabled && mb.gameObject.activeInHierarchy) Call(mb, "OnDisable", null);
                    c.destroyed = true;
                    c.gameObject.components.Remove(c);
                }
            }
        }

        /// <summary>
        /// Unlike Unity, this stub never sends OnDestroy; destroyed objects get only OnDisable.
        /// </summary>
        static void DestroyNow(GameObject g)
        {
            if (g.activeInHierarchy) ActiveChanged(g, false);
            foreach (var d in Tree(g).ToList())
            {
                d.destroyed = true;
                d.transform.destroyed = true;
                foreach (var c in d.components) c.destroyed = true;
            }
            if (g.transform.parent != null) g.transform.parent.children.Remove(g.transform);
            roots.Remove(g);
            kept.Remove(g);
        }

        static readonly Dictionary<(Type, string, bool), MethodInfo> methods = new Dictionary<(Type, string, bool), MethodInfo>();

        /// <summary>Calls a method by name, private ones too, with or without its one argument.</summary>
        internal static bool Call(MonoBehaviour target, string method, object arg)
        {
            var key = (target.GetType(), method, arg != null);
            if (!methods.TryGetValue(key, out var m))
            {
                for (var t = target.GetType(); m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(x => x.Name == method && x.GetParameters().Length <= 1)
                        .OrderBy(x => x.GetParameters().Length == (arg == null ? 0 : 1) ? 0 : 1).FirstOrDefault();
                methods[key] = m;
            }
            if (m == null) return false;
            object result;
            // An exception thrown by a message is rethrown out of RunFrame with its own stack.
            // Unity would log it and keep calling the other behaviours.
            try { result = m.Invoke(target, m.GetParameters().Length == 0 ? null : new[] { arg }); }
            catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); throw; }
            if (result is IEnumerator routine) target.StartCoroutine(routine);
            return true;
        }

        /// <summary>Public array, List, string and UnityEvent fields left null get an empty value, as scene loading leaves them.</summary>
        internal static void FillSerializedFields(Component c)
        {
            foreach (var f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
            {
                if (f.GetValue(c) != null) continue;
                var t = f.FieldType;
                if (t.IsArray) f.SetValue(c, Array.CreateInstance(t.GetElementType(), 0));
                else if (t == typeof(string)) f.SetValue(c, string.Empty);
                else if ((t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) || typeof(Events.UnityEvent).IsAssignableFrom(t))
                    f.SetValue(c, Activator.CreateInstance(t));
            }
        }
    }
}

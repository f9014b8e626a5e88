// Stand-in for the Unity engine (not Unity): the frame loop, life cycle, Instantiate, Destroy,
// coroutines and invokes, run on simulated time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Drives the simulated engine: script messages are found by reflection and called with their
    /// exceptions logged, and RunFrame runs Start, Update, coroutines, invokes and deferred
    /// destroys in that order, with each frame advancing time by a fixed 0.1 s.
    /// </summary>
    public static class Runtime
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(MonoBehaviour owner, string method, long next, long rate)> invokes = new List<(MonoBehaviour, string, long, long)>();
        static readonly List<Object> toDestroy = new List<Object>();
        internal static long frame;

        /// <summary>Errors thrown by scripts; Unity logs them and goes on, and so does the stand-in.</summary>
        public static readonly List<string> Errors = new List<string>();

        /// <summary>Forgets every object, so a new scene can be built (a restart of the program).</summary>
        public static void Reset()
        {
            roots.Clear(); coroutines.Clear(); invokes.Clear(); toDestroy.Clear(); Errors.Clear();
            WWW.pending.Clear();
        }

        public static IEnumerable<GameObject> Roots => roots.ToList();

        internal static void Log(Exception e)
        {
            if (e is TargetInvocationException t && t.InnerException != null) e = t.InnerException;
            Errors.Add(e.ToString());
            Console.Error.WriteLine("error: " + e.Message);
        }

        internal static void Call(MonoBehaviour b, string method)
        {
            for (var type = b.GetType(); type != null && type != typeof(MonoBehaviour); type = type.BaseType)
            {
                var m = type.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (m == null) continue;
                try { m.Invoke(b, null); } catch (Exception e) { Log(e); }
                return;
            }
        }

        /// <summary>Runs Awake/OnEnable or OnDisable for every component whose active state changed.</summary>
        internal static void Refresh(GameObject go)
        {
            bool on = go.activeInHierarchy;
            foreach (var b in go.components.OfType<MonoBehaviour>().ToList())
            {
                if (on && !b.isOn)
                {
                    b.isOn = true;
                    if (!b.awoken) { b.awoken = true; Call(b, "Awake"); }
                    Call(b, "OnEnable");
                }
                else if (!on && b.isOn)
                {
                    b.isOn = false;
                    StopCoroutines(b);
                    Call(b, "OnDisable");
                }
            }
            foreach (var child in go.transform.children.ToList()) Refresh(child.gameObject);
        }

        internal static GameObject Find(string name) => Walk(roots.ToList()).FirstOrDefault(g => g.name == name && g.activeInHierarchy);

        /// <summary>All objects in hierarchy order.</summary>
        public static IEnumerable<GameObject> Walk(IEnumerable<GameObject> from)
        {
            foreach (var g in from)
            {
                yield return g;
                foreach (var c in Walk(g.transform.children.Select(t => t.gameObject).ToList())) yield return c;
            }
        }

        internal static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            var source = original as GameObject ?? ((Component)(Object)original).gameObject;
            var map = new Dictionary<Object, Object>();
            var copy = Clone(source, map);
            foreach (var pair in map)
                if (pair.Key is Component c && !(c is Transform)) CopyFields(c, (Component)pair.Value, map);
            copy.transform.SetParentSilently(parent);
            Refresh(copy);
            return (T)map[original];
        }

        static GameObject Clone(GameObject source, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name);
            copy.SetActiveSilently(source.activeSelf);
            copy.transform.localScale = source.transform.localScale;
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (var c in source.components)
            {
                if (c is Transform) continue;
                var made = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.Attach(made);
                map[c] = made;
            }
            foreach (var child in source.transform.children.ToList())
                Clone(child.gameObject, map).transform.SetParentSilently(copy.transform);
            return copy;
        }

        static readonly Type[] engineBases = { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour) };

        /// <summary>
        /// Every instance field is copied, including private ones that are not serialized, and
        /// references other than Objects and Object arrays are shared with the original; Unity's
        /// Instantiate copies only serialized fields and gives the copy its own lists.
        /// </summary>
        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            for (var type = from.GetType(); !engineBases.Contains(type); type = type.BaseType)
            {
                foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Listeners added at run time are not copied: a copy's events start empty.
                    if (typeof(Events.UnityEventBase).IsAssignableFrom(f.FieldType)) continue;
                    f.SetValue(to, Remap(f.GetValue(from), map));
                }
            }
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o && map.TryGetValue(o, out var mapped)) return mapped;
            if (value is Array a && typeof(Object).IsAssignableFrom(a.GetType().GetElementType()))
            {
                var copy = (Array)a.Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
                return copy;
            }
            return value;
        }

        internal static void Destroy(Object obj)
        {
            if (obj && !toDestroy.Contains(obj)) toDestroy.Add(obj);
        }

        /// <summary>
        /// OnDestroy is never called here, unlike Unity, which calls it on each destroyed script.
        /// </summary>
        static void DestroyNow(Object obj)
        {
            if (obj is GameObject go)
            {
                foreach (var g in Walk(new[] { go }).ToList())
                {
                    foreach (var b in g.components.OfType<MonoBehaviour>())
                    {
                        StopCoroutines(b);
                        CancelInvokes(b);
                        if (b.isOn) { b.isOn = false; Call(b, "OnDisable"); }
                    }
                    foreach (var c in g.components) c.destroyed = true;
                    g.destroyed = true;
                }
                var parent = go.transform.parent;
                if (parent != null) parent.children.Remove(go.transform); else roots.Remove(go);
            }
            else if (obj is Component c)
            {
                c.destroyed = true;
                c.gameObject.components.Remove(c);
                // A destroyed script gets no OnDisable here, whereas Unity calls OnDisable before
                // OnDestroy when an enabled script is removed.
                if (c is MonoBehaviour b) { StopCoroutines(b); CancelInvokes(b); }
            }
            else obj.destroyed = true;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { routine = routine, owner = owner };
            coroutines.Add(c);
            Step(c);
            return c;
        }

        static void Step(Coroutine c)
        {
            bool more;
            try { more = c.routine.MoveNext(); }
            catch (Exception e) { Log(e); more = false; }
            if (!more) { c.done = true; return; }
            long next = frame + 1;
            switch (c.routine.Current)
            {
                case WaitForSeconds w when w.seconds > 0:
                    // Waits are rounded up to whole 0.1 s frames: 0.25 s started in frame 10 gives
                    // 10 + ceil(2.5) = 13, so the coroutine resumes in frame 13, while Unity
                    // resumes once that much real time has passed.
                    long at = frame + (long)Math.Ceiling(w.seconds / Time.Step - 1e-6);
                    c.ready = () => frame >= at;
                    break;
                case WWW www:
                    c.ready = () => www.isDone;
                    break;
                case IEnumerator nested:
                    var child = StartCoroutine(c.owner, nested);
                    c.ready = () => child.done;
                    break;
                case Coroutine other:
                    c.ready = () => other.done;
                    break;
                default:
                    c.ready = () => frame >= next;
                    break;
            }
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (var c in coroutines.Where(c => c.owner == owner)) c.done = true;
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float delay, float rate)
        {
            // An Invoke fires no earlier than the next frame, even with a delay of 0, and a repeat
            // rate of 1.04 s rounds to 10 frames (1.0 s).
            long first = frame + Math.Max(1, (long)Math.Ceiling(delay / Time.Step - 1e-6));
            invokes.Add((owner, method, first, rate < 0 ? -1 : Math.Max(1, (long)Math.Round(rate / Time.Step))));
        }

        internal static void CancelInvokes(MonoBehaviour owner) => invokes.RemoveAll(i => i.owner == owner);

        public static bool DownloadPending => WWW.pending.Any(w => !w.isDone);

        /// <summary>Runs one frame: Start, Update, coroutines, invokes, then the deferred destroys.</summary>
        public static void RunFrame()
        {
            WWW.WaitAll();
            frame++;
            var all = Walk(roots.ToList()).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
            foreach (var b in all.Where(b => b.isOn && !b.started).ToList())
            {
                b.started = true;
                Call(b, "Start");
            }
            foreach (var b in all) if (b.isOn && b.started && !b.destroyed) Call(b, "Update");
            foreach (var c in coroutines.ToList())
                if (!c.done && c.owner.isOn && c.ready()) Step(c);
            coroutines.RemoveAll(c => c.done);
            foreach (var i in invokes.ToList())
            {
                if (i.next > frame || !invokes.Contains(i) || !i.owner.isOn) continue;
                invokes.Remove(i);
                if (i.rate > 0) invokes.Add((i.owner, i.method, i.next + i.rate, i.rate));
                Call(i.owner, i.method);
            }
            foreach (var o in toDestroy.ToList()) DestroyNow(o);
            toDestroy.Clear();
        }

        /// <summary>Runs frames for that many simulated seconds.</summary>
        public static void RunSeconds(float seconds)
        {
            long frames = (long)Math.Ceiling(seconds / Time.Step - 1e-6);
            for (long i = 0; i < frames; i++) RunFrame();
        }
    }
}

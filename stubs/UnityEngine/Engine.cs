// Stand-in for the Unity engine's player loop (not Unity API): builds a scene with Awake deferred
// until it is loaded, then runs frames: Start before a behaviour's first Update, Update, coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
    public sealed class Coroutine
    {
        internal readonly IEnumerator routine;
        internal double resumeAt;
        internal int frame;
        internal Coroutine(IEnumerator routine) { this.routine = routine; }
    }

    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static bool loaded;
        static int frame;
        static double now;

        /// <summary>Exceptions thrown by the game's code, logged and passed over as Unity does.</summary>
        public static readonly List<Exception> Errors = new List<Exception>();

        /// <summary>Unloads the scene there is (its objects count as destroyed) and starts building a new one.</summary>
        public static void NewScene()
        {
            foreach (GameObject go in objects)
            {
                go.destroyed = true;
                foreach (Component c in go.components) c.destroyed = true;
            }
            objects.Clear();
            keysDown.Clear();
            Errors.Clear();
            loaded = false;
            now = 0.0;
            Time.time = Time.deltaTime = 0f;
            Application.quitRequested = false;
        }

        /// <summary>Loads the built scene: Awake and OnEnable for the active objects, then the first frame at time 0.</summary>
        public static void Load()
        {
            loaded = true;
            foreach (GameObject go in objects.ToArray())
                if (go.transform.parent == null) Refresh(go);
            Frame();
        }

        public static IEnumerable<GameObject> Roots()
        {
            foreach (GameObject go in objects.ToArray())
                if (go.transform.parent == null && !go.destroyed) yield return go;
        }

        public static void PressKey(KeyCode key) { keysDown.Add(key); }

        /// <summary>One frame of the given length, without waiting.</summary>
        public static void Step(float deltaTime)
        {
            frame++;
            now += deltaTime;
            Time.deltaTime = deltaTime;
            Time.time = (float)now;
            Frame();
        }

        // Start for the behaviours enabled since, Update, the coroutines due, then Start for those
        // enabled during this frame (their first Update is the next frame's).
        static void Frame()
        {
            List<MonoBehaviour> all = Behaviours();
            StartPending(all);
            foreach (MonoBehaviour mb in all)
                if (mb.enabledCalled && mb.started && !mb.destroyed) Call(mb, "Update");
            foreach (MonoBehaviour mb in all)
                foreach (Coroutine c in mb.coroutines.ToArray())
                    if (mb.coroutines.Contains(c) && c.frame != frame && now >= c.resumeAt - 1e-6) Advance(mb, c);
            StartPending(Behaviours());
            keysDown.Clear();
        }

        static List<MonoBehaviour> Behaviours()
        {
            List<MonoBehaviour> all = new List<MonoBehaviour>();
            foreach (GameObject go in objects.ToArray())
                foreach (Component c in go.components.ToArray())
                    if (c is MonoBehaviour mb) all.Add(mb);
            return all;
        }

        static void StartPending(List<MonoBehaviour> all)
        {
            foreach (MonoBehaviour mb in all)
                if (mb.enabledCalled && !mb.started && !mb.destroyed)
                {
                    mb.started = true;
                    Call(mb, "Start");
                }
        }

        /// <summary>Runs the game for the given seconds at Application.targetFrameRate, paced to the clock.</summary>
        public static void Run(float seconds)
        {
            int fps = Application.targetFrameRate > 0 ? Application.targetFrameRate : 60;
            Stopwatch clock = Stopwatch.StartNew();
            int frames = Math.Max(1, (int)Math.Round(seconds * fps));
            for (int i = 1; i <= frames && !Application.quitRequested; i++)
            {
                Step(1f / fps);
                int ahead = (int)(i * 1000.0 / fps - clock.ElapsedMilliseconds);
                if (ahead > 0) Thread.Sleep(ahead);
            }
        }

        internal static void Advance(MonoBehaviour mb, Coroutine c)
        {
            bool more;
            try { more = c.routine.MoveNext(); }
            catch (Exception e) { Report(e); more = false; }
            if (!more)
            {
                mb.coroutines.Remove(c);
                return;
            }
            // Only a WaitForSeconds delays the next step. Any other yielded value, including a
            // nested IEnumerator or a Coroutine, resumes the routine on the next frame, whereas
            // Unity waits for a nested routine to finish.
            WaitForSeconds wait = c.routine.Current as WaitForSeconds;
            c.resumeAt = wait != null ? now + wait.seconds : 0.0;
            c.frame = frame;
        }

        // Brings every behaviour below go in line with its object's state.
        internal static void Refresh(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour mb) RefreshBehaviour(mb);
            foreach (Transform child in go.transform.children.ToArray()) Refresh(child.gameObject);
        }

        internal static void RefreshBehaviour(MonoBehaviour mb)
        {
            if (!loaded || mb.destroyed) return;
            bool active = mb.gameObject.activeInHierarchy;
            if (active && !mb.awoken)
            {
                mb.awoken = true;
                Call(mb, "Awake");
            }
            bool wanted = mb.awoken && mb.enabled && mb.gameObject.activeInHierarchy;
            if (wanted && !mb.enabledCalled)
            {
                mb.enabledCalled = true;
                Call(mb, "OnEnable");
            }
            else if (!wanted && mb.enabledCalled)
            {
                mb.enabledCalled = false;
                Call(mb, "OnDisable");
            }
            if (!mb.gameObject.activeInHierarchy) mb.coroutines.Clear();
        }

        /// <summary>Calls a parameterless method by name, private ones too; false where there is none.</summary>
        internal static bool Call(MonoBehaviour mb, string methodName)
        {
            Type type = mb.GetType();
            if (!methods.TryGetValue((type, methodName), out MethodInfo m))
            {
                for (Type t = type; m == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    m = t.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                methods[(type, methodName)] = m;
            }
            if (m == null) return false;
            // The method's return value is dropped, so an IEnumerator Start never runs its body in
            // this stub. Unity runs such a Start as a coroutine.
            try { m.Invoke(mb, null); }
            catch (TargetInvocationException e) { Report(e.InnerException); }
            return true;
        }

        public static void Report(Exception e)
        {
            Errors.Add(e);
            Debug.Log(e.ToString());
        }

        internal static T Find<T>() where T : Object
        {
            foreach (GameObject go in objects)
                if (!go.destroyed && go.activeInHierarchy)
                    foreach (Component c in go.components)
                        if (c is T t) return t;
            return null;
        }

        // Instantiate: the hierarchy is copied with its components, and references into it
        // (fields, arrays and button listeners) point at the copies.
        internal static T Clone<T>(T original) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = CopyTree(source, map);
            copy.name = source.name + "(Clone)";
            foreach (Object o in map.Values)
                if (o is MonoBehaviour mb) Remap(mb, map);
            Refresh(copy);
            return (T)map[original];
        }

        static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(source.name);
            go.tag = source.tag;
            go.active = source.active;
            // Only these four transform values are carried over to the copy. Unity's Instantiate
            // copies the source's whole transform state.
            RectTransform from = (RectTransform)source.transform, to = (RectTransform)go.transform;
            to.localPosition = from.localPosition;
            to.localScale = from.localScale;
            to.sizeDelta = from.sizeDelta;
            to.anchoredPosition = from.anchoredPosition;
            map[source] = go;
            map[from] = to;
            foreach (Component c in source.components)
            {
                if (c is Transform) continue;
                Component n = (Component)c.ShallowCopy();
                n.gameObject = go;
                if (n is MonoBehaviour mb)
                {
                    mb.awoken = mb.enabledCalled = mb.started = false;
                    mb.coroutines = new List<Coroutine>();
                }
                go.components.Add(n);
                map[c] = n;
            }
            foreach (Transform child in from.children)
            {
                GameObject c = CopyTree(child.gameObject, map);
                c.transform._parent = to;
                to.children.Add(c.transform);
            }
            return go;
        }

        static void Remap(MonoBehaviour mb, Dictionary<Object, Object> map)
        {
            for (Type t = mb.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object value = f.GetValue(mb);
                    if (value is Object o && map.TryGetValue(o, out Object n))
                        f.SetValue(mb, n);
                    else if (value is Object[] array)
                    {
                        Array copy = (Array)array.Clone();
                        for (int i = 0; i < array.Length; i++)
                            if (array[i] != null && map.TryGetValue(array[i], out Object m)) copy.SetValue(m, i);
                        f.SetValue(mb, copy);
                    }
                    else if (value is Events.UnityEventBase e)
                        f.SetValue(mb, e.Remapped(map));
                }
        }
    }
}

// Stand-in for the Unity engine (UnityEngine): the player loop. Levels are built by the host through
// BuildLevel; each Frame() advances time on a fixed step and runs Awake/OnEnable, Start, Update,
// OnMouseDown/OnMouseDrag, coroutines, Invoke and animation events, then a pending level load.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>
        /// Each Frame adds exactly this to Time.time and sets it as Time.deltaTime, so game time
        /// moves 0.02 s per frame whatever the real pace, unlike Unity, where deltaTime is the
        /// measured length of the last frame.
        /// </summary>
        public const float FrameTime = 0.02f;
        public static string[] Levels = new string[0];
        public static Action<string> BuildLevel;

        static readonly List<GameObject> objects = new List<GameObject>();
        static List<Component> awaiting = new List<Component>();
        static bool loading, makingAsset;
        static string pendingLevel;
        static GameObject dragged;
        internal static int frameCount;

        public static IEnumerable<GameObject> Objects() { return objects.Where(g => !g.destroyed).ToList(); }
        static IEnumerable<MonoBehaviour> Behaviours()
        {
            return Objects().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(b => !b.destroyed).ToList();
        }

        internal static void Register(GameObject g) { if (!makingAsset) objects.Add(g); }

        /// <summary>A blank object that is not in the level, as a prefab or an asset is.</summary>
        public static GameObject CreateAsset(string name)
        {
            makingAsset = true;
            try { return new GameObject(name); } finally { makingAsset = false; }
        }

        internal static void Added(Component c)
        {
            if (c is Transform || !objects.Contains(c.gameObject)) return;
            if (loading) awaiting.Add(c);
            else if (c.gameObject.activeInHierarchy) Wake(c);
        }

        static void Wake(Component c)
        {
            if (c.destroyed || !(c is MonoBehaviour)) return;
            if (awoken.Add(c)) Send(c, "Awake");
            if (!c.destroyed && ((Behaviour)c).enabled && c.gameObject.activeInHierarchy) Send(c, "OnEnable");
        }
        static readonly HashSet<Component> awoken = new HashSet<Component>();

        internal static void ActivationChanged(GameObject g, bool nowActive)
        {
            if (loading) return;
            foreach (var c in g.components.ToList())
            {
                if (nowActive) Wake(c);
                else if (c is MonoBehaviour m)
                {
                    m.StopAllCoroutines();
                    if (m.enabled) Send(m, "OnDisable");
                }
            }
            foreach (var child in g.transform.children.ToList())
                if (child.gameObject.activeSelf) ActivationChanged(child.gameObject, nowActive);
        }

        /// <summary>
        /// Destruction happens at once here: the object compares equal to null straight away and
        /// OnDestroy runs inside this call, whereas Unity's Destroy waits until the end of the
        /// current frame.
        /// </summary>
        internal static void Destroy(Object o)
        {
            if (o == null) return;
            if (o is GameObject g)
            {
                foreach (var child in g.transform.children.ToList()) Destroy(child.gameObject);
                foreach (var c in g.components.ToList()) Destroy(c);
                g.destroyed = true;
                objects.Remove(g);
            }
            else if (o is Component c)
            {
                if (c is MonoBehaviour m) { m.StopAllCoroutines(); if (awoken.Remove(m)) Send(m, "OnDestroy"); }
                c.destroyed = true;
            }
            else o.destroyed = true;
        }

        /// <summary>
        /// Every instance field, private and unserialized ones included, is copied as it stands,
        /// and references to objects inside the source still point at the source; Unity's
        /// Instantiate copies only serialized fields and redirects references within the copied
        /// hierarchy to the new copies.
        /// </summary>
        internal static GameObject Clone(GameObject source, Transform parent)
        {
            var copy = new GameObject(parent == null ? source.name + "(Clone)" : source.name) { active = source.active, tag = source.tag };
            copy.transform.SetParent(parent);
            copy.transform.localPosition = source.transform.localPosition;
            foreach (var c in source.components.Skip(1))
            {
                var made = copy.GetComponent(c.GetType()) ?? copy.AddComponent(c.GetType());
                for (var t = c.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        f.SetValue(made, f.GetValue(c));
            }
            foreach (var child in source.transform.children.ToList()) Clone(child.gameObject, copy.transform);
            return copy;
        }

        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        static MethodInfo Find(Type type, string name, int arguments)
        {
            var key = type.FullName + "." + name + "/" + arguments;
            MethodInfo found;
            if (!methods.TryGetValue(key, out found)) methods[key] = found = Search(type, name, arguments);
            return found;
        }
        static MethodInfo Search(Type type, string name, int arguments)
        {
            for (var t = type; t != null; t = t.BaseType)
            {
                var m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == arguments);
                if (m != null) return m;
            }
            return null;
        }

        /// <summary>Calls a method by name, as Unity's messages, Invoke and animation events do.</summary>
        public static object Call(Component target, string name, params object[] arguments)
        {
            var m = Find(target.GetType(), name, arguments.Length);
            if (m == null) return null;
            try { return m.Invoke(target, arguments); }
            catch (TargetInvocationException e) { Debug.LogError(e.InnerException); return null; }
        }

        internal static void Send(Component target, string message, params object[] arguments)
        {
            var result = Call(target, message, arguments);
            if (result is IEnumerator routine && target is MonoBehaviour m && m.gameObject.activeInHierarchy) m.StartCoroutine(routine);
        }

        /// <summary>Sends a message to every behaviour on the object, as SendMessage and animation events do.</summary>
        public static void SendMessage(GameObject target, string message)
        {
            foreach (var m in target.components.OfType<MonoBehaviour>().ToList()) Send(m, message);
        }

        internal static void Step(MonoBehaviour owner, Coroutine c)
        {
            c.steppedFrame = frameCount;
            if (c.done || !c.routine.MoveNext()) { c.done = true; return; }
            var y = c.routine.Current;
            if (y is IEnumerator nested) y = owner.StartCoroutine(nested);
            if (y is WaitForSeconds w) c.resumeAt = Time.time + w.seconds;
            c.waitingFor = y;
        }

        static bool Ready(Coroutine c)
        {
            if (c.steppedFrame == frameCount) return false;
            if (c.waitingFor is WaitForSeconds) return Time.time >= c.resumeAt - 0.0001f;
            if (c.waitingFor is Coroutine inner) return inner.done;
            return true;
        }

        /// <summary>Loads a level now: the old level's objects go, the host builds the new one, then Awake and OnEnable run.</summary>
        public static void LoadLevel(string name)
        {
            foreach (var g in Objects().Where(g => g.transform.parent == null && !g.keptOnLoad)) Destroy(g);
            Application.loadedLevelName = name;
            Application.loadedLevel = Array.IndexOf(Levels, name);
            loading = true;
            try { if (BuildLevel != null) BuildLevel(name); }
            finally { loading = false; }
            var list = awaiting;
            awaiting = new List<Component>();
            foreach (var c in list) if (!c.destroyed && c.gameObject.activeInHierarchy) Wake(c);
        }

        internal static void RequestLevel(string name) { pendingLevel = name; }

        /// <summary>The application starts afresh: no objects, time zero, nothing pending.</summary>
        public static void Restart()
        {
            foreach (var g in Objects()) Destroy(g);
            pendingLevel = null;
            frameCount = 0;
            Time.time = 0;
        }

        /// <summary>Runs one frame.</summary>
        public static void Frame()
        {
            frameCount++;
            Time.deltaTime = FrameTime;
            Time.time += FrameTime;
            Input.BeginFrame();
            foreach (var b in Behaviours().Where(b => b.enabled && !b.started && !b.destroyed))
            {
                b.started = true;
                Send(b, "Start");
            }
            foreach (var b in Behaviours().Where(b => b.enabled && b.started && !b.destroyed && b.gameObject.activeInHierarchy)) Send(b, "Update");
            MouseEvents();
            foreach (var b in Behaviours())
                foreach (var c in b.coroutines.ToList())
                    if (!c.done && Ready(c)) Step(b, c);
            foreach (var b in Objects().SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList())
            {
                b.coroutines.RemoveAll(c => c.done);
                foreach (var due in b.invokes.Where(i => i.Value <= Time.time + 0.0001f).ToList())
                {
                    b.invokes.Remove(due);
                    if (!b.destroyed) Send(b, due.Key);
                }
            }
            foreach (var a in Objects().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Animation>()).ToList()) a.Advance(FrameTime);
            Input.EndFrame();
            if (pendingLevel != null)
            {
                var name = pendingLevel;
                pendingLevel = null;
                LoadLevel(name);
            }
        }

        /// <summary>
        /// Only OnMouseDown and OnMouseDrag are sent, to the object first hit by a 3D ray from
        /// Camera.main; Unity also sends OnMouseUp, OnMouseEnter, OnMouseOver and OnMouseExit.
        /// </summary>
        static void MouseEvents()
        {
            if (Input.GetMouseButtonDown(0) && Camera.main != null)
            {
                RaycastHit hit;
                dragged = Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit, Mathf.Infinity) ? hit.transform.gameObject : null;
                if (dragged != null) SendMessage(dragged, "OnMouseDown");
            }
            else if (Input.GetMouseButton(0) && dragged != null) SendMessage(dragged, "OnMouseDrag");
            if (!Input.GetMouseButton(0)) dragged = null;
        }

        /// <summary>The application goes to the background (true) or comes back (false).</summary>
        public static void Pause(bool paused)
        {
            foreach (var b in Behaviours()) Send(b, "OnApplicationPause", paused);
        }
    }
}

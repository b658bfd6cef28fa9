// Stand-in for the Unity engine (UnityEngine): the object model (objects, game objects, components,
// transforms, behaviours) with Unity's null semantics for destroyed objects.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        string objectName;
        internal bool destroyed;

        public virtual string name { get { return objectName; } set { objectName = value; } }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
        public static bool operator ==(Object a, Object b) { return IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b); }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !IsNull(o); }
        public override bool Equals(object o) { return ReferenceEquals(this, o); }
        public override int GetHashCode() { return base.GetHashCode(); }
        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        public static void Destroy(Object o) { Engine.Destroy(o); }
        public static void DontDestroyOnLoad(Object o)
        {
            var go = o as GameObject ?? (o as Component)?.gameObject;
            if (go != null) go.transform.root.gameObject.keptOnLoad = true;
        }
        public static Object FindObjectOfType(Type type)
        {
            return Engine.Objects().Where(g => g.activeInHierarchy).SelectMany(g => g.components)
                .FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed);
        }
        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
        /// <summary>
        /// The copy lands at the origin with no rotation, whereas Unity's one-argument Instantiate
        /// keeps the original's position and rotation.
        /// </summary>
        public static Object Instantiate(Object original) { return Instantiate(original, Vector3.zero, Quaternion.identity); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            var source = original as GameObject ?? ((Component)original).gameObject;
            var copy = Engine.Clone(source, null);
            copy.transform.position = position;
            copy.transform.eulerAngles = rotation.eulerAngles;
            return original is Component ? copy.GetComponent(original.GetType()) : copy;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true, keptOnLoad;
        public string tag = "Untagged";

        public GameObject(string name)
        {
            this.name = name;
            AddComponent<Transform>();
            Engine.Register(this);
        }

        public Transform transform { get { return (Transform)components[0]; } }
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy { get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

        public void SetActive(bool value)
        {
            if (active == value) return;
            bool before = activeInHierarchy;
            active = value;
            if (before != activeInHierarchy) Engine.ActivationChanged(this, !before);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            foreach (RequireComponent need in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(need.type) == null) AddComponent(need.type);
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            Engine.Added(c);
            return c;
        }
        public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }
        public Component GetComponent(Type type) { return components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed); }
        public T[] GetComponents<T>() where T : Component { return components.OfType<T>().Where(c => !c.destroyed).ToArray(); }

        public Collider collider { get { return GetComponent<Collider>(); } }
        public Collider2D collider2D { get { return GetComponent<Collider2D>(); } }
        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public Animation animation { get { return GetComponent<Animation>(); } }

        /// <summary>
        /// The name is matched whole against every active object, so a path such as "Parent/Child"
        /// finds nothing here, while Unity's GameObject.Find accepts such paths.
        /// </summary>
        public static GameObject Find(string name) { return Engine.Objects().FirstOrDefault(g => g.name == name && g.activeInHierarchy); }

        public override string ToString() { return name + " (UnityEngine.GameObject)"; }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

        public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }

        public Collider collider { get { return gameObject.collider; } }
        public Collider2D collider2D { get { return gameObject.collider2D; } }
        public Renderer renderer { get { return gameObject.renderer; } }
        public Animation animation { get { return gameObject.animation; } }
        public Camera camera { get { return GetComponent<Camera>(); } }
    }

    public class Transform : Component
    {
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition;
        public Vector3 eulerAngles;

        public Transform parent
        {
            get { return parentTransform; }
            set { var world = position; SetParent(value); position = world; }
        }
        public void SetParent(Transform newParent)
        {
            bool before = gameObject.activeInHierarchy;
            if (parentTransform != null) parentTransform.children.Remove(this);
            parentTransform = newParent;
            if (newParent != null) newParent.children.Add(this);
            if (before != gameObject.activeInHierarchy) Engine.ActivationChanged(gameObject, !before);
        }
        public Transform root { get { return parentTransform == null ? this : parentTransform.root; } }
        /// <summary>
        /// World position is only the sum of the parents' local positions: a parent's rotation and
        /// scale are ignored, and eulerAngles is a plain field that does not turn the children,
        /// unlike Unity's transforms.
        /// </summary>
        public Vector3 position
        {
            get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
            set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
        }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;
        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                if (gameObject.activeInHierarchy && this is MonoBehaviour) Engine.Send(this, value ? "OnEnable" : "OnDisable");
            }
        }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal IEnumerator routine;
        internal object waitingFor;
        internal float resumeAt;
        internal int steppedFrame;
        internal bool done;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;
        internal readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal readonly List<KeyValuePair<string, float>> invokes = new List<KeyValuePair<string, float>>();

        public Coroutine StartCoroutine(string methodName) { return StartCoroutine((IEnumerator)Engine.Call(this, methodName)); }
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { routine = routine };
            coroutines.Add(c);
            Engine.Step(this, c);
            return c;
        }
        public void StopCoroutine(IEnumerator routine) { foreach (var c in coroutines.Where(c => c.routine == routine)) c.done = true; }
        public void StopAllCoroutines() { foreach (var c in coroutines) c.done = true; }

        public void Invoke(string methodName, float time) { invokes.Add(new KeyValuePair<string, float>(methodName, Time.time + time)); }

        public static void print(object message) { Debug.Log(message); }
    }
}

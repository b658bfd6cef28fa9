// Stand-in for the Unity engine (UnityEngine): renderers, colliders, cameras and ray casts, animation,
// audio, input, levels, PlayerPrefs and resources, as far as the game calls them.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Imitates the parts of UnityEngine the game calls. Hits are found by scanning
    /// Engine.Objects() for active objects with enabled box colliders, and the camera maps screen
    /// and world points orthographically. Animations fire their clip events as Advance moves their
    /// time. Input is one pointer that the host sets with SetPointer and that BeginFrame and
    /// EndFrame turn into per-frame presses, lifts and touch phases.
    /// </summary>
    public class Renderer : Component
    {
        public bool enabled = true;
    }

    public class MeshRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class Sprite : Object
    {
        public Sprite(string name) { this.name = name; }
    }

    /// <summary>A box around the object's position; size and center in world units.</summary>
    public class Collider : Component
    {
        public bool enabled = true;
        public Vector3 size = Vector3.one;
        public Vector3 center;
        /// <summary>
        /// Tests a box aligned with the axes around position plus center and ignores rotation and
        /// scale, whereas Unity's BoxCollider turns and scales with its transform.
        /// </summary>
        internal bool Contains(Vector2 p)
        {
            var c = transform.position + center;
            return Math.Abs(p.x - c.x) <= size.x / 2 && Math.Abs(p.y - c.y) <= size.y / 2;
        }
    }

    public class BoxCollider : Collider { }

    public class Collider2D : Component
    {
        public bool enabled = true;
        public Vector2 size = new Vector2(1, 1);
        internal bool Contains(Vector2 p)
        {
            var c = transform.position;
            return Math.Abs(p.x - c.x) <= size.x / 2 && Math.Abs(p.y - c.y) <= size.y / 2;
        }
    }

    public class BoxCollider2D : Collider2D { }

    public struct RaycastHit
    {
        public Collider collider;
        public Transform transform { get { return collider == null ? null : collider.transform; } }
    }

    public static class Physics
    {
        /// <summary>The front-most (lowest z) enabled collider of an active object under the ray.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hit, float distance)
        {
            // The distance argument is ignored, so any collider at or in front of the ray's origin
            // counts, whereas Unity reports only hits within that distance.
            hit = new RaycastHit
            {
                collider = Engine.Objects().Where(g => g.activeInHierarchy).Select(g => g.GetComponent<Collider>())
                    .Where(c => c != null && c.enabled && c.transform.position.z >= ray.origin.z && c.Contains(ray.origin))
                    .OrderBy(c => c.transform.position.z).FirstOrDefault()
            };
            return hit.collider != null;
        }
    }

    public static class Physics2D
    {
        public static Collider2D OverlapPoint(Vector2 point)
        {
            return Engine.Objects().Where(g => g.activeInHierarchy).Select(g => g.GetComponent<Collider2D>())
                .Where(c => c != null && c.enabled && c.Contains(point))
                .OrderBy(c => c.transform.position.z).FirstOrDefault();
        }
    }

    /// <summary>An orthographic camera looking along +z; orthographicSize is half the screen height in world units.</summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 4.8f;

        public static Camera main
        {
            get
            {
                return Engine.Objects().Where(g => g.activeInHierarchy && g.tag == "MainCamera")
                    .Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);
            }
        }

        float UnitsPerPixel { get { return orthographicSize * 2 / Screen.height; } }

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            var c = transform.position;
            return new Vector3(c.x + (p.x - Screen.width / 2f) * UnitsPerPixel, c.y + (p.y - Screen.height / 2f) * UnitsPerPixel, c.z + p.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 w)
        {
            var c = transform.position;
            return new Vector3((w.x - c.x) / UnitsPerPixel + Screen.width / 2f, (w.y - c.y) / UnitsPerPixel + Screen.height / 2f, w.z - c.z);
        }

        public Ray ScreenPointToRay(Vector3 p) { return new Ray(ScreenToWorldPoint(new Vector3(p.x, p.y, 0)), Vector3.forward); }
    }

    public class AnimationEvent
    {
        public float time;
        public string functionName;
    }

    public class AnimationClip : Object
    {
        public float length;
        internal readonly List<AnimationEvent> events = new List<AnimationEvent>();
        public void AddEvent(AnimationEvent e) { events.Add(e); }
    }

    /// <summary>Plays its clips in time; a clip's events call the named method on the object's behaviours.</summary>
    public class Animation : Behaviour
    {
        public AnimationClip clip;
        readonly Dictionary<string, AnimationClip> clips = new Dictionary<string, AnimationClip>();
        AnimationClip playing;
        float playedTime;

        public void AddClip(AnimationClip added, string newName)
        {
            added.name = newName;
            clips[newName] = added;
            if (clip == null) clip = added;
        }
        public bool isPlaying { get { return playing != null; } }
        public bool IsPlaying(string clipName) { return playing != null && playing.name == clipName; }
        public bool Play() { return Play(clip); }
        public bool Play(string clipName) { AnimationClip c; return clips.TryGetValue(clipName, out c) && Play(c); }
        bool Play(AnimationClip c)
        {
            if (c == null) return false;
            playing = c;
            playedTime = 0;
            return true;
        }

        internal void Advance(float delta)
        {
            if (playing == null || !enabled) return;
            var from = playedTime;
            playedTime += delta;
            var current = playing;
            foreach (var e in current.events.Where(e => e.time >= from && e.time < playedTime).ToList())
                Engine.SendMessage(gameObject, e.functionName);
            if (playing == current && playedTime >= current.length) playing = null;
        }
    }

    public class AudioClip : Object
    {
        public AudioClip(string name) { this.name = name; }
    }

    /// <summary>Plays nothing: prints the clip it would play.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1;
        public bool isPlaying { get; private set; }
        public void Play()
        {
            isPlaying = clip != null;
            if (clip != null) Console.WriteLine("[sound] " + clip.name + (volume == 0 ? " (muted)" : ""));
        }
        public void Stop() { isPlaying = false; }
        public void Pause() { isPlaying = false; }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public TouchPhase phase;
    }

    /// <summary>One finger (also the mouse): the host moves it and presses or lifts it; a frame reads the change.</summary>
    public static class Input
    {
        static bool held, heldBefore, lifted;
        static Vector3 pointer, pointerBefore;
        public static Vector3 mousePosition { get; private set; }
        public static Vector3 acceleration { get; set; }

        /// <summary>Host: puts the finger at a screen point, pressed or not.</summary>
        public static void SetPointer(Vector3 position, bool pressed) { pointer = position; held = pressed; }

        internal static void BeginFrame() { mousePosition = pointer; lifted = heldBefore && !held; }
        internal static void EndFrame() { heldBefore = held; pointerBefore = pointer; }

        /// <summary>
        /// Only button 0 is ever reported, so the right and middle buttons read as never pressed,
        /// unlike Unity.
        /// </summary>
        public static bool GetMouseButtonDown(int button) { return button == 0 && held && !heldBefore; }
        public static bool GetMouseButton(int button) { return button == 0 && held; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && lifted; }
        public static int touchCount { get { return held || lifted ? 1 : 0; } }
        public static Touch[] touches { get { return touchCount == 0 ? new Touch[0] : new[] { GetTouch(0) }; } }
        public static Touch GetTouch(int index)
        {
            var phase = !heldBefore ? TouchPhase.Began : lifted ? TouchPhase.Ended : pointer == pointerBefore ? TouchPhase.Stationary : TouchPhase.Moved;
            return new Touch { fingerId = index, position = pointer, phase = phase };
        }
    }

    public static class Application
    {
        public static string loadedLevelName { get; internal set; }
        public static int loadedLevel { get; internal set; }

        public static void LoadLevel(string name)
        {
            if (Array.IndexOf(Engine.Levels, name) < 0)
                Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
            else Engine.RequestLevel(name);
        }
        public static void LoadLevel(int index)
        {
            if (index < 0 || index >= Engine.Levels.Length) Debug.LogError("Level " + index + " couldn't be loaded because it has not been added to the build settings.");
            else Engine.RequestLevel(Engine.Levels[index]);
        }
        public static void OpenURL(string url) { Console.WriteLine("[open url] " + url); }
    }

    /// <summary>Kept in memory for the running process.</summary>
    public static class PlayerPrefs
    {
        /// <summary>
        /// Values are lost when the process ends, whereas Unity saves PlayerPrefs so they last
        /// between runs.
        /// </summary>
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        static T Get<T>(string key, T defaultValue) { object v; return values.TryGetValue(key, out v) && v is T ? (T)v : defaultValue; }

        public static string GetString(string key, string defaultValue = "") { return Get(key, defaultValue); }
        public static int GetInt(string key, int defaultValue = 0) { return Get(key, defaultValue); }
        public static float GetFloat(string key, float defaultValue = 0) { return Get(key, defaultValue); }
        public static void SetString(string key, string value) { values[key] = value; }
        public static void SetInt(string key, int value) { values[key] = value; }
        public static void SetFloat(string key, float value) { values[key] = value; }
        public static void DeleteAll() { values.Clear(); }
    }

    public static class Resources
    {
        /// <summary>A blank placeholder object with the asset's name.</summary>
        public static Object Load(string path) { return Engine.CreateAsset(path); }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject { return (T)Activator.CreateInstance(typeof(T), true); }
    }
}

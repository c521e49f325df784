// Stand-in for the Unity engine (UnityEngine and UnityEngine.UI): plain objects, the frame loop, scenes, PlayerPrefs
// in memory and the few services these scripts call. Nothing is drawn: what the player would see or feel outside the
// scene is written to standard output. The host (example/) registers the scenes and drives it through Engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// The host's side of the engine: it launches the game with its scenes in build order, runs frames and reports
    /// the contacts and keys that physics and the player would.
    /// </summary>
    public static class Engine
    {
        /// <summary>One frame of unscaled time, in seconds.</summary>
        public const float Frame = 0.02f;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly List<(GameObject a, GameObject b)> contacts = new List<(GameObject, GameObject)>();
        static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        static (string name, Action build)[] scenes = { };
        internal static int pending = -1;
        internal static AsyncOperation loading;

        public static bool HasQuit { get; internal set; }

        public static IEnumerable<GameObject> Objects => objects;

        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public float wait;
        }

        /// <summary>Starts the game afresh, as a new install would, and loads the first scene.</summary>
        public static void Launch(params (string name, Action build)[] buildOrder)
        {
            foreach (var o in objects.ToArray()) Object.Destroy(o);
            routines.Clear();
            contacts.Clear();
            keys.Clear();
            PlayerPrefs.prefs.Clear();
            Time.timeScale = 1;
            AudioListener.pause = HasQuit = false;
            loading = null;
            scenes = buildOrder;
            Load(0);
        }

        internal static int Index(string scene) => Array.FindIndex(scenes, s => s.name == scene);

        /// <summary>Holds the key down during the next frame.</summary>
        public static void Hold(KeyCode key) => keys.Add(key);

        internal static bool Held(KeyCode key) => keys.Contains(key);

        /// <summary>a and b touch from now on: both get OnCollisionStay every frame while time runs.</summary>
        public static void Touch(GameObject a, GameObject b) => contacts.Add((a, b));

        public static void Leave(GameObject a, GameObject b)
        {
            if (contacts.Remove((a, b)) || contacts.Remove((b, a)))
                Both(a, b, "OnCollisionExit", o => new Collision { gameObject = o });
        }

        /// <summary>a enters b's trigger.</summary>
        public static void Enter(GameObject a, GameObject b) => Both(a, b, "OnTriggerEnter", o => new Collider { gameObject = o });

        static void Both(GameObject a, GameObject b, string message, Func<GameObject, object> other)
        {
            a.SendMessage(message, other(b));
            b.SendMessage(message, other(a));
        }

        /// <summary>One frame: Start where due, contacts, Update, coroutines, then a scene switch if one is due.</summary>
        public static void Step()
        {
            // Every frame lasts the fixed Frame times timeScale, unlike Unity, whose frame time
            // varies from frame to frame.
            Time.deltaTime = Frame * Time.timeScale;
            // A frame here never calls OnEnable, FixedUpdate or LateUpdate, all of which Unity
            // does.
            foreach (var script in Scripts())
                if (Live(script) && script.enabled && !script.started)
                {
                    // A script whose object became active after the scene load is woken only here,
                    // just before its Start, whereas Unity runs Awake as soon as SetActive(true)
                    // is called.
                    Awake(script);
                    script.started = true;
                    if (Live(script)) Call(script, "Start");
                }
            if (Time.timeScale > 0)
                foreach (var (a, b) in contacts.ToArray())
                    Both(a, b, "OnCollisionStay", o => new Collision { gameObject = o });
            foreach (var script in Scripts())
                if (Live(script) && script.enabled && script.started) Call(script, "Update");
            foreach (var routine in routines.ToArray())
                if (!Live(routine.owner)) routines.Remove(routine);
                else if ((routine.wait -= Time.deltaTime) <= 0)
                {
                    routines.Remove(routine);
                    Run(routine.owner, routine.body);
                }
            keys.Clear();
            if (loading != null && (loading.progress += 0.25f) >= 1)
            {
                loading.isDone = true;
                pending = loading.scene;
                loading = null;
            }
            if (pending >= 0) Load(pending);
        }

        /// <summary>Destroys all but the objects kept on load, builds the scene and wakes its active scripts.</summary>
        static void Load(int index)
        {
            pending = -1;
            foreach (var o in objects.ToArray())
                if (!o.transform.root.gameObject.kept) Object.Destroy(o);
            contacts.RemoveAll(c => c.a == null || c.b == null);
            int first = objects.Count;
            Application.loadedLevel = index;
            scenes[index].build();
            Console.WriteLine("Scene loaded: " + scenes[index].name);
            foreach (var script in Scripts(first))
                if (Live(script)) Awake(script);
        }

        static List<MonoBehaviour> Scripts(int first = 0) =>
            objects.Skip(first).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();

        static bool Live(MonoBehaviour script) => script != null && script.gameObject.activeInHierarchy;

        static void Awake(MonoBehaviour script)
        {
            if (script.awoken) return;
            script.awoken = true;
            Call(script, "Awake");
        }

        /// <summary>Runs a coroutine up to its next yield; a WaitForSeconds holds it for that much scaled time.</summary>
        internal static void Run(MonoBehaviour owner, IEnumerator body)
        {
            if (body.MoveNext())
                routines.Add(new Routine { owner = owner, body = body, wait = (body.Current as WaitForSeconds)?.seconds ?? 0 });
        }

        internal static void Call(MonoBehaviour script, string method, object value = null)
        {
            var found = script.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            found?.Invoke(script, found.GetParameters().Length == 0 ? null : new[] { value });
        }
    }

    public class Object
    {
        public string name;
        internal bool destroyed;

        /// <summary>As in Unity, a destroyed object equals null.</summary>
        public static bool operator ==(Object a, Object b) =>
            a is null || a.destroyed ? b is null || b.destroyed : ReferenceEquals(a, b);

        public static bool operator !=(Object a, Object b) => !(a == b);

        public override bool Equals(object other) => ReferenceEquals(this, other);

        public override int GetHashCode() => base.GetHashCode();

        public static void Destroy(Object target)
        {
            if (target == null) return;
            // Takes effect at once, unlike Unity, which delays destruction to the end of the
            // frame: the object equals null and leaves Engine.objects straight away.
            target.destroyed = true;
            if (target is Component component)
            {
                component.gameObject.components.Remove(component);
                return;
            }
            var o = (GameObject)target;
            foreach (var child in o.transform.children.ToArray()) Destroy(child.gameObject);
            o.transform.parent?.children.Remove(o.transform);
            foreach (var c in o.components) c.destroyed = true;
            Engine.objects.Remove(o);
        }

        /// <summary>
        /// Accepts a GameObject only: a component passed here throws InvalidCastException, whereas
        /// Unity keeps that component's object.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) => ((GameObject)target).kept = true;
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public readonly Transform transform;
        internal readonly List<Component> components = new List<Component>();
        internal bool kept;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public bool activeSelf { get; private set; } = true;

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// Only sets the flag: unlike Unity, no OnEnable or OnDisable is sent.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;

        /// <summary>Finds it on inactive objects too.</summary>
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        /// <summary>Active objects only.</summary>
        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);

        /// <summary>Calls the method, private ones too, on each script of this object, with value if it takes one.</summary>
        public void SendMessage(string methodName, object value = null)
        {
            // A script without the method is passed over silently, unlike Unity's default
            // SendMessage, which logs an error when no script receives the message.
            foreach (var script in GetComponents<MonoBehaviour>()) Engine.Call(script, methodName, value);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public void StartCoroutine(IEnumerator routine) => Engine.Run(this, routine);
    }

    /// <summary>Parents' rotation and scale are left out: a child's world position is its parent's plus its own.</summary>
    public class Transform : Component
    {
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition, eulerAngles, localScale = new Vector3(1, 1, 1);

        public Vector3 position
        {
            get => parentTransform == null ? localPosition : parentTransform.position + localPosition;
            set => localPosition = parentTransform == null ? value : value - parentTransform.position;
        }

        /// <summary>Keeps the world position; this transform itself or one below it is refused.</summary>
        public Transform parent
        {
            get => parentTransform;
            set
            {
                for (var t = value; t != null; t = t.parentTransform)
                    if (t == this) return;
                var world = position;
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
                position = world;
            }
        }

        public Transform root => parentTransform == null ? this : parentTransform.root;

        public int childCount => children.Count;

        public Transform GetChild(int index) => children[index];

        public void Rotate(Vector3 eulers) => eulerAngles = eulerAngles + eulers;
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public float magnitude => MathF.Sqrt(x * x + y * y + z * z);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);

        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);

        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

        public override string ToString() => $"({x:0.##}, {y:0.##}, {z:0.##})";
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public override string ToString() => $"RGBA({r:0.##}, {g:0.##}, {b:0.##}, {a:0.##})";
    }

    public struct Rect
    {
        public float x, y, width, height;

        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }

        public override string ToString() => $"(x:{x:0.##}, y:{y:0.##}, width:{width:0.##}, height:{height:0.##})";
    }

    public class Collider : Component { }

    public class Collision
    {
        public GameObject gameObject { get; internal set; }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class AsyncOperation
    {
        internal int scene;

        public float progress { get; internal set; }

        public bool isDone { get; internal set; }
    }

    public static class Application
    {
        public static int loadedLevel { get; internal set; }

        /// <summary>The switch comes at the end of the frame.</summary>
        public static void LoadLevel(string name) => Engine.pending = Engine.Index(name);

        public static void LoadLevel(int index) => Engine.pending = index;

        /// <summary>Its progress rises a quarter a frame; at the full the scene switches.</summary>
        public static AsyncOperation LoadLevelAsync(string name) => Engine.loading = new AsyncOperation { scene = Engine.Index(name) };

        public static void OpenURL(string url) => Console.WriteLine("Open URL: " + url);

        public static void Quit()
        {
            Engine.HasQuit = true;
            Console.WriteLine("Application quit");
        }
    }

    /// <summary>Kept in memory; a missing key, or one stored as another type, reads 0.</summary>
    public static class PlayerPrefs
    {
        internal static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();

        public static int GetInt(string key) => prefs.TryGetValue(key, out var v) && v is int i ? i : 0;

        public static void SetInt(string key, int value) => prefs[key] = value;

        public static float GetFloat(string key) => prefs.TryGetValue(key, out var v) && v is float f ? f : 0;

        public static void SetFloat(string key, float value) => prefs[key] = value;
    }

    public static class Time
    {
        public static float timeScale = 1;

        public static float deltaTime { get; internal set; }
    }

    public static class AudioListener
    {
        public static bool pause;
    }

    public enum ScreenOrientation { Portrait, LandscapeLeft }

    public static class Screen
    {
        public static ScreenOrientation orientation;
    }

    public enum KeyCode { None, Escape }

    public static class Input
    {
        public static bool GetKey(KeyCode key) => Engine.Held(key);
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        /// <summary>
        /// Max itself is never returned here, while Unity's float Range includes it.
        /// </summary>
        public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
    }

    public static class Mathf
    {
        public static int FloorToInt(float f) => (int)MathF.Floor(f);
    }

    public static class Handheld
    {
        public static void Vibrate() => Console.WriteLine("Vibrate");
    }

    public class HideInInspector : Attribute { }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    public class SpaceAttribute : Attribute
    {
        public SpaceAttribute(float height) { }
    }
}

namespace UnityEngine.UI
{
    public class Image : MonoBehaviour
    {
        float fill = 1;

        /// <summary>Kept within 0 to 1.</summary>
        public float fillAmount
        {
            get => fill;
            set => fill = Math.Clamp(value, 0, 1);
        }
    }
}

// Stand-in for the Unity engine, not Unity: only the members that the game's scripts call, and
// the frame loop, scene loading and input state (Engine) that a host needs to run them.
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        static bool Dead(Object o) => o is null || o.destroyed;
        public static bool operator ==(Object a, Object b) => Dead(a) ? Dead(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !Dead(o);
        public override bool Equals(object o) => base.Equals(o);
        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => name + " (" + GetType().FullName + ")";

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            GameObject copy = Engine.Copy(original, null);
            copy.name = original.name + "(Clone)";
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            if (copy.activeInHierarchy) Engine.Activate(copy, true);
            return copy;
        }

        /// <summary>
        /// Takes only a GameObject and no delay; Unity's Destroy also takes components and assets
        /// and an optional delay.
        /// </summary>
        public static void Destroy(GameObject obj) => Engine.dying.Add(obj);
        public static void DontDestroyOnLoad(GameObject target) => target.kept = true;
    }

    public class GameObject : Object
    {
        internal readonly List<Component> comps = new List<Component>();
        internal bool self = true, kept;
        /// <summary>
        /// Any string is accepted, while Unity throws when the tag is not defined in the project.
        /// </summary>
        public string tag = "Untagged";
        public Transform transform { get; }

        public GameObject(string name = "GameObject")
        {
            this.name = name;
            transform = new Transform();
            Attach(transform);
            Engine.roots.Add(this);
        }

        public GameObject gameObject => this;
        public bool activeSelf => self;
        public bool activeInHierarchy => self && !destroyed && (transform.parentT is null || transform.parentT.gameObject.activeInHierarchy);
        public bool active { get => self; set => SetActive(value); }

        public void SetActive(bool value)
        {
            if (self == value) return;
            bool was = activeInHierarchy;
            self = value;
            if (!Engine.loading && was != activeInHierarchy) Engine.Activate(this, value);
        }

        public T GetComponent<T>() => comps.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T();
            Attach(c);
            if (!Engine.loading && activeInHierarchy && c is MonoBehaviour b) Engine.Enable(b, true);
            return c;
        }

        internal void Attach(Component c)
        {
            c.go = this;
            c.name = name;
            comps.Add(c);
            Engine.all.Add(c);
        }

        /// <summary>Calls the named method, with the value where it takes one, on each script.</summary>
        public void SendMessage(string methodName, object value = null)
        {
            // A method that no script has is skipped silently; Unity's SendMessage by default logs
            // an error when no receiver is found.
            foreach (Component c in comps.ToArray())
                if (c is MonoBehaviour) Engine.Call(c, methodName, value);
        }

        /// <summary>
        /// The whole name is compared; in Unity, a name with '/' is read as a hierarchy path.
        /// </summary>
        public static GameObject Find(string name) => Engine.Objects().FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        public static GameObject FindGameObjectWithTag(string tag) => Engine.Objects().FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);
    }

    public class Component : Object
    {
        internal GameObject go;
        internal bool awoken, started;
        public GameObject gameObject => go;
        public Transform transform => go.transform;
        public T GetComponent<T>() => go.GetComponent<T>();

        public T[] GetComponentsInChildren<T>(bool includeInactive) =>
            Engine.Tree(go).Where(g => includeInactive || g.activeInHierarchy).SelectMany(g => g.comps.OfType<T>()).ToArray();

        internal Component Clone()
        {
            Component c = (Component)MemberwiseClone();
            c.awoken = c.started = false;
            return c;
        }

        internal virtual void Tick(float dt) { }
    }

    public class Transform : Component
    {
        internal Transform parentT;
        internal readonly List<GameObject> children = new List<GameObject>();
        /// <summary>
        /// A plain field: moving a parent leaves its children where they are, while in Unity
        /// children move with their parent.
        /// </summary>
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;
        public Transform parent => parentT;
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index].transform;
        public Transform Find(string n) => children.FirstOrDefault(c => c.name == n)?.transform;

        public void SetParent(Transform p)
        {
            (parentT is null ? Engine.roots : parentT.children).Remove(gameObject);
            parentT = p;
            (p is null ? Engine.roots : p.children).Add(gameObject);
        }
    }

    public class Behaviour : Component
    {
        bool on = true;
        public bool isActiveAndEnabled => on && go.activeInHierarchy;
        public bool enabled
        {
            get => on;
            set
            {
                if (on == value) return;
                on = value;
                if (awoken && go.activeInHierarchy) Engine.Call(this, value ? "OnEnable" : "OnDisable");
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public static void print(object message) => Console.WriteLine(message);
        public void Invoke(string methodName, float time) => Engine.invokes.Add(new Engine.Later { b = this, m = methodName, t = time });
    }

    /// <summary>The host's side of the stand-in: the frame loop, scene loading and input state.</summary>
    public static class Engine
    {
        internal class Later { public MonoBehaviour b; public string m; public float t; }
        internal static readonly List<GameObject> roots = new List<GameObject>(), dying = new List<GameObject>();
        internal static readonly List<Component> all = new List<Component>();
        internal static readonly List<Later> invokes = new List<Later>();
        internal static readonly List<Action> nextFrame = new List<Action>();
        internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        internal static readonly HashSet<string> buttons = new HashSet<string>();
        internal static bool loading;
        internal static int pendingLoad = -1;
        public static bool quit;

        public static void PressKey(KeyCode key) => keys.Add(key);
        public static void ReleaseButton(string name) => buttons.Add(name);
        public static void NextFrame(Action a) => nextFrame.Add(a);
        public static IEnumerable<GameObject> Objects() => roots.ToArray().SelectMany(Tree);
        internal static IEnumerable<GameObject> Tree(GameObject g) => new[] { g }.Concat(g.transform.children.ToArray().SelectMany(Tree));

        public static void Reset()
        {
            roots.Clear(); dying.Clear(); all.Clear(); invokes.Clear(); nextFrame.Clear(); keys.Clear(); buttons.Clear();
            pendingLoad = -1; quit = false;
            Time.timeScale = 1;
            PlayerPrefs.DeleteAll();
        }

        /// <summary>Builds the scene of the build index; its objects wake once all are in place, and
        /// those destroyed while waking never start.</summary>
        public static void Load(int index)
        {
            Application.loadedLevel = index;
            int first = roots.Count;
            loading = true;
            try { SceneManagement.SceneManager.Builder(index); }
            finally { loading = false; }
            foreach (GameObject g in roots.Skip(first).ToArray())
                if (g.self) Activate(g, true);
            Bury();
        }

        public static void Step(float seconds)
        {
            Time.deltaTime = seconds * Time.timeScale;
            Action[] messages = nextFrame.ToArray();
            nextFrame.Clear();
            foreach (Action a in messages) Safely(a);
            foreach (Component c in all.ToArray())
                if (c is MonoBehaviour b && !b.started && !b.destroyed && b.isActiveAndEnabled) { b.started = true; Call(b, "Start"); }
            foreach (Component c in all.ToArray())
                if (c is MonoBehaviour b && b.started && !b.destroyed && b.isActiveAndEnabled) Call(b, "Update");
            foreach (Component c in all.ToArray())
                if (!c.destroyed && c.go.activeInHierarchy) c.Tick(Time.deltaTime);
            if (Time.deltaTime > 0)
                foreach (Later l in invokes.ToArray())
                    if ((l.t -= Time.deltaTime) <= 0 && invokes.Remove(l)) Call(l.b, l.m);
            keys.Clear();
            buttons.Clear();
            Bury();
            if (pendingLoad >= 0)
            {
                int index = pendingLoad;
                pendingLoad = -1;
                foreach (GameObject g in roots.ToArray())
                    if (!g.kept) Kill(g);
                Load(index);
            }
            all.RemoveAll(c => c.destroyed);
        }

        static void Bury()
        {
            GameObject[] gone = dying.ToArray();
            dying.Clear();
            foreach (GameObject g in gone) Kill(g);
        }

        static void Kill(GameObject g)
        {
            if (g.destroyed) return;
            foreach (GameObject x in Tree(g).ToArray())
            {
                x.destroyed = true;
                foreach (Component c in x.comps) c.destroyed = true;
            }
            invokes.RemoveAll(l => l.b.destroyed);
            (g.transform.parentT is null ? roots : g.transform.parentT.children).Remove(g);
        }

        internal static GameObject Copy(GameObject o, Transform parent)
        {
            GameObject g = new GameObject(o.name) { tag = o.tag, self = o.self };
            g.transform.SetParent(parent);
            g.transform.position = o.transform.position;
            g.transform.rotation = o.transform.rotation;
            foreach (Component c in o.comps.Skip(1)) g.Attach(c.Clone());
            foreach (GameObject child in o.transform.children) Copy(child, g.transform);
            return g;
        }

        internal static void Activate(GameObject g, bool on)
        {
            foreach (Component c in g.comps.ToArray())
                if (c is MonoBehaviour b) Enable(b, on);
            foreach (GameObject child in g.transform.children.ToArray())
                if (child.self) Activate(child, on);
        }

        internal static void Enable(MonoBehaviour b, bool on)
        {
            if (on && !b.awoken)
            {
                b.awoken = true;
                Call(b, "Awake");
            }
            if (b.awoken && b.enabled) Call(b, on ? "OnEnable" : "OnDisable");
        }

        internal static void Call(object target, string method, object arg = null)
        {
            MethodInfo m = target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).FirstOrDefault(x => x.Name == method);
            if (m != null) Safely(() => m.Invoke(target, m.GetParameters().Length == 0 ? null : new[] { arg }));
        }

        /// <summary>Runs game code; an exception is printed, and the frame goes on.</summary>
        public static void Safely(Action a)
        {
            try { a?.Invoke(); }
            catch (Exception e)
            {
                if (e is TargetInvocationException t) e = t.InnerException;
                Console.WriteLine(e.GetType().Name + ": " + e.Message + " " + e.StackTrace?.Split('\n')[0].Trim());
            }
        }
    }

    public static class Time
    {
        public static float deltaTime;
        public static float timeScale = 1;
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Ints only, kept in memory for this run; Unity's PlayerPrefs also keeps floats and
        /// strings and saves them on the device.
        /// </summary>
        static readonly Dictionary<string, int> ints = new Dictionary<string, int>();
        public static int GetInt(string key, int defaultValue = 0) => ints.TryGetValue(key, out int v) ? v : defaultValue;
        public static void SetInt(string key, int value) => ints[key] = value;
        public static void DeleteAll() => ints.Clear();
    }

    public static class Random
    {
        static readonly System.Random r = new System.Random();
        public static int Range(int min, int max) => r.Next(min, max);
        public static int RandomRange(int min, int max) => Range(min, max);
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero => default;
        public float magnitude => MathF.Sqrt(x * x + y * y + z * z);
        public Vector3 normalized => Normalize(this);
        public static Vector3 Normalize(Vector3 v) => v.magnitude > 1e-5f ? (1 / v.magnitude) * v : zero;
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(float d, Vector3 v) => new Vector3(d * v.x, d * v.y, d * v.z);
        public static Vector3 operator *(Vector3 v, float d) => d * v;
    }

    public struct Quaternion
    {
        public float x, y, z, w;
        public static Quaternion identity => new Quaternion { w = 1 };

        /// <summary>Turns +z toward forward: yaw about y, then pitch about x.</summary>
        public static Quaternion LookRotation(Vector3 forward)
        {
            Vector3 f = forward.normalized;
            if (f.magnitude == 0) return identity;
            float yaw = MathF.Atan2(f.x, f.z) / 2, pitch = -MathF.Asin(f.y) / 2;
            return new Quaternion
            {
                x = MathF.Cos(yaw) * MathF.Sin(pitch), y = MathF.Sin(yaw) * MathF.Cos(pitch),
                z = -MathF.Sin(yaw) * MathF.Sin(pitch), w = MathF.Cos(yaw) * MathF.Cos(pitch)
            };
        }
    }

    /// <summary>
    /// Only Escape is defined, so the key command accepts no other name; Unity's KeyCode lists
    /// every key.
    /// </summary>
    public enum KeyCode { Escape }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) => Engine.keys.Contains(key);
        public static bool GetButtonUp(string buttonName) => Engine.buttons.Contains(buttonName);
    }

    public static class Application
    {
        public static int loadedLevel { get; internal set; }
        public static void LoadLevel(int index) => Engine.pendingLoad = index;
        /// <summary>
        /// Prints the address instead of opening it.
        /// </summary>
        public static void OpenURL(string url) => Console.WriteLine("OpenURL " + url);

        public static void Quit()
        {
            // Unity's Quit shuts the player down; here the flag only stops the host's loop, and
            // the rest of the frame still runs.
            Console.WriteLine("Quit");
            Engine.quit = true;
        }
    }

    public static class RenderSettings
    {
        public static Material skybox;
    }

    public static class Resources
    {
        /// <summary>The PNG files of Resources/path beside the program, as sprites of their size.</summary>
        public static Object[] LoadAll(string path, Type systemTypeInstance)
        {
            // The type argument is ignored and every result is a Sprite read from a PNG file,
            // while Unity loads project assets of the given type.
            string dir = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            if (!Directory.Exists(dir)) return new Object[0];
            return Directory.GetFiles(dir, "*.png").OrderBy(f => f).Select(f =>
            {
                byte[] png = File.ReadAllBytes(f);
                return new Sprite(Path.GetFileNameWithoutExtension(f), BinaryPrimitives.ReadInt32BigEndian(png.AsSpan(16)), BinaryPrimitives.ReadInt32BigEndian(png.AsSpan(20)));
            }).ToArray();
        }
    }

    public struct Rect
    {
        public float width, height;
    }

    public class Sprite : Object
    {
        public Rect textureRect;

        public Sprite(string name, float width = 0, float height = 0)
        {
            this.name = name;
            textureRect = new Rect { width = width, height = height };
        }
    }

    public class Font : Object { }

    public class Material : Object { }

    public class AudioSource : Behaviour
    {
        /// <summary>
        /// Plays nothing.
        /// </summary>
        public void Play() { }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        /// <summary>
        /// Moves by velocity alone, with no gravity or collisions, unlike Unity's Rigidbody, which
        /// falls under gravity by default.
        /// </summary>
        internal override void Tick(float dt) => transform.position = transform.position + velocity * dt;
    }

    public class HideInInspector : Attribute { }
}

namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public Vector3 velocity, destination;

        public bool SetDestination(Vector3 target)
        {
            destination = target;
            // Heads straight at the target with no navmesh path and always returns true, where
            // Unity plans a path over the navmesh.
            velocity = speed * (target - transform.position).normalized;
            return true;
        }

        internal override void Tick(float dt)
        {
            if (velocity.magnitude == 0) return;
            if ((destination - transform.position).magnitude <= speed * dt)
            {
                transform.position = destination;
                velocity = Vector3.zero;
            }
            else transform.position = transform.position + velocity * dt;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Set by the host: builds the objects of the scene with that build index.</summary>
        public static Action<int> Builder;
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
        public Font font;
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
    }

    public struct SpriteState
    {
        public Sprite highlightedSprite, pressedSprite, disabledSprite;
    }

    public class Selectable : Behaviour
    {
        public enum Transition { None, ColorTint, SpriteSwap, Animation }
        public Transition transition = Transition.ColorTint;
        public SpriteState spriteState;
    }

    public class Slider : Selectable
    {
        float v;
        public float value { get => v; set => v = Math.Clamp(value, 0, 1); }
    }

    public class Button : Selectable
    {
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        public class ButtonClickedEvent
        {
            Action calls;
            public void AddListener(Action call) => calls += call;
            public void Invoke() => Engine.Safely(calls);
        }
    }
}

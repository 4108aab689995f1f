// Stand-in for the Unity engine: an in-memory scene that runs Unity's messages in Unity's order,
// with a minimal box physics and no rendering. It holds only what src/, the host and the tests call.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    // The engine's loop, which the host drives.
    public static class Engine
    {
        internal static List<GameObject> objects = new List<GameObject>();

        internal static IEnumerable<T> Enabled<T>() => objects.SelectMany(g => g.comps).OfType<T>().Where(c => (c as Component).on).ToList();

        static void Send(string message)
        {
            foreach (var c in Enabled<MonoBehaviour>())
                if (c.on) c.Send(message);
        }

        public static void Frame()
        {
            foreach (var c in Enabled<MonoBehaviour>())
                if (c.on && !c.started) { c.started = true; c.Send("Start"); }
            // At a timeScale of 0 the game is paused: no physics.
            if (Time.timeScale > 0) { Send("FixedUpdate"); Physics.Step(); }
            // Here every frame is one fixed step of 0.02 s and runs FixedUpdate exactly once. In
            // Unity, frame length follows real time, and FixedUpdate may run several times in a
            // frame or not at all.
            Time.time += Time.fixedDeltaTime * Time.timeScale;
            // This clock advances 0.02 per frame, even while paused and however long the frame
            // took, unlike Unity's real-time clock.
            Time.realtimeSinceStartup += 0.02f;
            Send("Update");
            Send("LateUpdate");
        }

        // Destroys every object, as the engine does when it loads another scene.
        public static void Unload()
        {
            foreach (var g in objects.Where(g => g.transform.parent == null).ToList())
                Object.Destroy(g);
        }
    }

    public class Object
    {
        public string name;
        internal bool destroyed;

        public static implicit operator bool(Object o) => o != null && !o.destroyed;

        public static T FindObjectOfType<T>() => FindObjectsOfType<T>().FirstOrDefault();

        public static T[] FindObjectsOfType<T>() => Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.comps).OfType<T>().ToArray();

        public static void Destroy(GameObject g)
        {
            // Destruction happens at once here, removal from the scene list included, whereas
            // Unity destroys at the end of the frame. Only GameObjects can be destroyed here, not
            // single components.
            g.SetActive(false);
            g.transform.parent = null;
            foreach (var o in g.Tree().ToList())
            {
                o.destroyed = true;
                o.comps.ForEach(c => c.destroyed = true);
                Engine.objects.Remove(o);
            }
        }

        // Copies the object with its components' fields and its children, active, at the scene root.
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            var from = original as GameObject ?? (original as Component).gameObject;
            // Fields are copied member by member, so arrays and references to objects inside the
            // original still point at the original; Unity copies serialized arrays and remaps such
            // references to the copy.
            var copy = from.Clone(null);
            copy.name += "(Clone)";
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            // The copy is always made active here, whereas Unity keeps the original's active
            // state.
            copy.SetActive(true);
            return (T)(original is Component c ? copy.comps[from.comps.IndexOf(c)] : (Object)copy);
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        internal List<Component> comps = new List<Component>();
        bool self = true;

        public GameObject(string name)
        {
            this.name = name;
            comps.Add(transform = new Transform { gameObject = this });
            Engine.objects.Add(this);
        }

        public Transform transform { get; }
        public bool activeSelf => self;
        public bool active { get => self; set => SetActive(value); }
        public bool activeInHierarchy => self && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            self = value;
            foreach (var c in Tree().SelectMany(g => g.comps).ToList())
                c.Sync();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this, name = name };
            comps.Add(c);
            c.Sync();
            return c;
        }

        public T GetComponent<T>() => comps.OfType<T>().FirstOrDefault();

        /// <summary>
        /// Only a whole name matches; Unity also accepts a path of names separated by slashes.
        /// </summary>
        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);

        public static GameObject FindWithTag(string tag) => Engine.objects.FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);

        public static GameObject FindGameObjectWithTag(string tag) => FindWithTag(tag);

        internal IEnumerable<GameObject> Tree() => transform.children.SelectMany(t => t.gameObject.Tree()).Prepend(this);

        internal GameObject Clone(Transform parent)
        {
            var g = new GameObject(name) { tag = tag, self = self };
            g.transform.parent = parent;
            g.transform.local = transform.local;
            g.transform.rotation = transform.rotation;
            foreach (var c in comps.Skip(1))
                g.comps.Add(c.Copy(g));
            foreach (var t in transform.children)
                t.gameObject.Clone(g.transform);
            return g;
        }
    }

    public class Component : Object
    {
        static Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        internal bool on, awake, started;

        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public T GetComponentInParent<T>()
        {
            for (var t = transform; t != null; t = t.parent)
                if (t.GetComponent<T>() is T c) return c;
            return default;
        }

        // Skips inactive objects unless includeInactive is set.
        public T GetComponentInChildren<T>(bool includeInactive = false) => gameObject.Tree().Where(g => includeInactive || g.activeInHierarchy).SelectMany(g => g.comps).OfType<T>().FirstOrDefault();

        internal Component Copy(GameObject g)
        {
            var c = (Component)MemberwiseClone();
            c.gameObject = g;
            c.on = c.awake = c.started = false;
            return c;
        }

        // Awake once, then OnEnable, when the object becomes active in the hierarchy; OnDisable when it stops.
        internal void Sync()
        {
            bool now = gameObject.activeInHierarchy;
            if (now == on) return;
            on = now;
            if (!now) Send("OnDisable");
            else
            {
                if (!awake) { awake = true; Send("Awake"); }
                Send("OnEnable");
            }
        }

        // Calls a message method by name, private or public; what it throws is printed and play goes on.
        internal void Send(string message, object argument = null)
        {
            var key = (GetType(), message);
            if (!messages.TryGetValue(key, out var m))
                messages[key] = m = GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            try { m?.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { argument }); }
            catch (TargetInvocationException e) { Console.WriteLine(e.InnerException); }
        }
    }

    public class Behaviour : Component { }

    public class MonoBehaviour : Behaviour { }

    // Children keep their place relative to the parent; they are not rotated or scaled with it.
    public class Transform : Component
    {
        internal Vector3 local;
        internal List<Transform> children = new List<Transform>();
        Transform parentTransform;
        public Quaternion rotation;

        public Vector3 eulerAngles => rotation.euler;

        public Vector3 position
        {
            get => parentTransform == null ? local : parentTransform.position + local;
            set => local = parentTransform == null ? value : value - parentTransform.position;
        }

        public Transform parent
        {
            get => parentTransform;
            set
            {
                var p = position;
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
                position = p;
            }
        }

        /// <summary>
        /// Searches direct children only, by whole name; Unity's Transform.Find also takes a slash
        /// path into deeper children.
        /// </summary>
        public Transform Find(string name) => children.FirstOrDefault(t => t.gameObject.name == name);

        public Transform GetChild(int index) => children[index];

        public void Translate(float x, float y, float z)
        {
            // Along the local axes: roll (z), then pitch (x), then yaw (y), in Unity's order.
            var r = rotation.euler * (MathF.PI / 180);
            (x, y) = (x * MathF.Cos(r.z) - y * MathF.Sin(r.z), x * MathF.Sin(r.z) + y * MathF.Cos(r.z));
            (y, z) = (y * MathF.Cos(r.x) - z * MathF.Sin(r.x), y * MathF.Sin(r.x) + z * MathF.Cos(r.x));
            (z, x) = (z * MathF.Cos(r.y) - x * MathF.Sin(r.y), z * MathF.Sin(r.y) + x * MathF.Cos(r.y));
            position += new Vector3(x, y, z);
        }
    }

    // A box of the given size, centred on its transform.
    public class Collider : Component
    {
        public Vector3 size = new Vector3(1, 1, 1);
        public bool isTrigger;
    }

    // Mass 1 and no gravity.
    public class Rigidbody : Component
    {
        internal Vector3 velocity;
        internal HashSet<Collider> touching = new HashSet<Collider>();
        bool kinematic, asleep;
        public float drag;

        public bool isKinematic
        {
            get => kinematic;
            set { kinematic = value; if (value) velocity = default; }
        }

        public void AddForce(float x, float y, float z) => velocity += new Vector3(x, y, z) * Time.fixedDeltaTime;

        public void Sleep() { velocity = default; asleep = true; }

        public void WakeUp() => asleep = false;

        internal void Step()
        {
            if (kinematic || asleep) return;
            velocity = velocity * (1 - drag * Time.fixedDeltaTime);
            transform.position += velocity * Time.fixedDeltaTime;
        }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public float distance;
    }

    public struct ContactPoint
    {
        public Vector3 point, normal;
    }

    public class Collision
    {
        public ContactPoint[] contacts;
    }

    public static class Physics
    {
        // Only the straight-down ray that the scripts cast: it hits the highest collider under the
        // origin whose top is below the origin, triggers included.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit)
        {
            hit = default;
            foreach (var c in Engine.Enabled<Collider>())
            {
                Vector3 p = c.transform.position, half = c.size * 0.5f;
                float distance = origin.y - p.y - half.y;
                if (Math.Abs(origin.x - p.x) <= half.x && Math.Abs(origin.z - p.z) <= half.z && distance > 0 && (hit.collider == null || distance < hit.distance))
                    hit = new RaycastHit { collider = c, distance = distance };
            }
            return hit.collider != null;
        }

        internal static void Step()
        {
            var bodies = Engine.Enabled<Rigidbody>();
            foreach (var body in bodies)
                body.Step();
            var colliders = Engine.Enabled<Collider>();
            foreach (var body in bodies)
            {
                var own = body.GetComponent<Collider>();
                // Overlap is only detected, never resolved: solid boxes pass through each other
                // instead of being pushed apart as in Unity. Only the moving body's scripts get
                // the enter message, and no stay or exit messages are sent.
                var now = colliders.Where(c => c.gameObject != body.gameObject && Gap(own, c) is var g && g.x < 0 && g.y < 0 && g.z < 0).ToHashSet();
                foreach (var c in now.Except(body.touching).ToList())
                {
                    object argument = c.isTrigger ? c : new Collision { contacts = new[] { Contact(own, c) } };
                    // A body that a message hid handles no further contacts.
                    foreach (var m in body.gameObject.comps.ToList())
                        if (body.on) m.Send(c.isTrigger ? "OnTriggerEnter" : "OnCollisionEnter", argument);
                }
                body.touching = now;
            }
        }

        // Per axis, the distance between the two boxes' faces: negative on every axis while they overlap.
        static Vector3 Gap(Collider a, Collider b)
        {
            Vector3 d = a.transform.position - b.transform.position, s = (a.size + b.size) * 0.5f;
            return new Vector3(Math.Abs(d.x) - s.x, Math.Abs(d.y) - s.y, Math.Abs(d.z) - s.z);
        }

        // The point of b nearest to a's centre, and a normal from b toward a along the axis of least overlap.
        static ContactPoint Contact(Collider a, Collider b)
        {
            Vector3 p = a.transform.position, q = b.transform.position, d = p - q, g = Gap(a, b), h = b.size * 0.5f;
            var normal = g.x > g.y && g.x > g.z ? new Vector3(Math.Sign(d.x), 0, 0) : g.y > g.z ? new Vector3(0, Math.Sign(d.y), 0) : new Vector3(0, 0, Math.Sign(d.z));
            var point = new Vector3(Math.Clamp(p.x, q.x - h.x, q.x + h.x), Math.Clamp(p.y, q.y - h.y, q.y + h.y), Math.Clamp(p.z, q.z - h.z, q.z + h.z));
            return new ContactPoint { point = point, normal = normal };
        }
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y) { this.x = x; this.y = y; }

        public float magnitude => MathF.Sqrt(x * x + y * y);

        public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public static Vector3 up => new Vector3(0, 1, 0);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => a + -b;
        public static Vector3 operator -(Vector3 a) => new Vector3(-a.x, -a.y, -a.z);
        public static Vector3 operator *(Vector3 a, float k) => new Vector3(a.x * k, a.y * k, a.z * k);

        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Math.Clamp(t, 0, 1);

        public override string ToString() => $"({x:F1}, {y:F1}, {z:F1})";
    }

    // Holds Euler angles in degrees.
    public struct Quaternion
    {
        internal Vector3 euler;

        public static Quaternion identity => default;

        public static Quaternion Euler(float x, float y, float z) => new Quaternion { euler = new Vector3(x, y, z) };

        public static Quaternion Lerp(Quaternion a, Quaternion b, float t) => new Quaternion { euler = Vector3.Lerp(a.euler, b.euler, t) };

        // The pitch and roll that turn one direction into the other.
        public static Quaternion FromToRotation(Vector3 from, Vector3 to) => Euler(Pitch(to) - Pitch(from), 0, Roll(to) - Roll(from));

        static float Pitch(Vector3 v) => MathF.Atan2(v.z, v.y) * 180 / MathF.PI;

        static float Roll(Vector3 v) => MathF.Atan2(-v.x, v.y) * 180 / MathF.PI;
    }

    public static class Mathf
    {
        public static float Abs(float f) => Math.Abs(f);

        public static int RoundToInt(float f) => (int)Math.Round(f);
    }

    public static class Random
    {
        static System.Random random = new System.Random();

        public static int Range(int min, int max) => random.Next(min, max);
    }

    public static class Time
    {
        public static float time, realtimeSinceStartup, fixedDeltaTime = 0.02f, timeScale = 1;
    }

    // Kept in a file in the working directory, so that values survive a restart, as on a phone.
    public static class PlayerPrefs
    {
        const string file = "PlayerPrefs.txt";
        /// <summary>
        /// Only integers are kept, and each SetInt or DeleteAll rewrites the whole file at once;
        /// Unity also stores floats and strings, and writes to disk on Save or on quit.
        /// </summary>
        static Dictionary<string, int> values = File.Exists(file) ? File.ReadAllLines(file).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1])) : new Dictionary<string, int>();

        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out var v) ? v : defaultValue;

        public static void SetInt(string key, int value) { values[key] = value; Save(); }

        public static bool HasKey(string key) => values.ContainsKey(key);

        public static void DeleteAll() { values.Clear(); Save(); }

        static void Save() => File.WriteAllLines(file, values.Select(p => p.Key + "=" + p.Value));
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);

        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    // No browser here: the address is printed.
    public static class Application
    {
        public static void OpenURL(string url) => Console.WriteLine("Opening " + url);
    }

    public static class AudioListener
    {
        public static float volume = 1;
    }

    // No remote settings are fetched here: every key gives its default.
    public static class RemoteSettings
    {
        public static int GetInt(string key, int defaultValue) => defaultValue;
    }

    public class Camera : Behaviour
    {
        public static Camera main => GameObject.FindWithTag("MainCamera")?.GetComponent<Camera>();
    }

    public class Animator : Behaviour
    {
        Dictionary<string, bool> bools;

        public void SetBool(string name, bool value) => (bools ??= new Dictionary<string, bool>())[name] = value;

        public bool GetBool(string name) => bools != null && bools.TryGetValue(name, out var v) && v;
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    public class RequireComponent : Attribute
    {
        /// <summary>
        /// The required type is ignored here: unlike Unity, AddComponent does not add it.
        /// </summary>
        public RequireComponent(Type type) { }
    }
}

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text = "";
    }
}

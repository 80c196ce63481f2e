// Stand-in for the Unity engine (UnityEngine): a plain model of the scene, the frame, 2D physics,
// input and time that the game's scripts use, so that they build and run on .NET. Not Unity's code;
// the class Host and the members marked "Host only" are not Unity's either.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

#pragma warning disable CS0660, CS0661 // == follows Unity: a destroyed object equals null

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        static bool Gone(Object o) => o is null || o.destroyed;
        public static bool operator ==(Object a, Object b) => ReferenceEquals(a, b) || Gone(a) && Gone(b);
        public static bool operator !=(Object a, Object b) => !(a == b);

        /// <summary>
        /// Only a GameObject can be destroyed in this stub: a component fails the cast and throws,
        /// whereas Unity removes just that component.
        /// </summary>
        public static void Destroy(Object obj) => Host.doomed.Add((GameObject)obj);

        /// <summary>
        /// The rotation argument is ignored here, unlike Unity, which gives the clone that
        /// rotation. Awake is called on every copied component, active or not, whereas Unity wakes
        /// only active objects.
        /// </summary>
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            var map = new Dictionary<Object, Object>();
            var clone = Host.Copy(((GameObject)original).transform, null, map);
            clone.gameObject.name += "(Clone)";
            clone.position = position;
            foreach (var pair in map)
                if (pair.Key is Component c && c is not Transform) Host.CopyFields(c, pair.Value, map);
            foreach (var c in map.Values.OfType<Component>().ToList()) Host.Call(c, "Awake");
            return clone.gameObject;
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public int layer;
        public readonly Transform transform;
        /// <summary>Host only: a number that stays with the object.</summary>
        public readonly int id = ++Host.count;
        internal bool active = true, prefab;
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            Host.objects.Add(this);
        }

        public GameObject gameObject => this;
        public bool activeSelf => active;
        internal bool live => active && (transform.parent is null || transform.parent.gameObject.live);
        /// <summary>
        /// Only the flag changes: no OnEnable or OnDisable is called, unlike Unity.
        /// </summary>
        public void SetActive(bool value) => active = value;
        public bool CompareTag(string tag) => this.tag == tag;
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        Component AddComponent(Type type)
        {
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (!components.Any(r.type.IsInstanceOfType)) AddComponent(r.type);
            var c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            components.Add(c);
            if (!prefab) Host.Call(c, "Awake");
            return c;
        }

        /// <summary>
        /// An undefined tag just gives null here, whereas Unity throws.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) => Host.objects.FirstOrDefault(o => o.live && o.tag == tag);

        public void SendMessage(string methodName, object value = null)
        {
            // A message that no component handles is dropped silently, whereas Unity's default
            // logs an error.
            foreach (var c in components.ToList()) Host.Call(c, methodName, value);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public bool CompareTag(string tag) => gameObject.CompareTag(tag);
    }

    public class Behaviour : Component { }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;
        public void StartCoroutine(IEnumerator routine) => Host.Step(new Host.Routine { owner = this, it = routine });
        public void StopAllCoroutines() => Host.routines.RemoveAll(r => r.owner == this);
    }

    public class Transform : Component
    {
        public Vector3 localPosition, localEulerAngles, localScale = new Vector3(1, 1, 1);
        public Transform parent { get; private set; }
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 position
        {
            // Only the parent's y angle turns the offset, and scale is ignored, whereas Unity
            // applies the parent's full rotation and scale. Angles also add per axis rather than
            // composing.
            get => parent is null ? localPosition : parent.position + Turn(localPosition, parent.eulerAngles.y);
            set => localPosition = parent is null ? value : Turn(value - parent.position, -parent.eulerAngles.y);
        }

        public Vector3 eulerAngles
        {
            get => parent is null ? localEulerAngles : parent.eulerAngles + localEulerAngles;
            set => localEulerAngles = parent is null ? value : value - parent.eulerAngles;
        }

        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        /// <summary>Keeps the local position, as SetParent(parent, false) does in Unity.</summary>
        public void SetParent(Transform p)
        {
            parent?.children.Remove(this);
            parent = p;
            p?.children.Add(this);
        }

        public void Translate(Vector3 translation) => position += Turn(translation, eulerAngles.y);

        static Vector3 Turn(Vector3 v, float degrees)
        {
            double r = degrees * Math.PI / 180, c = Math.Cos(r), s = Math.Sin(r);
            return new Vector3((float)(v.x * c + v.z * s), v.y, (float)(v.z * c - v.x * s));
        }
    }

    public class Camera : Behaviour
    {
        public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1;
    }

    /// <summary>A circle collider, the one shape the scenes use.</summary>
    public class Collider2D : Behaviour
    {
        public float radius = 0.5f;
        public bool isTrigger;
    }

    public class Collision2D { }

    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask mask) => mask.value;
    }

    public static class Physics2D
    {
        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask) =>
            Host.Colliders().Where(c => (layerMask >> c.gameObject.layer & 1) != 0 && Host.Near(c, point, radius)).ToArray();
    }

    public class Animator : Behaviour
    {
        /// <summary>Host only: the state last played and the integer parameters.</summary>
        public string state;
        public readonly SortedDictionary<string, int> parameters = new SortedDictionary<string, int>();
        public void Play(string stateName) => state = stateName;
        public void SetInteger(string name, int value) => parameters[name] = value;
    }

    public class AudioSource : Behaviour
    {
        /// <summary>
        /// Reads as playing from the start, even with no clip, until Pause or Stop. In Unity a
        /// source without a clip is never playing.
        /// </summary>
        public bool isPlaying { get; private set; } = true;
        public void Play() => isPlaying = true;
        public void Pause() => isPlaying = false;
        public void Stop() => isPlaying = false;
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) => Console.WriteLine("Play " + clip.name);
    }

    public class AudioClip : Object { }

    public class Sprite : Object { }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class RequireComponent : Attribute
    {
        internal readonly Type type;
        public RequireComponent(Type requiredComponent) => type = requiredComponent;
    }

    public class HideInInspector : Attribute { }

    public enum KeyCode { A, D, J, K, Q }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetKeyUp(KeyCode key) => up.Contains(key);
    }

    public static class Time
    {
        public static float timeScale = 1;
        public static float time { get; internal set; }
        /// <summary>
        /// A fixed 0.02 seconds per frame scaled by timeScale, whereas Unity measures the real
        /// frame time.
        /// </summary>
        public static float deltaTime => 0.02f * timeScale;
    }

    public static class Random
    {
        static System.Random random = new System.Random();
        public static void InitState(int seed) => random = new System.Random(seed);
        public static float Range(float min, float max) => min + (max - min) * random.Next(0x1000001) / 0x1000000;
        public static int Range(int min, int max) => random.Next(min, max);
    }

    public static class Mathf
    {
        public static float Abs(float f) => Math.Abs(f);
        public static float Clamp(float value, float min, float max) => Math.Clamp(value, min, max);
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 up => new Vector2(0, 1);
        public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero => default;
        public static Vector3 right => new Vector3(1, 0, 0);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static float Distance(Vector3 a, Vector3 b) => (float)Math.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y) + (a.z - b.z) * (a.z - b.z));
    }

    public struct Quaternion
    {
        public static Quaternion identity => default;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, float> prefs = new Dictionary<string, float>();
        /// <summary>
        /// Ints and floats share one table, so GetInt truncates a stored float, whereas Unity keeps
        /// the kinds apart. Nothing is saved between runs.
        /// </summary>
        public static int GetInt(string key) => (int)GetFloat(key);
        public static float GetFloat(string key) => prefs.GetValueOrDefault(key);
        public static void SetInt(string key, int value) => prefs[key] = value;
        public static void SetFloat(string key, float value) => prefs[key] = value;
    }

    public static class Application
    {
        internal static string pending;
        public static string loadedLevelName { get; private set; }
        public static void LoadLevel(string name) => pending = name;
        public static void OpenURL(string url) => Console.WriteLine("Open " + url);

        internal static void ApplyLoad()
        {
            loadedLevelName = pending;
            pending = null;
            Host.scenes[loadedLevelName]();
        }
    }

    /// <summary>
    /// Not Unity's: the host's side. It registers scene builders, keeps prefabs out of the scene,
    /// presses keys and runs frames.
    /// </summary>
    public static class Host
    {
        public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        /// <summary>The loaded scene's objects, children included; prefabs are not among them.</summary>
        public static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<GameObject> doomed = new List<GameObject>();
        internal static int count, frames;
        internal static readonly List<Routine> routines = new List<Routine>();
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        public static void Press(KeyCode key)
        {
            Input.held.Add(key);
            Input.down.Add(key);
        }

        public static void Release(KeyCode key)
        {
            Input.held.Remove(key);
            Input.up.Add(key);
        }

        /// <summary>Takes the object and its children out of the scene: never woken, started or found.</summary>
        public static void Prefab(GameObject g)
        {
            foreach (var o in Tree(g))
            {
                o.prefab = true;
                objects.Remove(o);
            }
        }

        public static void Frame()
        {
            if (Application.pending != null)
            {
                objects.ToList().ForEach(Kill);
                routines.Clear();
                touching.Clear();
                Application.ApplyLoad();
            }
            StartAll();
            Time.time += Time.deltaTime;
            // Besides Awake, the host itself calls only Start, Update, OnCollisionEnter2D and
            // OnTriggerEnter2D. FixedUpdate, LateUpdate and exit messages never run, unlike Unity.
            foreach (var c in Behaviours()) if (c.started) Call(c, "Update");
            Physics();
            foreach (var r in routines.ToList())
                if (frames > r.frame && Time.time >= r.until) Run(() => Step(r));
            foreach (var d in doomed.ToList())
            {
                d.transform.SetParent(null);
                Tree(d).ToList().ForEach(Kill);
            }
            doomed.Clear();
            routines.RemoveAll(r => r.owner.destroyed);
            StartAll();
            Input.down.Clear();
            Input.up.Clear();
            frames++;
        }

        static void StartAll()
        {
            for (bool any = true; any;)
            {
                any = false;
                foreach (var c in Behaviours().Where(c => !c.started))
                {
                    any = c.started = true;
                    Call(c, "Start");
                }
            }
        }

        static List<MonoBehaviour> Behaviours() => objects.Where(o => o.live).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();

        internal static IEnumerable<Collider2D> Colliders() => objects.Where(o => o.live).SelectMany(o => o.GetComponents<Collider2D>()).ToList();

        internal static bool Near(Collider2D c, Vector2 point, float radius)
        {
            Vector2 p = c.transform.position;
            return Math.Sqrt((p.x - point.x) * (p.x - point.x) + (p.y - point.y) * (p.y - point.y)) < c.radius + radius;
        }

        static void Physics()
        {
            float dt = Time.deltaTime;
            foreach (var o in objects.Where(o => o.live).ToList())
            {
                var body = o.GetComponent<Rigidbody2D>();
                if (body == null) continue;
                var p = o.transform.position;
                // Every body falls to the line y = 0, stops there and gets OnCollisionEnter2D once
                // on landing. Unity has no such floor and collides solid shapes instead.
                if (p.y > 0 || body.velocity.y > 0) body.velocity.y -= 9.81f * body.gravityScale * dt;
                p += body.velocity * dt;
                bool landed = body.velocity.y < 0 && p.y <= 0;
                if (landed)
                {
                    p.y = 0;
                    body.velocity = default;
                }
                o.transform.position = p;
                if (landed) o.SendMessage("OnCollisionEnter2D", new Collision2D());
            }
            var now = new HashSet<(Collider2D, Collider2D)>();
            var colliders = Colliders();
            foreach (var a in colliders)
                foreach (var b in colliders)
                    if (a != b && (a.isTrigger || b.isTrigger) && Near(a, b.transform.position, b.radius) && now.Add((a, b)) && !touching.Contains((a, b)))
                        a.gameObject.SendMessage("OnTriggerEnter2D", b);
            touching = now;
        }

        internal class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator it;
            public float until;
            public int frame;
        }

        /// <summary>Runs a coroutine to its next yield: null waits a frame, WaitForSeconds scaled time.</summary>
        internal static void Step(Routine r)
        {
            routines.Remove(r);
            if (!r.it.MoveNext()) return;
            r.frame = frames;
            r.until = Time.time + ((r.it.Current as WaitForSeconds)?.seconds ?? 0);
            routines.Add(r);
        }

        internal static void Call(Component c, string method, object arg = null)
        {
            var m = c.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m != null) Run(() => m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { arg }));
        }

        /// <summary>As in Unity, a script's exception is printed and the frame goes on.</summary>
        static void Run(Action action)
        {
            try { action(); }
            catch (Exception e) { Console.WriteLine(e.InnerException ?? e); }
        }

        static IEnumerable<GameObject> Tree(GameObject g) => g.transform.children.SelectMany(c => Tree(c.gameObject)).Prepend(g);

        static void Kill(GameObject g)
        {
            g.destroyed = true;
            g.components.ForEach(c => c.destroyed = true);
            objects.Remove(g);
        }

        internal static Transform Copy(Transform t, Transform parent, Dictionary<Object, Object> map)
        {
            var from = t.gameObject;
            var go = new GameObject(from.name) { tag = from.tag, layer = from.layer, active = from.active };
            var copy = go.transform;
            map[from] = go;
            map[t] = copy;
            copy.SetParent(parent);
            copy.localPosition = t.localPosition;
            copy.localEulerAngles = t.localEulerAngles;
            copy.localScale = t.localScale;
            foreach (var c in from.components.Skip(1))
            {
                var n = (Component)Activator.CreateInstance(c.GetType());
                n.gameObject = go;
                go.components.Add(n);
                map[c] = n;
            }
            foreach (var child in t.children) Copy(child, copy, map);
            return copy;
        }

        /// <summary>
        /// Copies the public fields, and all of the stand-in's own, that hold values, strings or
        /// objects; an object inside the copied hierarchy becomes its copy.
        /// </summary>
        internal static void CopyFields(Component from, Object to, Dictionary<Object, Object> map)
        {
            for (var t = from.GetType(); t != typeof(Component); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!f.IsPublic && t.Assembly != typeof(Host).Assembly) continue;
                    var v = f.GetValue(from);
                    // A list, an array or any other reference that is not an engine object stays
                    // uncopied, so the clone keeps what its constructor made; Unity copies
                    // serialized lists and arrays.
                    if (v is Object o) f.SetValue(to, map.GetValueOrDefault(o, o));
                    else if (v is null or string || f.FieldType.IsValueType) f.SetValue(to, v);
                }
        }
    }
}

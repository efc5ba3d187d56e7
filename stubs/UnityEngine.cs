// Stand-in for the Unity engine's object model (UnityEngine): objects, components, transforms and
// the player loop that sends the engine's messages. Plain and small: only what the game's scripts,
// the example and the tests use. Written from Unity's documented behaviour; nothing is drawn.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public enum HideFlags { None, HideInHierarchy }
    public class ExecuteInEditMode : Attribute { }
    public class HideInInspector : Attribute { }
    public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }

    public class Object
    {
        public string name = "";
        public HideFlags hideFlags;

        /// <summary>
        /// The rotation argument is ignored and the copy gets z rotation 0, whereas Unity applies
        /// the given rotation.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation) =>
            Engine.Clone(original, position);

        /// <summary>
        /// This returns only the name, whereas Unity's Object.ToString also adds the type in
        /// parentheses.
        /// </summary>
        public override string ToString() => name;
    }

    public sealed class GameObject : Object
    {
        /// <summary>
        /// Any string is accepted as a tag here, whereas Unity throws when the tag is not defined
        /// in the project.
        /// </summary>
        public string tag = "Untagged";
        bool active = true;
        internal bool alive = true;
        internal readonly List<Component> components = new List<Component>();
        public Transform transform { get; }

        public GameObject(string name, bool rect = false)
        {
            this.name = name;
            transform = rect ? new RectTransform() : new Transform();
            Attach(transform);
            Engine.objects.Add(this);
        }

        public GameObject gameObject => this;
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            // Only activation does more than set the flag, by running Awake where it is still due.
            // Unity also sends OnEnable on activation and OnDisable on deactivation, which this
            // stub never sends.
            active = value;
            if (value)
                Engine.Wake(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T();
            Attach(c);
            Engine.FillSerialized(c);
            Engine.Wake(this);
            return c;
        }

        internal void Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;
        internal readonly List<(string method, float at)> invokes = new List<(string, float)>();
        internal readonly List<IEnumerator> routines = new List<IEnumerator>();

        public void Invoke(string methodName, float time) => invokes.Add((methodName, Time.time + time));

        /// <summary>Runs the routine to its first yield now; `yield return null` resumes it next frame.</summary>
        public void StartCoroutine(IEnumerator routine)
        {
            // Whatever the routine yields, WaitForSeconds included, it is resumed on the next
            // frame; Unity waits as the yielded instruction says. Unlike Unity, no Coroutine
            // handle is returned.
            if (routine.MoveNext())
                routines.Add(routine);
        }
    }

    /// <summary>Position, z rotation and scale relative to the parent.</summary>
    public class Transform : Component
    {
        Transform parentTransform;
        readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public float localRotationZ;

        public Transform parent => parentTransform;
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        public void SetParent(Transform p)
        {
            parentTransform?.children.Remove(this);
            parentTransform = p;
            p?.children.Add(this);
        }

        float worldRotationZ => localRotationZ + (parent == null ? 0 : parent.worldRotationZ);
        public Vector3 lossyScale => parent == null ? localScale : Vector3.Scale(localScale, parent.lossyScale);

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + Rotate(Vector3.Scale(parent.lossyScale, localPosition), parent.worldRotationZ);
            set
            {
                if (parent == null) { localPosition = value; return; }
                Vector3 p = Rotate(value - parent.position, -parent.worldRotationZ), s = parent.lossyScale;
                localPosition = new Vector3(p.x / s.x, p.y / s.y, p.z / s.z);
            }
        }

        public Vector3 eulerAngles
        {
            // Only z rotation is held, so x and y read 0 and are dropped when set, unlike Unity's
            // full 3D rotation.
            get => new Vector3(0, 0, ((worldRotationZ % 360) + 360) % 360);
            set => localRotationZ = value.z - (parent == null ? 0 : parent.worldRotationZ);
        }

        static Vector3 Rotate(Vector3 v, float degrees)
        {
            double r = degrees * Math.PI / 180, c = Math.Cos(r), s = Math.Sin(r);
            return new Vector3((float)(v.x * c - v.y * s), (float)(v.x * s + v.y * c), v.z);
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition;
    }

    /// <summary>
    /// The player loop: keeps every live object, builds scenes, sends Awake, Start, FixedUpdate,
    /// Update, LateUpdate and OnRenderImage by name, runs Invokes, coroutines and animators.
    /// </summary>
    public static class Engine
    {
        internal static List<GameObject> objects = new List<GameObject>();
        static bool building;
        static float fixedTime;
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static readonly RenderTexture source = new RenderTexture(), destination = new RenderTexture();
        const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        /// <summary>Forgets every object and all engine state, for a fresh start in one process.</summary>
        public static void Reset()
        {
            Clear();
            Time.time = 0;
            Time.timeScale = 1;
            fixedTime = 0;
            Shader.Clear();
            Input.Clear();
            AudioSource.played.Clear();
            Graphics.blits = 0;
            Debug.unityLogger.logEnabled = true;
            SceneManagement.SceneManager.scenes.Clear();
        }

        internal static void Clear()
        {
            foreach (GameObject g in objects)
                g.alive = false;
            objects = new List<GameObject>();
        }

        /// <summary>Makes a scene's objects; once all are made and joined, the active ones are awakened.</summary>
        public static void Build(Action make)
        {
            building = true;
            try { make(); }
            finally { building = false; }
            foreach (GameObject g in objects.ToList())
                if (g.transform.parent == null)
                    Wake(g);
        }

        public static IEnumerable<T> FindAll<T>() =>
            objects.Where(g => g.alive && g.activeInHierarchy).SelectMany(g => g.components.OfType<T>());

        internal static void Wake(GameObject g)
        {
            if (building || !g.alive || !g.activeInHierarchy)
                return;
            foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToList())
                if (!b.awoken)
                {
                    b.awoken = true;
                    Call(b, "Awake");
                }
            foreach (AudioSource a in g.components.OfType<AudioSource>())
                if (a.playOnAwake)
                    a.pending = true;
            for (int i = 0; i < g.transform.childCount; i++)
                Wake(g.transform.GetChild(i).gameObject);
        }

        /// <summary>One frame of 1/60 s, scaled by Time.timeScale.</summary>
        public static void Frame()
        {
            Time.deltaTime = Time.timeScale / 60f;
            Time.time += Time.deltaTime;
            foreach (MonoBehaviour b in Live())
                if (!b.started)
                {
                    b.started = true;
                    Call(b, "Start");
                }
            for (fixedTime += Time.deltaTime; fixedTime >= .02f; fixedTime -= .02f)
                Send("FixedUpdate");
            Send("Update");
            foreach (MonoBehaviour b in Live())
            {
                foreach (IEnumerator r in b.routines.ToList())
                    if (!r.MoveNext())
                        b.routines.Remove(r);
                foreach (var i in b.invokes.Where(i => i.at <= Time.time).ToList())
                {
                    b.invokes.Remove(i);
                    Call(b, i.method);
                }
            }
            foreach (Animator a in FindAll<Animator>().ToList())
                if (a.enabled)
                    a.Advance(Time.deltaTime);
            Send("LateUpdate");
            foreach (AudioSource a in FindAll<AudioSource>().Where(a => a.pending).ToList())
                a.Play();
            Camera cam = Camera.main;
            if (cam != null)
                foreach (MonoBehaviour b in cam.gameObject.components.OfType<MonoBehaviour>().ToList())
                    if (b.enabled && b.started)
                        Call(b, "OnRenderImage", source, destination);
            Input.EndFrame();
        }

        static List<MonoBehaviour> Live() => FindAll<MonoBehaviour>().Where(b => b.enabled).ToList();

        static void Send(string message)
        {
            foreach (MonoBehaviour b in Live())
                if (b.started && b.enabled && b.gameObject.alive && b.gameObject.activeInHierarchy)
                    Call(b, message);
        }

        /// <summary>Calls a method by name, private ones too, as the engine's messages and Invoke do.</summary>
        internal static void Call(MonoBehaviour b, string name, params object[] args)
        {
            Type type = b.GetType();
            if (!methods.TryGetValue((type, name), out MethodInfo m))
            {
                for (Type t = type; m == null && t != null; t = t.BaseType)
                    m = t.GetMethods(Members).FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args.Length);
                methods[(type, name)] = m;
            }
            try { m?.Invoke(b, args); }
            catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
        }

        /// <summary>
        /// Public fields of arrays, lists, strings and [Serializable] classes that nothing set come
        /// out of the engine's serialization empty rather than null.
        /// </summary>
        internal static void FillSerialized(Component c)
        {
            foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
            {
                Type t = f.FieldType;
                if (f.GetValue(c) != null || typeof(Object).IsAssignableFrom(t))
                    continue;
                if (t == typeof(string))
                    f.SetValue(c, "");
                else if (t.IsArray)
                    f.SetValue(c, Array.CreateInstance(t.GetElementType(), 0));
                else if (t.IsClass && Attribute.IsDefined(t, typeof(SerializableAttribute)))
                    f.SetValue(c, Activator.CreateInstance(t));
            }
        }

        /// <summary>
        /// Copies an object with its components and children. Field values are copied; references
        /// into the original's hierarchy point at the copy's, and lists and arrays are new.
        /// </summary>
        internal static GameObject Clone(GameObject original, Vector3 position)
        {
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            bool wasBuilding = building;
            building = true;
            GameObject copy;
            try
            {
                copy = CloneTree(original, null, map);
                copy.name = original.name + "(Clone)";
                foreach (var pair in map.ToList())
                    if (pair.Key is Component c && !(c is Transform))
                        for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
                            if (t != typeof(MonoBehaviour))
                                foreach (FieldInfo f in t.GetFields(Members))
                                    f.SetValue(pair.Value, MapValue(f.GetValue(c), map));
            }
            finally { building = wasBuilding; }
            copy.transform.position = position;
            copy.transform.localRotationZ = 0;
            Wake(copy);
            return copy;
        }

        static GameObject CloneTree(GameObject s, Transform parent, Dictionary<object, object> map)
        {
            var g = new GameObject(s.name, s.transform is RectTransform) { tag = s.tag, hideFlags = s.hideFlags };
            g.SetActive(s.activeSelf);
            map[s] = g;
            map[s.transform] = g.transform;
            g.transform.SetParent(parent);
            g.transform.localPosition = s.transform.localPosition;
            g.transform.localScale = s.transform.localScale;
            g.transform.localRotationZ = s.transform.localRotationZ;
            if (s.transform is RectTransform r)
                ((RectTransform)g.transform).anchoredPosition = r.anchoredPosition;
            foreach (Component c in s.components.Where(c => !(c is Transform)))
            {
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.name = c.name;
                g.Attach(n);
                map[c] = n;
            }
            for (int i = 0; i < s.transform.childCount; i++)
                CloneTree(s.transform.GetChild(i).gameObject, g.transform, map);
            return g;
        }

        static object MapValue(object v, Dictionary<object, object> map)
        {
            if (v == null || v is string || v.GetType().IsValueType)
                return v;
            if (map.TryGetValue(v, out object mapped))
                return mapped;
            if (v is Array a)
            {
                var b = (Array)a.Clone();
                for (int i = 0; i < b.Length; i++)
                    b.SetValue(MapValue(a.GetValue(i), map), i);
                return b;
            }
            if (v is IList list && v.GetType().IsGenericType)
            {
                var n = (IList)Activator.CreateInstance(v.GetType());
                foreach (object e in list)
                    n.Add(MapValue(e, map));
                return n;
            }
            return v;
        }
    }
}

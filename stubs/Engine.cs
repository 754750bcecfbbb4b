// Stand-in for the Unity engine (not here): its object model and frame loop. Objects, components,
// Instantiate as a deep copy, Destroy at the end of the frame, the messages that the engine sends
// to scripts, Invoke and coroutines. The host (the player) builds scenes and drives the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("player")]

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }
        [NonSerialized] internal bool destroyed;

        /// <summary>
        /// Only a GameObject can be copied here: a component fails the cast and throws, where Unity
        /// copies the component's whole object and returns the copied component.
        /// </summary>
        public static Object Instantiate(Object original) => Engine.Instantiate((GameObject)original);

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            // The rotation argument is ignored here, so the copy keeps the original's angles,
            // unlike Unity, which sets the given rotation.
            var copy = Engine.Instantiate((GameObject)original);
            copy.transform.position = position;
            return copy;
        }

        public static void Destroy(Object obj) => Engine.destroyQueue.Add(obj);

        public static void DontDestroyOnLoad(Object target) =>
            ((target as Component)?.gameObject ?? (GameObject)target).keep = true;
    }

    public sealed class GameObject : Object
    {
        [NonSerialized] internal readonly List<Component> components = new List<Component>();
        internal bool active = true, asset, keep;
        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            // Every object gets a RectTransform in this stub, where a new GameObject in Unity gets
            // a plain Transform.
            transform = new RectTransform();
            Attach(transform);
            Engine.objects.Add(this);
        }

        public GameObject gameObject => this;
        public bool activeSelf => active;
        public bool activeInHierarchy => active && !asset && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (active == value) return;
            bool was = activeInHierarchy;
            active = value;
            if (was != activeInHierarchy) Engine.ActiveChanged(this, !was);
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T GetComponentInChildren<T>()
        {
            if (!activeInHierarchy) return default;
            var own = GetComponent<T>();
            if (own != null) return own;
            foreach (var child in transform.children)
            {
                var found = child.gameObject.GetComponentInChildren<T>();
                if (found != null) return found;
            }
            return default;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            if (Engine.deferring > 0) Engine.pending.Add(c);
            else if (activeInHierarchy) Engine.Enable(c);
            return c;
        }

        void Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
        }

        // Active objects only, as the engine finds them.
        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
    }

    public class Component : Object
    {
        [NonSerialized] GameObject owner;
        public GameObject gameObject { get => owner; internal set => owner = value; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;

        public bool enabled
        {
            get => isEnabled;
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                if (this is MonoBehaviour mb && mb.awoken && gameObject.activeInHierarchy) Engine.Call(this, value ? "OnEnable" : "OnDisable");
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool awoken, started;

        public void Invoke(string methodName, float time) => Engine.invokes.Add((this, methodName, Time.time + time));
        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartRoutine(this, routine);
    }

    public class ScriptableObject : Object
    {
        public static ScriptableObject CreateInstance(string className) =>
            (ScriptableObject)Activator.CreateInstance(AppDomain.CurrentDomain.GetAssemblies()
                .Select(a => a.GetType(className)).First(t => t != null));

        /// <summary>
        /// No Awake or OnEnable is sent to the new object in this stub, where Unity sends both on
        /// creation.
        /// </summary>
        public static T CreateInstance<T>() where T : ScriptableObject => (T)Activator.CreateInstance(typeof(T));
    }

    public class Transform : Component
    {
        [NonSerialized] internal Transform parentTransform;
        [NonSerialized] internal readonly List<Transform> children = new List<Transform>();
        [NonSerialized] internal bool changed;
        Vector3 local, scale = new Vector3(1, 1, 1), euler;

        void Change() => changed |= Engine.deferring == 0;

        public Vector3 localPosition { get => local; set { local = value; Change(); } }
        public Vector3 localScale { get => scale; set { scale = value; Change(); } }
        public Vector3 eulerAngles { get => euler; set { euler = value; Change(); } }

        public Vector3 position
        {
            // Only the parent's position is added here, and its rotation and scale are ignored,
            // where Unity applies all three to get a world position; eulerAngles never move
            // anything in this stub.
            get => parentTransform == null ? local : parentTransform.position + local;
            set => localPosition = parentTransform == null ? value : value - parentTransform.position;
        }

        public Transform parent => parentTransform;

        public void SetParent(Transform p) => SetParent(p, true);

        public void SetParent(Transform p, bool worldPositionStays)
        {
            var world = position;
            parentTransform?.children.Remove(this);
            parentTransform = p;
            p?.children.Add(this);
            if (p != null && p.gameObject.asset) gameObject.asset = true;
            if (worldPositionStays) position = world;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition
        {
            // The local x and y are read straight back here, where Unity measures anchoredPosition
            // from the anchors and pivot.
            get => new Vector2(localPosition.x, localPosition.y);
            set => localPosition = new Vector3(value.x, value.y, localPosition.z);
        }
    }

    public class YieldInstruction { }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class Coroutine : YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    /// <summary>
    /// The host's side of the stand-in: it builds scenes, runs frames and reads what was printed.
    /// </summary>
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static readonly List<Component> pending = new List<Component>();
        internal static readonly List<(MonoBehaviour target, string method, float time)> invokes = new List<(MonoBehaviour, string, float)>();
        static readonly List<(MonoBehaviour owner, IEnumerator routine, object wait, float until)> routines = new List<(MonoBehaviour, IEnumerator, object, float)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        static readonly Stopwatch clock = new Stopwatch();
        internal static int deferring;

        public const float FrameSeconds = 1f / 60f;
        internal static string DataPath = "data";
        internal static readonly string ResourcesPath = System.IO.Path.Combine(AppContext.BaseDirectory, "Resources");
        public static readonly List<string> Log = new List<string>();
        public static readonly List<string> Errors = new List<string>();
        public static Touch[] Touches = new Touch[0];
        public static bool Paused;
        /// <summary>Called for every component of a scene once it is built, before its Awake.</summary>
        public static Action<Component> Built;

        public static IEnumerable<GameObject> Objects => objects.ToList();

        public static void Print(string line)
        {
            Log.Add(line);
            Console.WriteLine(line);
        }

        internal static void Error(string message)
        {
            Errors.Add(message);
            Print("error: " + message);
        }

        /// <summary>Ends everything from an earlier run and starts the clock again.</summary>
        public static void Reset(string dataPath)
        {
            foreach (var g in objects.ToList()) DestroyNow(g);
            destroyQueue.Clear(); invokes.Clear(); routines.Clear(); touching.Clear(); pending.Clear();
            Log.Clear(); Errors.Clear();
            Touches = new Touch[0];
            Paused = false;
            Screen.width = 1080;
            Screen.height = 1920;
            DataPath = dataPath;
            System.IO.Directory.CreateDirectory(dataPath);
            PlayerPrefs.Load();
            SceneManager.pendingScene = null;
            Social.Active = new SocialPlatforms.Local();
            Soomla.Store.SoomlaStore.Reset();
            Time.time = 0;
            clock.Restart();
        }

        /// <summary>Marks a built hierarchy as a prefab: out of the scene, copied by Instantiate.</summary>
        public static GameObject Prefab(GameObject root)
        {
            foreach (var g in Tree(root)) { g.asset = true; objects.Remove(g); }
            return root;
        }

        static IEnumerable<GameObject> Tree(GameObject root) =>
            new[] { root }.Concat(root.transform.children.SelectMany(c => Tree(c.gameObject)));

        internal static void Build(Action build)
        {
            deferring++;
            try { build(); }
            finally { deferring--; }
            foreach (var c in pending) Built?.Invoke(c);
            Flush();
        }

        static void Flush()
        {
            var list = pending.ToList();
            pending.Clear();
            foreach (var c in list)
                if (!c.destroyed && c.gameObject.activeInHierarchy) Enable(c);
        }

        internal static GameObject Instantiate(GameObject original)
        {
            var map = new Dictionary<Object, Object>();
            deferring++;
            GameObject copy;
            try
            {
                copy = CloneTree(original, null, map);
                copy.name = original.name + "(Clone)";
                foreach (var pair in map)
                    if (pair.Key is Component c && !(c is Transform)) CopyFields(c, (Component)pair.Value, map);
            }
            finally { deferring--; }
            Flush();
            return copy;
        }

        static GameObject CloneTree(GameObject g, Transform parent, Dictionary<Object, Object> map)
        {
            var c = new GameObject(g.name) { active = g.active };
            c.transform.localPosition = g.transform.localPosition;
            c.transform.localScale = g.transform.localScale;
            c.transform.eulerAngles = g.transform.eulerAngles;
            c.transform.SetParent(parent, false);
            map[g] = c;
            map[g.transform] = c.transform;
            foreach (var comp in g.components.Where(x => !(x is Transform)))
                map[comp] = c.AddComponent(comp.GetType());
            foreach (var child in g.transform.children) CloneTree(child.gameObject, c.transform, map);
            return c;
        }

        // Copies what the engine would serialise, pointing references inside the copied tree at the copies.
        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            object Remap(object v) => v is Object o && map.TryGetValue(o, out var m) ? m : v;
            for (var t = from.GetType(); t != typeof(Component); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Every other field is copied here, private ones included, where Unity copies
                    // only public or SerializeField fields of serialisable types.
                    if (f.IsNotSerialized) continue;
                    var v = f.GetValue(from);
                    if (v is UnityEvent e) v = e.Remap(Remap);
                    else if (v is Array a)
                    {
                        var copy = (Array)a.Clone();
                        for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i)), i);
                        v = copy;
                    }
                    else v = Remap(v);
                    f.SetValue(to, v);
                }
        }

        internal static void Enable(Component c)
        {
            if (!(c is MonoBehaviour mb)) return;
            if (!mb.awoken) { mb.awoken = true; Call(mb, "Awake"); }
            if (mb.enabled && !mb.destroyed) Call(mb, "OnEnable");
        }

        internal static void ActiveChanged(GameObject g, bool nowActive)
        {
            if (deferring > 0) return;
            foreach (var c in g.components.ToList())
            {
                if (nowActive) Enable(c);
                else if (c is MonoBehaviour mb && mb.awoken && mb.enabled) Call(mb, "OnDisable");
            }
            foreach (var child in g.transform.children.ToList())
                if (child.gameObject.active) ActiveChanged(child.gameObject, nowActive);
        }

        /// <summary>Sends a message to the object's scripts, as the engine does (private methods too).</summary>
        public static void Send(GameObject g, string message, params object[] args)
        {
            foreach (var mb in g.components.OfType<MonoBehaviour>().ToList())
                if (mb.enabled && !mb.destroyed) Call(mb, message, args);
        }

        internal static bool Call(Object target, string name, params object[] args)
        {
            var type = target.GetType();
            if (!methods.TryGetValue((type, name), out var m))
            {
                for (var t = type; m == null && t != null; t = t.BaseType)
                    m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, args.Select(a => a.GetType()).ToArray(), null);
                methods[(type, name)] = m;
            }
            if (m == null) return false;
            Guard(() => m.Invoke(target, args), type.Name + "." + name);
            return true;
        }

        /// <summary>Runs host or script code; an exception is printed and the frame goes on, as in the engine.</summary>
        internal static void Guard(Action action, string where)
        {
            try { action(); }
            catch (Exception e)
            {
                while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
                Error($"{e.GetType().Name}: {e.Message} (in {where}) {e.StackTrace?.Split('\n').FirstOrDefault()?.Trim()}");
            }
        }

        internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator routine)
        {
            Step(owner, routine);
            return new Coroutine();
        }

        static void Step(MonoBehaviour owner, IEnumerator routine)
        {
            bool more = false;
            Guard(() => more = routine.MoveNext(), owner.GetType().Name + " coroutine");
            if (!more || owner.destroyed) return;
            var wait = routine.Current;
            routines.Add((owner, routine, wait, wait is WaitForSeconds w ? Time.time + w.seconds : 0));
        }

        static void Resume(Func<(MonoBehaviour owner, IEnumerator routine, object wait, float until), bool> due)
        {
            foreach (var r in routines.Where(due).ToList())
            {
                routines.Remove(r);
                if (!r.owner.destroyed) Step(r.owner, r.routine);
            }
        }

        static IEnumerable<MonoBehaviour> Running() => objects.ToList().Where(g => g.activeInHierarchy)
            .SelectMany(g => g.components.OfType<MonoBehaviour>().ToList());

        /// <summary>One frame: Start, physics, the host's input, Update, Invoke, coroutines, LateUpdate, then the end of the frame.</summary>
        public static void Frame(Action input = null)
        {
            float now = (float)clock.Elapsed.TotalSeconds;
            Time.deltaTime = now - Time.time;
            Time.time = now;
            foreach (var mb in Running())
                if (mb.enabled && !mb.started && !mb.destroyed && mb.gameObject.activeInHierarchy) { mb.started = true; Call(mb, "Start"); }
            Physics();
            if (input != null) Guard(input, "input");
            foreach (var mb in Running())
                if (mb.enabled && mb.started && !mb.destroyed && mb.gameObject.activeInHierarchy) Call(mb, "Update");
            foreach (var i in invokes.Where(i => i.time <= now).ToList())
                if (invokes.Remove(i) && !i.target.destroyed) Call(i.target, i.method);
            // Only null, WaitForSeconds and WaitForEndOfFrame are ever resumed, so a routine that
            // yields anything else, such as a Coroutine it started, stops for good in this stub,
            // where Unity would wait for that coroutine to end.
            Resume(r => r.wait == null || r.wait is WaitForSeconds && r.until <= now);
            foreach (var g in objects.ToList().Where(g => g.activeInHierarchy))
            {
                foreach (var a in g.components.OfType<Animation>()) a.Advance(Time.deltaTime);
                foreach (var n in g.components.OfType<NavMeshAgent>()) n.Advance(Time.deltaTime);
            }
            foreach (var mb in Running())
                if (mb.enabled && mb.started && !mb.destroyed) Call(mb, "LateUpdate");
            Resume(r => r.wait is WaitForEndOfFrame);
            EndOfFrame();
        }

        static void EndOfFrame()
        {
            while (destroyQueue.Count > 0)
            {
                var list = destroyQueue.ToList();
                destroyQueue.Clear();
                foreach (var o in list) DestroyNow(o);
            }
            var scene = SceneManager.pendingScene;
            if (scene == null) return;
            SceneManager.pendingScene = null;
            foreach (var g in objects.Where(g => g.transform.parent == null && !g.keep).ToList()) DestroyNow(g);
            SceneManager.Build(scene);
        }

        /// <summary>Runs frames for that many seconds of real time; while paused, time passes without frames.</summary>
        public static void Wait(double seconds)
        {
            var end = clock.Elapsed.TotalSeconds + seconds;
            do
            {
                var next = clock.Elapsed.TotalSeconds + FrameSeconds;
                if (!Paused) Frame();
                while (clock.Elapsed.TotalSeconds < Math.Min(next, end)) System.Threading.Thread.Sleep(1);
            } while (clock.Elapsed.TotalSeconds < end);
        }

        static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            if (o is GameObject g)
            {
                foreach (var child in g.transform.children.ToList()) DestroyNow(child.gameObject);
                foreach (var c in g.components.ToList()) DestroyNow(c);
                g.transform.parent?.children.Remove(g.transform);
                objects.Remove(g);
            }
            else if (o is Component c)
            {
                if (c is MonoBehaviour mb && mb.awoken)
                {
                    if (mb.enabled && c.gameObject.activeInHierarchy) Call(mb, "OnDisable");
                    Call(mb, "OnDestroy");
                }
                c.gameObject.components.Remove(c);
                invokes.RemoveAll(i => i.target == c);
                routines.RemoveAll(r => r.owner == c);
            }
            else Call(o, "OnDestroy");
            o.destroyed = true;
        }

        // Moving bodies fall and fly; the first overlap with another collider is a trigger on both objects.
        static void Physics()
        {
            // Bodies move once per frame by the frame's deltaTime here, not in Unity's fixed 0.02
            // s steps, and no FixedUpdate is sent.
            float dt = Time.deltaTime;
            foreach (var body in objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Rigidbody>()).ToList())
            {
                // A body at rest never starts to fall here, even with useGravity set, where Unity
                // pulls it down; only a body that is already moving feels gravity.
                if (body.velocity == Vector3.zero) continue;
                if (body.useGravity) body.velocity += new Vector3(0, -9.81f, 0) * dt;
                body.transform.position += body.velocity * dt;
                var others = objects.Where(g => g.activeInHierarchy && g != body.gameObject).SelectMany(g => g.components.OfType<Collider>()).ToList();
                foreach (var a in body.gameObject.components.OfType<Collider>().ToList())
                    foreach (var b in others)
                    {
                        if (!(a.enabled && b.enabled && a.Overlaps(b))) { touching.Remove((a, b)); continue; }
                        if (!touching.Add((a, b))) continue;
                        // Every overlap is sent as OnTriggerEnter here, whether or not a collider
                        // is a trigger, where Unity sends OnCollisionEnter for two solid
                        // colliders; no exit or stay message is sent when the colliders part.
                        foreach (var mb in a.gameObject.components.OfType<MonoBehaviour>().ToList()) Call(mb, "OnTriggerEnter", b);
                        foreach (var mb in b.gameObject.components.OfType<MonoBehaviour>().ToList()) Call(mb, "OnTriggerEnter", a);
                    }
            }
        }
    }
}

// Stand-in for the Unity engine's object model and frame loop (a plain replacement, not Unity's code):
// GameObject, Component, Transform, MonoBehaviour messages, coroutines, Invoke, trigger colliders, and
// Engine, the host's handle on the loop (one Frame at 60 frames a second, Run for a number of seconds).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }

        /// <summary>
        /// Only a null check here; Unity's version also gives false for an object that has been
        /// destroyed.
        /// </summary>
        public static implicit operator bool(Object o) => o != null;

        /// <summary>Deep copy of a GameObject's hierarchy; references inside the hierarchy point at the copies.</summary>
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            var map = new Dictionary<object, object>();
            // Only a GameObject can be copied in this stub; Unity's Instantiate also takes a
            // component and copies its whole GameObject.
            GameObject copy = ((GameObject)original).clone(map, null);
            foreach (var pair in map)
                if (pair.Key is Component c && !(c is Transform)) copyFields(c, pair.Value, map);
            copy.name += "(Clone)";
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            copy.awaken();
            return copy;
        }

        /// <summary>
        /// Copies private and non-serialized fields as well, where Unity's Instantiate copies only
        /// serialized ones.
        /// </summary>
        static void copyFields(object from, object to, Dictionary<object, object> map)
        {
            for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType)
            {
                if (t == typeof(MonoBehaviour)) continue;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object value = f.GetValue(from);
                    if (value != null && map.TryGetValue(value, out object inside)) value = inside;
                    else if (value is Array array) value = array.Clone();
                    f.SetValue(to, value);
                }
            }
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public int layer;
        public Transform transform;
        internal List<Component> components = new List<Component>();
        bool active = true;

        public GameObject(string name = "GameObject")
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            Engine.roots.Add(this);
        }

        public bool activeSelf => active;

        /// <summary>Active itself, under active parents, and in the loaded scene (prefabs are not).</summary>
        public bool activeInHierarchy => active && (transform.parent ? transform.parent.gameObject.activeInHierarchy : Engine.roots.Contains(this));

        /// <summary>
        /// Deactivating sends no OnDisable here, unlike Unity; reactivating sends OnEnable through
        /// awaken.
        /// </summary>
        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            active = value;
            if (!was) awaken();
            else if (!value) Engine.routines.ForEach(r => r.done |= r.method == null && !r.owner.gameObject.activeInHierarchy);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T { gameObject = this };
            components.Add(c);
            if (c is MonoBehaviour b && activeInHierarchy && !Engine.loading) b.wake();
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public static GameObject Find(string name) => Engine.scene().FirstOrDefault(g => g.name == name);

        /// <summary>Sends Awake (once) and OnEnable through the active part of this hierarchy.</summary>
        internal void awaken()
        {
            if (Engine.loading || !activeInHierarchy) return;
            foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToList()) b.wake();
            foreach (Transform child in transform.children.ToList()) child.gameObject.awaken();
        }

        internal GameObject clone(Dictionary<object, object> map, Transform parent)
        {
            var copy = new GameObject(name) { tag = tag, layer = layer, active = active };
            map[this] = copy;
            map[transform] = copy.transform;
            copy.transform.link(parent);
            copy.transform.localPosition = transform.localPosition;
            copy.transform.rotation = transform.rotation;
            copy.transform.localScale = transform.localScale;
            foreach (Component c in components.Skip(1))
            {
                var k = (Component)Activator.CreateInstance(c.GetType());
                k.gameObject = copy;
                copy.components.Add(k);
                map[c] = k;
            }
            foreach (Transform child in transform.children) child.gameObject.clone(map, copy.transform);
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain field: setting it sends neither OnEnable nor OnDisable, which Unity's enabled
        /// property does.
        /// </summary>
        public bool enabled = true;
    }

    /// <summary>World position is the parents' positions plus the local one; parents' rotation and scale are ignored.</summary>
    public class Transform : Component
    {
        Transform mParent;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Quaternion rotation = Quaternion.identity;

        public Vector3 position
        {
            get => mParent ? mParent.position + localPosition : localPosition;
            set => localPosition = mParent ? value - mParent.position : value;
        }

        public Vector3 eulerAngles
        {
            get => rotation.eulerAngles;
            set => rotation = Quaternion.Euler(value);
        }

        public Transform parent
        {
            get => mParent;
            set
            {
                Vector3 world = position;
                link(value);
                position = world;
            }
        }

        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        internal void link(Transform to)
        {
            if (mParent) mParent.children.Remove(this);
            else Engine.roots.Remove(gameObject);
            mParent = to;
            if (to) to.children.Add(this);
            else Engine.roots.Add(gameObject);
        }
    }

    public class MonoBehaviour : Behaviour
    {
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        bool awoken;
        internal bool started;

        public void StartCoroutine(IEnumerator routine)
        {
            var r = new Engine.Routine { owner = this, body = routine };
            Engine.routines.Add(r);
            r.step();
        }

        public void Invoke(string methodName, float time) =>
            Engine.routines.Add(new Engine.Routine { owner = this, method = methodName, until = Engine.now + time });

        public void CancelInvoke() => Engine.routines.ForEach(r => r.done |= r.owner == this && r.method != null);

        internal void wake()
        {
            if (!awoken)
            {
                awoken = true;
                send("Awake");
            }
            if (enabled) send("OnEnable");
        }

        /// <summary>Calls a message by name, private ones too, when this behaviour's class has it.</summary>
        internal void send(string message, params object[] args)
        {
            var key = (GetType(), message);
            if (!methods.TryGetValue(key, out MethodInfo m))
                methods[key] = m = GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            m?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null);
        }
    }

    /// <summary>A sphere trigger or body: radius scaled by its own localScale.x, overlap measured on x and z.</summary>
    public class Collider : Component
    {
        public float radius = 0.5f;
        public bool isTrigger;
        internal HashSet<Collider> inside = new HashSet<Collider>();
        internal long frame;

        internal bool overlaps(Collider other)
        {
            Vector3 a = transform.position, b = other.transform.position;
            float reach = radius * transform.localScale.x + other.radius * other.transform.localScale.x;
            return (a.x - b.x) * (a.x - b.x) + (a.z - b.z) * (a.z - b.z) < reach * reach;
        }
    }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    /// <summary>The host's side of the loop: the scene's root objects, coroutines, invokes and frames.</summary>
    public static class Engine
    {
        internal static List<GameObject> roots = new List<GameObject>();
        internal static List<Routine> routines = new List<Routine>();
        internal static bool loading, inFrame;
        internal static double now;
        static long frames;

        internal class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public string method;
            public double until;
            public long frame;
            public bool done;

            public void step()
            {
                if (method != null)
                {
                    done = true;
                    owner.send(method);
                }
                else if (!body.MoveNext()) done = true;
                else
                {
                    until = body.Current is WaitForSeconds w ? now + w.seconds : 0;
                    frame = frames;
                }
            }
        }

        /// <summary>Every object of the loaded scene that is active in the hierarchy, parents first.</summary>
        internal static IEnumerable<GameObject> scene()
        {
            var stack = new Stack<GameObject>(roots.Where(g => g.activeSelf).Reverse());
            while (stack.Count > 0)
            {
                GameObject g = stack.Pop();
                yield return g;
                for (int i = g.transform.childCount - 1; i >= 0; i--)
                    if (g.transform.GetChild(i).gameObject.activeSelf) stack.Push(g.transform.GetChild(i).gameObject);
            }
        }

        static List<MonoBehaviour> behaviours() => scene().SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();

        static bool live(Behaviour b) => b.enabled && b.gameObject.activeInHierarchy;

        /// <summary>Empties the scene, runs a builder with messages held back, then wakes what it built.</summary>
        internal static void load(Action build)
        {
            roots.Clear();
            routines.Clear();
            loading = true;
            try { build?.Invoke(); }
            finally { loading = false; }
            foreach (GameObject g in roots.ToList()) g.awaken();
        }

        public static void Run(float seconds)
        {
            for (int n = (int)Math.Round(seconds * 60); n > 0; n--) Frame();
        }

        /// <summary>One frame: starts, triggers, updates, coroutines and invokes, then a pending scene load.</summary>
        public static void Frame()
        {
            inFrame = true;
            frames++;
            // Every frame lasts exactly timeScale/60 seconds, not the measured frame time Unity
            // uses.
            Time.deltaTime = Time.smoothDeltaTime = Time.timeScale / 60f;
            now += Time.deltaTime;
            Time.time = (float)now;
            foreach (MonoBehaviour b in behaviours())
                if (!b.started && live(b))
                {
                    b.started = true;
                    b.send("Start");
                }
            triggers();
            foreach (MonoBehaviour b in behaviours())
                if (live(b)) b.send("Update");
            foreach (Routine r in routines.ToList())
                if (!r.done && now >= r.until - 1e-6 && r.frame < frames) r.step();
            routines.RemoveAll(r => r.done);
            Input.endFrame();
            inFrame = false;
            SceneManagement.SceneManager.flush();
        }

        /// <summary>
        /// Trigger messages go only to the trigger's own behaviours and need no Rigidbody; Unity
        /// also sends them to the other collider's object and needs a Rigidbody on one side.
        /// </summary>
        static void triggers()
        {
            List<Collider> all = scene().SelectMany(g => g.components.OfType<Collider>()).ToList();
            foreach (Collider t in all.Where(c => c.isTrigger))
            {
                if (t.frame != frames - 1) t.inside.Clear();
                t.frame = frames;
                var touching = new HashSet<Collider>(all.Where(c => !c.isTrigger && c.gameObject.activeInHierarchy && t.overlaps(c)));
                foreach (Collider c in touching)
                    foreach (MonoBehaviour b in t.gameObject.components.OfType<MonoBehaviour>().ToList())
                        if (live(b)) b.send(t.inside.Contains(c) ? "OnTriggerStay" : "OnTriggerEnter", c);
                foreach (Collider c in t.inside.Where(c => !touching.Contains(c)).ToList())
                    foreach (MonoBehaviour b in t.gameObject.components.OfType<MonoBehaviour>().ToList())
                        if (live(b)) b.send("OnTriggerExit", c);
                t.inside = touching;
            }
        }
    }
}

// Stand-in for the Unity engine (UnityEngine): objects, game objects, components, transforms and the
// life cycle by reflection (Awake, OnEnable, Start, Update, LateUpdate, OnDisable, OnDestroy),
// Instantiate, placeholders of prefabs that grow what is asked of them, tags, layers, messages.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool dead;
        string _name = "";
        public virtual string name { get => _name; set => _name = value; }
        internal Object Copy() { var c = (Object)MemberwiseClone(); c.dead = false; return c; }

        static bool Gone(Object o) => o is null || o.dead;
        public static bool operator ==(Object a, Object b) => Gone(a) || Gone(b) ? Gone(a) && Gone(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !Gone(o);
        public override bool Equals(object o) => o is Object x ? this == x : o is null && dead;
        public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        public override string ToString() => name + " (" + GetType().Name + ")";

        public static T Instantiate<T>(T original) where T : Object => (T)Engine.Clone(original);
        public static void Destroy(Object o) { if (!Gone(o) && !Engine.destroyQueue.Contains(o)) Engine.destroyQueue.Add(o); }
        public static void DestroyImmediate(Object o) { Engine.DestroyNow(o); }
        public static void DontDestroyOnLoad(Object o)
        {
            var go = o as GameObject ?? (o as Component)?.gameObject;
            if (go != null) go.transform.root.gameObject.keep = true;
        }
        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();
        public static T[] FindObjectsOfType<T>() where T : Object =>
            Engine.AllObjects().OfType<T>().Where(x => x is Component c ? c.gameObject.activeInHierarchy : x is GameObject g ? g.activeInHierarchy : true).ToArray();
    }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> comps = new List<Component>();
        internal bool self = true, placeholder, asset, keep;
        public int layer;
        /// <summary>
        /// Any string is accepted as a tag here, where Unity throws for a tag that is not defined
        /// in its tag settings.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public Transform transform => (Transform)comps[0];
        public GameObject gameObject => this;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, false, false) { }
        internal GameObject(string name, bool placeholder, bool asset)
        {
            this.name = name; this.placeholder = placeholder; this.asset = asset;
            var tr = placeholder ? new RectTransform() : new Transform();
            tr.gameObject = this; tr.awoken = true; comps.Add(tr);
            if (!asset) Engine.objects.Add(this);
        }

        public bool activeSelf => self;
        public bool activeInHierarchy => self && !asset && !dead && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);
        public void SetActive(bool value)
        {
            if (self == value) return;
            self = value;
            Engine.Refresh(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type t)
        {
            if (typeof(RectTransform).IsAssignableFrom(t)) return Engine.ToRect(this);
            if (typeof(Transform).IsAssignableFrom(t)) return transform;
            if (t.Namespace == "UnityEngine.UI" || t == typeof(Canvas)) Engine.ToRect(this);
            var c = (Component)Activator.CreateInstance(t, true);
            c.gameObject = this;
            comps.Add(c);
            if (!asset) Engine.comps.Add(c);
            if (placeholder) Engine.Fill(c);
            Engine.Refresh(this, c);
            return c;
        }

        // placeholders add what the prefab would have held
        internal Component Find(Type t, bool add)
        {
            foreach (var c in comps) if (t.IsInstanceOfType(c) && !c.dead) return c;
            // Unity's GetComponent gives null for a component the object lacks and never adds one.
            // Here a placeholder adds any concrete, non-generic Component type and returns the new
            // one.
            return add && placeholder && Engine.Addable(t) ? AddComponent(t) : null;
        }
        public T GetComponent<T>() => (T)(object)Find(typeof(T), true);
        public T[] GetComponents<T>() => comps.Where(c => c is T && !c.dead).Cast<T>().ToArray();
        public T GetComponentInChildren<T>()
        {
            var c = Engine.Tree(this).Where(g => g.activeInHierarchy || g.asset).Select(g => g.Find(typeof(T), false)).FirstOrDefault(x => x != null);
            // When no active object below has the type, the search ends on this object itself. A
            // placeholder then grows the component here, where Unity gives null.
            return (T)(object)(c ?? Find(typeof(T), true));
        }
        public T[] GetComponentsInChildren<T>() =>
            Engine.Tree(this).Where(g => g.activeInHierarchy || g.asset).SelectMany(g => g.comps).Where(c => c is T && !c.dead).Cast<T>().ToArray();
        public T GetComponentInParent<T>()
        {
            GameObject top = this;
            for (var g = this; g != null; g = g.transform.parent?.gameObject)
            {
                var c = g.Find(typeof(T), false);
                if (c != null) return (T)(object)c;
                if (g.placeholder) top = g;
            }
            // a placeholder's root holds the engine's own parts (Canvas, GraphicRaycaster, ScrollRect) it lacks
            return (T)(object)top.Find(typeof(T), typeof(T).Assembly == typeof(Engine).Assembly);
        }

        public void SendMessage(string method, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            if (!Engine.Send(this, method, value) && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + method + " has no receiver!");
        }
        public void SendMessageUpwards(string method, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            bool got = false;
            for (var t = transform; t != null; t = t.parent) got |= Engine.Send(t.gameObject, method, value);
            if (!got && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + method + " has no receiver!");
        }

        public static GameObject Find(string name)
        {
            var parts = name.Trim('/').Split('/');
            foreach (var g in Engine.objects.ToArray())
            {
                if (!g.activeInHierarchy) continue;
                if (parts.Length == 1 ? g.name == name : g.transform.parent is null && g.name == parts[0])
                {
                    var t = parts.Length == 1 ? g.transform : g.transform.Lookup(string.Join("/", parts.Skip(1)), false);
                    if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                }
            }
            return null;
        }
        /// <summary>
        /// A tag that is not defined gives null in this stub, unlike Unity, which throws.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) => Engine.objects.FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);
    }

    public class Component : Object
    {
        internal bool awoken, on, started;
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T[] GetComponents<T>() => gameObject.GetComponents<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();
        public T GetComponentInParent<T>() => gameObject.GetComponentInParent<T>();
        public void SendMessageUpwards(string m, object v = null, SendMessageOptions o = SendMessageOptions.RequireReceiver) { gameObject.SendMessageUpwards(m, v, o); }
    }

    public class Behaviour : Component
    {
        bool _enabled = true;
        public bool enabled
        {
            get => _enabled;
            set { if (_enabled == value) return; _enabled = value; if (gameObject != null) Engine.Refresh(gameObject, this); }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy) { Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!"); return null; }
            return Engine.StartCo(this, routine);
        }
        public void StopCoroutine(Coroutine c) { if (c != null) c.done = true; }
        public void StopAllCoroutines() { Engine.StopRoutines(this); }
        public void InvokeRepeating(string method, float time, float rate) { Engine.invokes.Add(new Engine.Inv { owner = this, method = method, at = Time.timeD + time, rate = rate }); }
    }

    public class Transform : Component
    {
        internal Transform _parent;
        internal List<Transform> kids = new List<Transform>();
        internal Vector3 lp, ls = Vector3.one;
        internal Quaternion lr = Quaternion.identity;

        public Vector3 localPosition { get => lp; set => lp = value; }
        public Quaternion localRotation { get => lr; set => lr = value; }
        public Vector3 localScale { get => ls; set => ls = value; }
        public Vector3 position
        {
            get => _parent is null ? lp : _parent.TransformPoint(lp);
            set => lp = _parent is null ? value : _parent.InverseTransformPoint(value);
        }
        public Quaternion rotation
        {
            get => _parent is null ? lr : _parent.rotation * lr;
            set => lr = _parent is null ? value : Quaternion.Inverse(_parent.rotation) * value;
        }
        internal Vector3 lossyScale => _parent is null ? ls : Vector3.Scale(_parent.lossyScale, ls);
        public Vector3 forward => rotation * Vector3.forward;
        public Vector3 up => rotation * Vector3.up;

        public Vector3 TransformPoint(Vector3 p)
        {
            var v = lp + lr * Vector3.Scale(ls, p);
            return _parent is null ? v : _parent.TransformPoint(v);
        }
        internal Vector3 InverseTransformPoint(Vector3 p)
        {
            if (!(_parent is null)) p = _parent.InverseTransformPoint(p);
            var v = Quaternion.Inverse(lr) * (p - lp);
            return new Vector3(ls.x == 0 ? 0 : v.x / ls.x, ls.y == 0 ? 0 : v.y / ls.y, ls.z == 0 ? 0 : v.z / ls.z);
        }
        public void Rotate(Vector3 euler) { lr = lr * Quaternion.Euler(euler); }

        public Transform parent { get => _parent; set => SetParent(value, true); }
        public Transform root => _parent is null ? this : _parent.root;
        public int childCount => kids.Count;
        public Transform GetChild(int i)
        {
            while (gameObject.placeholder && kids.Count <= i) Engine.Child(gameObject, "Child" + kids.Count);
            // Unity throws for an index at or past childCount. A placeholder instead makes
            // children named Child0, Child1 and so on until the index exists, so GetChild(2) with
            // no children makes three. A plain object's list throws here.
            return kids[i];
        }
        public void SetSiblingIndex(int i)
        {
            if (_parent is null) return;
            Engine.Drop(_parent.kids, this);
            _parent.kids.Insert(Math.Max(0, Math.Min(i, _parent.kids.Count)), this);
        }
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (ReferenceEquals(p, _parent)) return;
            Vector3 wp = position, ws = lossyScale; Quaternion wr = rotation;
            if (_parent != null) Engine.Drop(_parent.kids, this);
            _parent = p;
            p?.kids.Add(this);
            if (worldPositionStays)
            {
                position = wp; rotation = wr;
                var s = p is null ? Vector3.one : p.lossyScale;
                ls = new Vector3(s.x == 0 ? ws.x : ws.x / s.x, s.y == 0 ? ws.y : ws.y / s.y, s.z == 0 ? ws.z : ws.z / s.z);
            }
            Engine.Refresh(gameObject);
        }

        /// <summary>
        /// Unity's Find gives null for a path that matches no child. A placeholder grows the
        /// missing steps instead, while a plain object still gives null.
        /// </summary>
        public Transform Find(string path) => Lookup(path, true);
        // a placeholder makes each missing child on first ask
        internal Transform Lookup(string path, bool grow)
        {
            var t = this;
            foreach (var part in path.Split('/'))
            {
                if (part == "") continue;
                var next = t.kids.FirstOrDefault(k => k.name == part && !k.dead);
                if (next is null && grow && t.gameObject.placeholder) next = Engine.Child(t.gameObject, part).transform;
                if (next is null) return null;
                t = next;
            }
            return t;
        }
    }

    public class RectTransform : Transform { }

    public class YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction { internal float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class Coroutine : YieldInstruction
    {
        internal IEnumerator it; internal MonoBehaviour owner; internal bool done;
        internal object wait; internal double until; internal int frame; internal Coroutine parent; internal bool running;
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
}

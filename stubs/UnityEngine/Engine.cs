// Stand-in for the Unity engine (UnityEngine): the frame loop the host drives (Engine.Frame/Wait/Reset),
// coroutines, Invoke timers, destroy queue, scene loads, and the reflection behind the life cycle.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Linq.Expressions;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Component> comps = new List<Component>(); // every component but transforms, dead ones dropped each frame
        internal static readonly List<Coroutine> routines = new List<Coroutine>();
        internal static readonly List<Inv> invokes = new List<Inv>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static string pendingScene;
        static bool resetting;

        /// Where a script's exception goes: unset, it leaves Frame (so a test sees it); a host that
        /// sets it gets each one, and the frame goes on, as in Unity.
        public static Action<Exception> onException;

        internal class Inv { public MonoBehaviour owner; public string method; public double at; public float rate; }

        /// Runs one frame of dt seconds: Starts, Update, coroutines, Invokes, LateUpdate, tweens,
        /// end-of-frame coroutines, Rigidbody motion, then the destroy queue and a queued scene load.
        public static void Frame(float dt)
        {
            Time.Step(dt);
            Input.Step();
            foreach (var c in Behaviours()) if (!c.started && c.on && !c.dead)
                {
                    c.started = true;
                    if (Call(c, "Start") is IEnumerator e) StartCo(c, e);
                }
            foreach (var c in Behaviours()) if (c.started && c.on && !c.dead) Call(c, "Update");
            RunRoutines(false);
            foreach (var i in invokes.ToArray())
            {
                if (!invokes.Contains(i) || Time.timeD < i.at - 1e-5) continue;
                if (i.rate > 0) i.at += i.rate; else invokes.Remove(i);
                if (!i.owner.dead) Call(i.owner, i.method);
            }
            foreach (var c in Behaviours()) if (c.started && c.on && !c.dead) Call(c, "LateUpdate");
            DG.Tweening.DOTween.Step(Time.deltaTime);
            RunRoutines(true);
            comps.RemoveAll(c => c.dead);
            // Unity moves a non-kinematic Rigidbody in fixed physics steps, with gravity, drag and
            // collisions. Here its position only moves by velocity times deltaTime once per frame,
            // so a body with zero velocity stays put.
            foreach (var rb in comps.OfType<Rigidbody>().ToArray())
                if (!rb.dead && !rb.isKinematic && rb.gameObject.activeInHierarchy) rb.transform.position += rb.velocity * Time.deltaTime;
            while (destroyQueue.Count > 0)
            {
                var q = destroyQueue.ToArray();
                destroyQueue.Clear();
                foreach (var o in q) DestroyNow(o);
            }
            if (pendingScene != null)
            {
                var name = pendingScene;
                pendingScene = null;
                foreach (var g in objects.Where(g => g.transform.parent is null && !g.keep).ToList()) DestroyNow(g);
                SceneManager.Loaded(name);
            }
        }

        /// Runs frames of 1/30 s until the given seconds have passed.
        public static void Wait(float seconds)
        {
            for (double left = seconds - 1e-4; left > 0; left -= 1 / 30.0) Frame(1 / 30f);
        }

        /// Destroys every object at once and clears timers, coroutines, tweens, input, time and the scene.
        public static void Reset()
        {
            resetting = true;
            try { foreach (var g in objects.Where(g => g.transform.parent is null).ToList()) DestroyNow(g); }
            finally { resetting = false; }
            objects.Clear(); comps.Clear(); routines.Clear(); invokes.Clear(); destroyQueue.Clear();
            pendingScene = null;
            Resources.cache.Clear();
            Input.Reset();
            Time.Reset();
            SceneManager.active = "";
            DG.Tweening.DOTween.Reset();
        }

        /// Every live GameObject followed by its components, in creation order.
        public static IEnumerable<Object> AllObjects()
        {
            foreach (var g in objects.ToArray())
            {
                if (g.dead) continue;
                yield return g;
                foreach (var c in g.comps.ToArray()) if (!c.dead) yield return c;
            }
        }

        static MonoBehaviour[] Behaviours() => comps.OfType<MonoBehaviour>().ToArray();

        // ---- life cycle ----
        internal static void Refresh(GameObject root, Component only = null)
        {
            if (root.asset || root.dead) return;
            foreach (var g in only != null ? new[] { root } : Tree(root).ToArray())
                foreach (var c in only != null ? new[] { only } : g.comps.ToArray())
                {
                    if (c.dead || c is Transform) continue;
                    bool act = g.activeInHierarchy;
                    if (act && !c.awoken) { c.awoken = true; Call(c, "Awake"); }
                    bool want = g.activeInHierarchy && !c.dead && (!(c is Behaviour b) || b.enabled);
                    if (want && !c.on) { c.on = true; Call(c, "OnEnable"); }
                    else if (!want && c.on) { c.on = false; Call(c, "OnDisable"); }
                    if (!g.activeInHierarchy) StopRoutines(c);
                }
        }

        internal static IEnumerable<GameObject> Tree(GameObject g)
        {
            yield return g;
            foreach (var k in g.transform.kids.ToArray()) if (!k.dead) foreach (var x in Tree(k.gameObject)) yield return x;
        }

        internal static void DestroyNow(Object o)
        {
            if (o is null || o.dead) return;
            if (o is GameObject g)
            {
                var tree = Tree(g).ToList();
                foreach (var c in tree.SelectMany(x => x.comps).ToList()) if (c.on) { c.on = false; Call(c, "OnDisable"); }
                foreach (var c in tree.SelectMany(x => x.comps).ToList()) if (c.awoken && !c.dead && !(c is Transform)) Call(c, "OnDestroy");
                foreach (var x in tree) { Drop(objects, x); foreach (var c in x.comps) Forget(c); x.dead = true; }
                if (g.transform._parent != null) Drop(g.transform._parent.kids, g.transform);
            }
            else if (o is Transform) Debug.LogError("Can't destroy Transform component of '" + o.name + "'.");
            else if (o is Component c)
            {
                if (c.on) { c.on = false; Call(c, "OnDisable"); }
                if (c.awoken) Call(c, "OnDestroy");
                Drop(c.gameObject.comps, c);
                Forget(c);
            }
            else o.dead = true;
        }

        internal static void Drop<T>(List<T> list, T x) where T : class
        {
            int i = list.FindIndex(y => ReferenceEquals(y, x));
            if (i >= 0) list.RemoveAt(i);
        }

        static void Forget(Component c)
        {
            c.dead = true;
            StopRoutines(c);
            invokes.RemoveAll(i => ReferenceEquals(i.owner, c));
        }

        /// Ends every coroutine the component runs.
        internal static void StopRoutines(Component c)
        {
            foreach (var r in routines) if (ReferenceEquals(r.owner, c)) r.done = true;
        }

        // ---- messages by reflection (private methods too) ----
        static readonly Dictionary<(Type, string, bool), Func<object, object, object>> methods = new Dictionary<(Type, string, bool), Func<object, object, object>>();
        static Func<object, object, object> Method(Type type, string name, bool arg)
        {
            if (methods.TryGetValue((type, name, arg), out var f)) return f;
            MethodInfo m = null;
            for (int pass = 0; pass < 2 && m == null; pass++)
                for (var t = type; t != null && t.Assembly != typeof(Engine).Assembly && m == null; t = t.BaseType)
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == ((pass == 0) == arg ? 1 : 0));
            if (m != null)
            {
                var self = Expression.Parameter(typeof(object));
                var a = Expression.Parameter(typeof(object));
                var ps = m.GetParameters();
                var args = ps.Select(p => Expression.Condition(Expression.Equal(a, Expression.Constant(null)), Expression.Default(p.ParameterType), Expression.Convert(a, p.ParameterType)));
                Expression call = Expression.Call(Expression.Convert(self, m.DeclaringType), m, args);
                call = m.ReturnType == typeof(void) ? Expression.Block(call, Expression.Constant(null)) : Expression.Convert(call, typeof(object));
                f = Expression.Lambda<Func<object, object, object>>(call, self, a).Compile();
            }
            return methods[(type, name, arg)] = f;
        }

        internal static object Call(Component c, string name, object arg = null)
        {
            var f = Method(c.GetType(), name, arg != null);
            if (f == null) return null;
            try { return f(c, arg); }
            catch (Exception e) when (resetting || onException != null)
            {
                if (!resetting) onException(e);
                return null;
            }
        }

        internal static bool Send(GameObject g, string method, object value)
        {
            bool got = false;
            foreach (var c in g.comps.ToArray().OfType<MonoBehaviour>())
                if (!c.dead && Method(c.GetType(), method, value != null) != null) { got = true; Call(c, method, value); }
            return got;
        }

        // ---- coroutines ----
        internal static Coroutine StartCo(MonoBehaviour owner, IEnumerator it)
        {
            var co = new Coroutine { it = it, owner = owner };
            routines.Add(co);
            Step(co);
            return co;
        }

        static void Step(Coroutine co)
        {
            bool more;
            co.running = true;
            try { more = co.it.MoveNext(); }
            catch (Exception x)
            {
                co.done = true;
                if (onException == null) throw;
                onException(x);
                return;
            }
            finally { co.running = false; }
            if (!more || co.done)
            {
                co.done = true;
                // the coroutine waiting on this one goes on at once
                if (co.parent != null && co.parent.wait == co && !co.parent.done && !co.parent.running) Step(co.parent);
                return;
            }
            var y = co.it.Current;
            co.frame = Time.frameCount;
            if (y is IEnumerator e) y = StartCo(co.owner, e);
            if (y is Coroutine n) n.parent = co;
            co.wait = y;
            if (y is WaitForSeconds w) co.until = Time.timeD + w.seconds;
        }

        static bool Ready(Coroutine co)
        {
            if (co.frame >= Time.frameCount) return false;
            switch (co.wait)
            {
                case WaitForSeconds _: return Time.timeD >= co.until - 1e-5;
                case Coroutine n: return n.done;
                case WWW w: w.Finish(); return true;
                default: return true;
            }
        }

        static void RunRoutines(bool endOfFrame)
        {
            foreach (var co in routines.ToArray())
                if (!co.done && (co.wait is WaitForEndOfFrame) == endOfFrame && (endOfFrame || Ready(co))) Step(co);
            routines.RemoveAll(c => c.done);
        }

        // ---- Instantiate ----
        internal static Object Clone(Object o)
        {
            if (o is null) throw new ArgumentException("The Object you want to instantiate is null.");
            var src = o as GameObject ?? (o as Component)?.gameObject;
            if (src is null) { var copy = o.Copy(); copy.name = o.name + "(Clone)"; return copy; }
            var map = new Dictionary<Object, Object>();
            var root = CopyTree(src, map);
            foreach (var kv in map.ToList()) if (kv.Key is Component c && !(c is Transform)) CopyFields(c, (Component)kv.Value, map);
            root.name = src.name + "(Clone)";
            root.transform.lp = src.transform.position;
            root.transform.lr = src.transform.rotation;
            Refresh(root);
            return o is GameObject ? root : map[o];
        }

        static GameObject CopyTree(GameObject s, Dictionary<Object, Object> map)
        {
            var g = new GameObject(s.name, s.placeholder, false) { layer = s.layer, tag = s.tag };
            g.self = s.self;
            if (s.transform is RectTransform) ToRect(g);
            var t = g.transform;
            t.lp = s.transform.lp; t.lr = s.transform.lr; t.ls = s.transform.ls;
            map[s] = g; map[s.transform] = t;
            foreach (var c in s.comps.Skip(1).Where(c => !c.dead))
            {
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.gameObject = g; g.comps.Add(n); comps.Add(n); map[c] = n;
            }
            foreach (var k in s.transform.kids.Where(k => !k.dead))
            {
                var kg = CopyTree(k.gameObject, map);
                kg.transform._parent = t; t.kids.Add(kg.transform);
            }
            return g;
        }

        static readonly Dictionary<Type, FieldInfo[]> fields = new Dictionary<Type, FieldInfo[]>();
        // the fields Unity serializes: public or [SerializeField] (every field of the stand-in's own components)
        static FieldInfo[] Fields(Type type)
        {
            if (fields.TryGetValue(type, out var fs)) return fs;
            var list = new List<FieldInfo>();
            for (var t = type; t != typeof(Component); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (t.Assembly == typeof(Engine).Assembly ? t != typeof(Transform) : (f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsInitOnly)
                        list.Add(f);
            return fields[type] = list.ToArray();
        }

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            // Unity copies a serialized field that holds a [Serializable] plain class by value. No
            // branch below handles such a field, so the clone keeps what its own constructor set.
            // Array or list items of such classes stay shared with the original.
            foreach (var f in Fields(from.GetType()))
            {
                var v = f.GetValue(from);
                if (f.FieldType.IsValueType || v is string || v is null) f.SetValue(to, v);
                else if (v is Object ob) f.SetValue(to, map.TryGetValue(ob, out var m) ? m : ob);
                else if (v is Array a)
                {
                    var na = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) na.SetValue(Remap(a.GetValue(i), map), i);
                    f.SetValue(to, na);
                }
                else if (v is IList l && f.FieldType.IsGenericType)
                {
                    var nl = (IList)Activator.CreateInstance(v.GetType());
                    foreach (var x in l) nl.Add(Remap(x, map));
                    f.SetValue(to, nl);
                }
            }
        }

        static object Remap(object x, Dictionary<Object, Object> map) => x is Object o && map.TryGetValue(o, out var m) ? m : x;

        // ---- placeholders ----
        internal static bool Addable(Type t) => typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && !t.ContainsGenericParameters;

        internal static GameObject Child(GameObject parent, string name)
        {
            var g = new GameObject(name, true, parent.asset);
            g.transform._parent = parent.transform;
            parent.transform.kids.Add(g.transform);
            return g;
        }

        internal static RectTransform ToRect(GameObject g)
        {
            if (g.transform is RectTransform r) return r;
            var old = g.transform;
            r = new RectTransform { gameObject = g, awoken = true, lp = old.lp, lr = old.lr, ls = old.ls, _parent = old._parent, kids = old.kids };
            if (old._parent != null) old._parent.kids[old._parent.kids.IndexOf(old)] = r;
            foreach (var k in r.kids) k._parent = r;
            g.comps[0] = r;
            old.dead = true;
            return r;
        }

        static readonly HashSet<Type> filling = new HashSet<Type>();
        // fills each empty Object field of a component added on a placeholder, as the prefab would have held it;
        // a child named after the field is reused (a prefab description may have made it)
        internal static void Fill(Component c)
        {
            var type = c.GetType();
            if (!filling.Add(type)) return;
            try
            {
                foreach (var f in Fields(type))
                {
                    if (f.DeclaringType.Assembly == typeof(Engine).Assembly || !typeof(Object).IsAssignableFrom(f.FieldType) || !(f.GetValue(c) is null)) continue;
                    var ft = f.FieldType;
                    // a field holding another screen (a type with its own create) is set by code
                    if (ft.GetMethods(BindingFlags.Public | BindingFlags.Static).Any(m => m.Name == "create" && m.ReturnType == ft)) continue;
                    if (ft == typeof(GameObject)) f.SetValue(c, Slot(c, f.Name).gameObject);
                    else if (typeof(Component).IsAssignableFrom(ft)) { if (Addable(ft)) f.SetValue(c, Slot(c, f.Name).gameObject.Find(ft, true)); }
                    else if (!ft.IsAbstract) f.SetValue(c, Blank(ft, f.Name));
                }
            }
            finally { filling.Remove(type); }
        }

        // the child named after a field: a direct one, else a deeper one (a description may nest it in a row), else a new one
        static Transform Slot(Component c, string name) =>
            c.transform.Lookup(name, false) ?? Tree(c.gameObject).Skip(1).FirstOrDefault(g => g.name == name)?.transform ?? c.transform.Lookup(name, true);

        internal static Object Blank(Type t, string name)
        {
            var o = (Object)Activator.CreateInstance(t, true);
            o.name = name;
            return o;
        }
    }

    public static class Time
    {
        // real time: a frame lasts its step, or longer when more real time has gone by since the
        // last one, and the time within a frame runs on
        internal static double timeD, realTime;
        static readonly System.Diagnostics.Stopwatch sinceFrame = System.Diagnostics.Stopwatch.StartNew();
        public static float time => (float)timeD;
        public static float deltaTime { get; private set; }
        public static float realtimeSinceStartup => (float)(realTime + sinceFrame.Elapsed.TotalSeconds);
        public static int frameCount { get; private set; }
        public static float timeScale { get; set; } = 1;
        internal static void Step(float dt)
        {
            frameCount++;
            realTime += Math.Max(dt, sinceFrame.Elapsed.TotalSeconds);
            sinceFrame.Restart();
            // Unity caps deltaTime at Time.maximumDeltaTime. Here a step of any length counts in
            // full, so Frame(2) advances time by 2 seconds times timeScale.
            deltaTime = dt * timeScale; timeD += deltaTime;
        }
        internal static void Reset() { timeD = realTime = 0; deltaTime = 0; frameCount = 0; timeScale = 1; sinceFrame.Restart(); }
    }
}

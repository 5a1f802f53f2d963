// Stand-in for the Unity engine's player loop: scenes, the life cycle of behaviours (Awake,
// OnEnable, Start, FixedUpdate, Update, OnDisable), coroutines, invokes and messages by name.
// Engine's public members are the host's small surface: register a scene builder, boot, run a
// frame, deliver a contact, mark a prefab, set the mouse and the tilt. Everything else here is
// Unity's own behaviour.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        private sealed class Invocation
        {
            public MonoBehaviour owner;
            public string method;
            public float at, rate;
            public bool done;
        }

        private static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        private static readonly List<GameObject> objects = new List<GameObject>();
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly List<Invocation> invokes = new List<Invocation>();
        private static readonly List<(float at, Action action)> later = new List<(float, Action)>();
        private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        private static bool building;
        private static int frameCount;
        private static string pendingLevel;

        public static void Register(string scene, Action build) => scenes[scene] = build;

        /// <summary>Starts the player afresh, as a new run of the program, on the given scene.</summary>
        public static void Boot(string scene)
        {
            foreach (var g in objects) g.destroyed = true;
            objects.Clear();
            coroutines.Clear();
            invokes.Clear();
            later.Clear();
            pendingLevel = null;
            Time.timeScale = 1f;
            AudioListener.volume = 1f;
            Input.mousePosition = Vector3.zero;
            Input.acceleration = Vector3.zero;
            Advertisements.Advertisement.Reset();
            Soomla.Store.StoreEvents.Reset();
            Load(scene);
        }

        /// <summary>One frame: Start where due, FixedUpdate, Update, then due coroutines and invokes.</summary>
        public static void Frame()
        {
            frameCount++;
            // Real time advances exactly 1/60 s per frame here rather than by the wall clock as in
            // Unity, so Engine.After delays count frames: one second is 60 frames.
            Time.realtimeSinceStartup += 1f / 60f;
            Time.deltaTime = Time.timeScale / 60f;
            Time.time += Time.deltaTime;

            var live = Behaviours();
            StartDue(live);
            // FixedUpdate runs once per frame whenever the time scale is above 0. Unity runs it on
            // its own fixed timestep, zero or more times a frame.
            if (Time.timeScale > 0f)
                foreach (var b in live)
                    if (b.enabledNow && b.started) Send(b, "FixedUpdate");
            foreach (var b in live)
                if (b.enabledNow && b.started) Send(b, "Update");

            foreach (var c in coroutines.ToList())
                if (!c.done && frameCount >= c.frame && Time.time >= c.until) Step(c);
            coroutines.RemoveAll(c => c.done);

            foreach (var i in invokes.ToList())
                if (!i.done && Time.time >= i.at)
                {
                    if (i.rate < 0f) i.done = true;
                    else i.at += i.rate;
                    Send(i.owner, i.method);
                }
            invokes.RemoveAll(i => i.done);

            foreach (var l in later.Where(l => l.at <= Time.realtimeSinceStartup).ToList())
            {
                later.Remove(l);
                try { l.action(); }
                catch (Exception e) { Debug.LogException(e); }
            }

            if (pendingLevel != null)
            {
                var level = pendingLevel;
                pendingLevel = null;
                Load(level);
            }
        }

        /// <summary>Takes an object and its children out of the scene: an asset to copy from.</summary>
        public static GameObject Prefab(GameObject asset)
        {
            foreach (var g in Tree(asset, all: true))
            {
                g.prefab = true;
                objects.Remove(g);
            }
            return asset;
        }

        /// <summary>A contact from the physics step: A gets OnTriggerEnter with B's collider and B
        /// with A's. As in Unity, the due Starts run before the physics step.</summary>
        public static void Contact(GameObject a, GameObject b)
        {
            StartDue(Behaviours());
            // Both sides get OnTriggerEnter with no check of trigger flags or rigidbodies, which
            // Unity needs before it sends a trigger event.
            a.SendMessage("OnTriggerEnter", b.GetComponent<Collider>());
            b.SendMessage("OnTriggerEnter", a.GetComponent<Collider>());
        }

        public static void Mouse(float x, float y) => Input.mousePosition = new Vector3(x, y, 0f);
        public static void Tilt(float x, float y) => Input.acceleration = new Vector3(x, y, 0f);

        private static List<MonoBehaviour> Behaviours() => objects.SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();

        private static void StartDue(List<MonoBehaviour> behaviours)
        {
            foreach (var b in behaviours)
                if (b.enabledNow && !b.started)
                {
                    b.started = true;
                    Send(b, "Start");
                }
        }

        internal static IEnumerable<GameObject> Live() => objects.Where(g => g.activeInHierarchy).ToList();

        internal static void After(float realSeconds, Action action) => later.Add((Time.realtimeSinceStartup + realSeconds, action));

        internal static void LoadLevel(string name) => pendingLevel = name;

        private static void Load(string scene)
        {
            foreach (var g in objects.ToList())
            {
                var root = g.transform;
                while (root.parent != null) root = root.parent;
                if (root.gameObject.kept) continue;
                // Objects dropped on load get OnDisable but never OnDestroy, which Unity would
                // also send.
                Disable(g);
                g.destroyed = true;
                objects.Remove(g);
            }
            coroutines.RemoveAll(c => c.owner.gameObject.destroyed);
            invokes.RemoveAll(i => i.owner.gameObject.destroyed);

            building = true;
            try { scenes[scene](); }
            finally { building = false; }
            Application.loadedLevelName = scene;

            foreach (var g in objects.ToList())
                foreach (var b in g.components.OfType<MonoBehaviour>().ToList())
                    Wake(b);
        }

        internal static void Created(GameObject g) => objects.Add(g);

        internal static void Added(Component c)
        {
            if (!building && c is MonoBehaviour b && objects.Contains(c.gameObject)) Wake(b);
        }

        internal static void SetActive(GameObject g, bool value)
        {
            if (g.activeSelf == value) return;
            var was = g.activeInHierarchy;
            g.activeSelf = value;
            if (building || g.prefab || g.destroyed || was == g.activeInHierarchy) return;
            if (value) Enable(g);
            else foreach (var o in Tree(g, all: false)) Disable(o);
        }

        private static void Enable(GameObject g)
        {
            foreach (var o in Tree(g, all: false))
                foreach (var b in o.components.OfType<MonoBehaviour>().ToList()) Wake(b);
        }

        private static void Disable(GameObject g)
        {
            foreach (var b in g.components.OfType<MonoBehaviour>().ToList())
                if (b.enabledNow) Stop(b);
        }

        private static void Stop(MonoBehaviour b)
        {
            b.enabledNow = false;
            Send(b, "OnDisable");
            foreach (var c in coroutines.Where(c => c.owner == b)) c.done = true;
        }

        private static void Wake(MonoBehaviour b)
        {
            if (!b.gameObject.activeInHierarchy) return;
            if (!b.awoken)
            {
                b.awoken = true;
                Send(b, "Awake");
                if (!b.gameObject.activeInHierarchy) return;
            }
            if (b.enabledNow) return;
            b.enabledNow = true;
            Send(b, "OnEnable");
        }

        // The object and its children; all: false descends only into children that are active.
        private static IEnumerable<GameObject> Tree(GameObject g, bool all)
        {
            yield return g;
            foreach (var child in g.transform.children.ToList())
                if (all || child.gameObject.activeSelf)
                    foreach (var o in Tree(child.gameObject, all)) yield return o;
        }

        internal static GameObject Copy(GameObject original)
        {
            var map = new Dictionary<object, object>();
            var wasBuilding = building;
            building = true;
            var copy = Clone(original, null, map);
            copy.name = original.name + "(Clone)";
            foreach (var c in map.Values.OfType<Component>()) Remap(c, map);
            building = wasBuilding;
            if (!building && copy.activeSelf) Enable(copy);
            return copy;
        }

        private static GameObject Clone(GameObject source, Transform parent, Dictionary<object, object> map)
        {
            var g = new GameObject(source.name) { tag = source.tag, activeSelf = source.activeSelf };
            map[source] = g;
            map[source.transform] = g.transform;
            g.transform.parent = parent;
            g.transform.localPosition = source.transform.localPosition;
            g.transform.rotation = source.transform.rotation;
            g.transform.localScale = source.transform.localScale;
            foreach (var c in source.components.Where(c => c is not Transform))
            {
                var k = c.Clone();
                g.Attach(k);
                map[c] = k;
            }
            foreach (var child in source.transform.children.ToList()) Clone(child.gameObject, g.transform, map);
            return g;
        }

        // References into the copied hierarchy point at the copies, as Unity's Instantiate does.
        private static void Remap(Component c, Dictionary<object, object> map)
        {
            for (var t = c.GetType(); t != typeof(Object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (typeof(Object).IsAssignableFrom(f.FieldType) && f.GetValue(c) is { } v && map.TryGetValue(v, out var copy))
                        f.SetValue(c, copy);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(c);
            Step(c);
            return c;
        }

        private static void Step(Coroutine c)
        {
            try
            {
                if (!c.routine.MoveNext())
                {
                    c.done = true;
                    return;
                }
            }
            catch (Exception e)
            {
                c.done = true;
                Debug.LogException(e);
                return;
            }
            c.frame = frameCount + 1;
            // Anything yielded other than WaitForSeconds waits one frame, including a nested
            // coroutine, for which Unity waits until it finishes.
            c.until = c.routine.Current is WaitForSeconds w ? Time.time + w.seconds : float.MinValue;
        }

        internal static void Invoke(MonoBehaviour owner, string method, float time, float rate) =>
            invokes.Add(new Invocation { owner = owner, method = method, at = Time.time + time, rate = rate });

        internal static void CancelInvoke(MonoBehaviour owner, string method)
        {
            foreach (var i in invokes.Where(i => i.owner == owner && i.method == method)) i.done = true;
        }

        internal static void Send(GameObject g, string method, object value = null)
        {
            foreach (var b in g.components.OfType<MonoBehaviour>().ToList()) Send(b, method, value);
        }

        internal static void Send(MonoBehaviour b, string name, object value = null)
        {
            var type = b.GetType();
            if (!methods.TryGetValue((type, name), out var m))
            {
                for (var t = type; m == null && t != null; t = t.BaseType)
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(x => x.Name == name);
                methods[(type, name)] = m;
            }
            if (m == null) return;
            try { m.Invoke(b, m.GetParameters().Length == 0 ? null : new[] { value }); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
        }
    }
}

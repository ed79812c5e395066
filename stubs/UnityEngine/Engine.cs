// Stand-in only (not a Unity API): the part of the Unity player that loads a scene and runs frames.
// The example and the tests drive the game with it: Load builds a scene, Step runs one frame of a
// fixed 1/60 s (Start, FixedUpdate, triggers, Update, coroutines and invokes, animator IK, delayed
// destroys), PressKey stands for a key pressed by the player.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FrameTime = 1f / 60f;
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        internal static List<(MonoBehaviour owner, string method, double at)> invokes = new List<(MonoBehaviour, string, double)>();
        internal static List<(Object target, double at)> destroys = new List<(Object, double)>();
        internal static HashSet<KeyCode> keysDown = new HashSet<KeyCode>(), keysNext = new HashSet<KeyCode>();
        internal static int frame;
        internal static double time;
        static bool loading;
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        /// <summary>The scene that the game last asked to load.</summary>
        public static string SceneRequested;
        /// <summary>Exceptions thrown by the game's scripts; like Unity, the frame goes on after one.</summary>
        public static List<Exception> Errors = new List<Exception>();

        /// <summary>Destroys the scene that is loaded, then builds a new one: as when Unity loads a scene,
        /// Awake and OnEnable run once every object of it exists with its fields set.</summary>
        public static void Load(Action build)
        {
            foreach (GameObject g in objects.ToList()) DestroyNow(g);
            objects.Clear(); behaviours.Clear(); coroutines.Clear(); invokes.Clear(); destroys.Clear();
            touching.Clear(); keysNext.Clear(); Errors.Clear();
            frame = 0; time = 0; SceneRequested = null;
            loading = true;
            try { build(); } finally { loading = false; }
            foreach (GameObject g in objects.Where(g => g.transform.parent == null).ToList())
                if (g.Live) Activate(g);
        }

        /// <summary>Marks an object as an asset (a prefab): it is not in the scene, and Instantiate copies it.</summary>
        public static GameObject MakePrefab(GameObject g) { g.asset = true; return g; }

        public static void PressKey(KeyCode key) { keysNext.Add(key); }

        public static void Run(float seconds)
        {
            for (int i = 0; i < Math.Round(seconds / FrameTime); i++) Step();
        }

        /// <summary>Steps frames until the condition holds or the seconds run out; tells which.</summary>
        public static bool RunUntil(Func<bool> condition, float seconds)
        {
            for (int i = 0; i < seconds / FrameTime; i++)
            {
                if (condition()) return true;
                Step();
            }
            return condition();
        }

        public static void Step()
        {
            frame++;
            time = frame * (double)FrameTime;
            keysDown = keysNext;
            keysNext = new HashSet<KeyCode>();
            RunStarts();
            // FixedUpdate runs exactly once per frame, on the same 1/60 s step. Unity runs it zero
            // or more times per frame on its own fixed timestep, which is 0.02 s by default.
            foreach (MonoBehaviour mb in Running()) Send(mb, "FixedUpdate");
            Triggers();
            // No LateUpdate is ever sent. Unity calls it on every running behaviour after Update
            // and animation in each frame.
            foreach (MonoBehaviour mb in Running()) Send(mb, "Update");
            foreach (Coroutine c in coroutines.ToArray()) if (Ready(c)) Advance(c);
            coroutines.RemoveAll(c => c.done);
            foreach (var call in invokes.Where(i => i.at <= time + 1e-6).ToList())
            {
                invokes.Remove(call);
                if (call.owner) Call(call.owner, Method(call.owner.GetType(), call.method), null);
            }
            foreach (Animator a in SceneObjects().Where(g => g.Live).SelectMany(g => g.components.OfType<Animator>()).ToList())
                if (a.enabled && a.gameObject.Live) a.IKPass();
            foreach (var d in destroys.Where(d => d.at <= time + 1e-6).ToList())
            {
                destroys.Remove(d);
                if (d.target) DestroyNow(d.target);
            }
            keysDown.Clear();
        }

        internal static IEnumerable<GameObject> SceneObjects() => objects.Where(g => !g.destroyed && !g.IsAsset);
        static MonoBehaviour[] Running() => behaviours.Where(mb => mb.started && mb.enabled && mb.gameObject.Live).ToArray();

        static void RunStarts()
        {
            MonoBehaviour[] due;
            while ((due = behaviours.Where(mb => mb.awoken && !mb.started && mb.enabled && mb.gameObject.Live).ToArray()).Length > 0)
                foreach (MonoBehaviour mb in due)
                {
                    mb.started = true;
                    if (Call(mb, Method(mb.GetType(), "Start"), null) is IEnumerator routine) mb.StartCoroutine(routine);
                }
        }

        // ---------------------------------------------------------------- messages

        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        internal static MethodInfo Method(Type type, string name)
        {
            if (!methods.TryGetValue((type, name), out MethodInfo m))
            {
                for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(x => x.Name == name);
                methods[(type, name)] = m;
            }
            return m;
        }

        internal static object Call(MonoBehaviour mb, MethodInfo m, object[] args)
        {
            if (m == null) return null;
            try
            {
                return m.Invoke(mb, m.GetParameters().Length == 0 ? null : args);
            }
            catch (TargetInvocationException e)
            {
                Report(e.InnerException);
                return null;
            }
        }

        internal static void Report(Exception e)
        {
            Errors.Add(e);
            Console.Error.WriteLine("Exception: " + e);
        }

        internal static object Send(MonoBehaviour mb, string message, params object[] args) =>
            Call(mb, Method(mb.GetType(), message), args);

        // ---------------------------------------------------------------- lifecycle

        internal static void Added(MonoBehaviour mb)
        {
            behaviours.Add(mb);
            if (!loading && mb.gameObject.Live) Wake(mb);
        }

        static void Wake(MonoBehaviour mb)
        {
            if (!mb.awoken)
            {
                mb.awoken = true;
                Send(mb, "Awake");
            }
            if (mb.enabled && mb.gameObject.Live) Send(mb, "OnEnable");
        }

        static IEnumerable<GameObject> Subtree(GameObject g) =>
            new[] { g }.Concat(g.transform.children.ToList().SelectMany(c => Subtree(c.gameObject)));

        internal static void Activate(GameObject g)
        {
            if (loading) return;
            foreach (GameObject o in Subtree(g).Where(o => o.Live).ToList())
                foreach (MonoBehaviour mb in o.components.OfType<MonoBehaviour>().ToList())
                    Wake(mb);
        }

        internal static void Deactivate(GameObject g)
        {
            foreach (GameObject o in Subtree(g).ToList())
                foreach (MonoBehaviour mb in o.components.OfType<MonoBehaviour>().ToList())
                {
                    mb.StopAllCoroutines();
                    if (mb.awoken && mb.enabled) Send(mb, "OnDisable");
                }
        }

        static void DestroyNow(Object target)
        {
            if (target is GameObject g)
            {
                if (g.Live) Deactivate(g);
                g.transform.parent_?.children.Remove(g.transform);
                foreach (GameObject o in Subtree(g).ToList())
                {
                    o.destroyed = true;
                    objects.Remove(o);
                    foreach (Component c in o.components) Forget(c);
                }
            }
            else if (target is Component c)
            {
                if (c is MonoBehaviour mb && mb.awoken && mb.enabled && c.gameObject.Live) Send(mb, "OnDisable");
                c.gameObject.components.Remove(c);
                Forget(c);
            }
        }

        static void Forget(Component c)
        {
            // OnDestroy reaches the behaviours that woke, as in Unity.
            if (c is MonoBehaviour woke && woke.awoken) Send(woke, "OnDestroy");
            c.destroyed = true;
            if (c is MonoBehaviour mb)
            {
                mb.StopAllCoroutines();
                behaviours.Remove(mb);
            }
        }

        // ---------------------------------------------------------------- coroutines

        static bool Ready(Coroutine c)
        {
            if (c.done) return false;
            if (!c.owner || !c.owner.gameObject.Live)
            {
                c.done = true;
                return false;
            }
            if (frame <= c.yieldFrame) return false;
            try
            {
                switch (c.waitingOn)
                {
                    case WaitForSeconds _: return time + 1e-6 >= c.resumeAt;
                    case WaitUntil u: return u.predicate();
                    case Coroutine other: return other.done && !other.stopped;
                    case AsyncOperation op: return op.isDone;
                    default: return true;
                }
            }
            catch (Exception e)
            {
                Report(e);
                c.done = true;
                return false;
            }
        }

        /// <summary>Runs a coroutine to its next yield; a nested IEnumerator runs at once, inside it.</summary>
        internal static void Advance(Coroutine c)
        {
            while (!c.done)
            {
                IEnumerator top = c.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Report(e); c.done = true; return; }
                if (c.done) return;
                if (!more)
                {
                    c.stack.Pop();
                    if (c.stack.Count == 0) c.done = true;
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested)
                {
                    c.stack.Push(nested);
                    continue;
                }
                c.waitingOn = y;
                c.yieldFrame = frame;
                if (y is WaitForSeconds w) c.resumeAt = time + w.seconds;
                return;
            }
        }

        // ---------------------------------------------------------------- physics

        /// <summary>Sends OnTriggerEnter/Exit to both objects when a trigger and another collider start
        /// or stop overlapping; disabled colliders, inactive objects and ignored layer pairs take no part.</summary>
        static void Triggers()
        {
            Collider[] all = SceneObjects().Where(g => g.Live).SelectMany(g => g.components.OfType<Collider>())
                .Where(c => c.enabled).ToArray();
            var bounds = all.Select(c => c.Bounds()).ToArray();
            var now = new HashSet<(Collider, Collider)>();
            // Overlap is tested on axis-aligned bounds, so rotated boxes can meet here where they
            // would not in Unity. No Rigidbody is needed and no OnTriggerStay is sent. Unity
            // raises trigger events only when one of the pair has a Rigidbody, and it sends
            // OnTriggerStay every frame the two stay overlapping.
            for (int i = 0; i < all.Length; i++)
                for (int j = i + 1; j < all.Length; j++)
                    if ((all[i].isTrigger || all[j].isTrigger) && all[i].gameObject != all[j].gameObject
                        && Physics.Meet(all[i].gameObject.layer, all[j].gameObject.layer) && Overlap(bounds[i], bounds[j]))
                        now.Add((all[i], all[j]));
            var entered = now.Where(p => !touching.Contains(p)).ToList();
            var left = touching.Where(p => !now.Contains(p) && Array.IndexOf(all, p.Item1) >= 0 && Array.IndexOf(all, p.Item2) >= 0).ToList();
            touching = now;
            foreach (var (a, b) in entered) { Tell(a, "OnTriggerEnter", b); Tell(b, "OnTriggerEnter", a); }
            foreach (var (a, b) in left) { Tell(a, "OnTriggerExit", b); Tell(b, "OnTriggerExit", a); }
        }

        static bool Overlap((Vector3 min, Vector3 max) a, (Vector3 min, Vector3 max) b) =>
            a.min.x <= b.max.x && b.min.x <= a.max.x && a.min.y <= b.max.y && b.min.y <= a.max.y
            && a.min.z <= b.max.z && b.min.z <= a.max.z;

        /// <summary>Trigger messages go to every behaviour of the object, disabled ones too, as Unity documents.</summary>
        static void Tell(Collider c, string message, Collider other)
        {
            if (!c.gameObject.Live) return;
            foreach (MonoBehaviour mb in c.gameObject.components.OfType<MonoBehaviour>().ToList())
                if (mb.awoken) Send(mb, message, other);
        }

        // ---------------------------------------------------------------- Instantiate

        internal static T Clone<T>(T original, Vector3? position, Quaternion? rotation, Transform parent) where T : Object
        {
            GameObject source = original is Component oc ? oc.gameObject : (GameObject)(Object)original;
            var map = new Dictionary<Object, Object>();
            bool was = loading;
            loading = true;
            GameObject copy;
            try
            {
                copy = CopyTree(source, map);
                foreach (var pair in map.ToList())
                    if (pair.Key is Component from && !(from is Transform))
                        CopyFields(from, pair.Value, map);
            }
            finally { loading = was; }
            copy.name = source.name + "(Clone)";
            copy.transform.SetParent(parent, position.HasValue);
            if (position.HasValue)
            {
                copy.transform.position = position.Value;
                copy.transform.rotation = rotation.Value;
            }
            if (copy.Live) Activate(copy);
            return (T)map[original];
        }

        static GameObject CopyTree(GameObject g, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(g.name, g.transform is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes);
            map[g] = copy;
            map[g.transform] = copy.transform;
            copy.tag = g.tag;
            copy.layer = g.layer;
            copy.SetActive(g.activeSelf);
            copy.transform.localPosition = g.transform.localPosition;
            copy.transform.localRotation = g.transform.localRotation;
            copy.transform.localScale = g.transform.localScale;
            foreach (Component c in g.components.Where(c => !(c is Transform)))
                map[c] = copy.AddComponent(c.GetType());
            foreach (Transform child in g.transform.children)
                CopyTree(child.gameObject, map).transform.SetParent(copy.transform, false);
            return copy;
        }

        /// <summary>Copies the serialized (public) fields; references into the copied
        /// hierarchy point at the copies, as in Unity.</summary>
        static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            // Only public fields not marked NonSerialized are copied, so private fields keep the
            // values the new component starts with. Unity also copies private fields marked
            // SerializeField.
            for (Type t = from.GetType(); t != null && t != typeof(Object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (f.IsPublic && !f.IsDefined(typeof(NonSerializedAttribute)))
                        f.SetValue(to, CopyValue(f.GetValue(from), map));
            if (from is Behaviour b) ((Behaviour)to).enabled = b.enabled;
        }

        static object CopyValue(object v, Dictionary<Object, Object> map)
        {
            switch (v)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out Object m) ? m : o;
                case Delegate d: return d;
                case Array a:
                    var arr = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) arr.SetValue(CopyValue(a.GetValue(i), map), i);
                    return arr;
                case IList list when v.GetType().IsGenericType:
                    var l = (IList)Activator.CreateInstance(v.GetType());
                    foreach (object e in list) l.Add(CopyValue(e, map));
                    return l;
                default:
                    Type t = v.GetType();
                    // An object of a class without Serializable is shared by reference with the
                    // original. Unity does not serialize such a field, so in Unity the clone keeps
                    // the value its own initializer gives.
                    if (t.IsValueType || t == typeof(string) || !t.IsDefined(typeof(SerializableAttribute), false)) return v;
                    object copy = Activator.CreateInstance(t);
                    CopyFields(v, copy, map);
                    return copy;
            }
        }
    }
}

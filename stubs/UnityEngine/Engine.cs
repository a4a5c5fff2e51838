// Stand-in for Unity: the engine's frame loop, messages, coroutines, scene loads and prefab copies,
// with the small host-facing API that the example program and the tests drive.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
    /// <summary>
    /// Runs the frame loop in place of Unity's player: the host registers scene builders and
    /// prefabs, calls Start, then Step or Run. Each frame sends Start and Update by reflection,
    /// resumes coroutines, ticks animators, tests box overlaps and rebuilds UI, and only then
    /// performs a pending scene load and the queued destroys. Objects, coroutines and collider
    /// pairs sit in static lists shared by every game, so Reset must come between games. The engine
    /// never sends FixedUpdate or LateUpdate, which Unity also calls.
    /// </summary>
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Object> pendingDestroy = new List<Object>();
        internal static int silent, buildingAsset, frame;
        internal static object pendingLoad;
        static readonly List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        static HashSet<(Collider2D, Collider2D)> overlaps = new HashSet<(Collider2D, Collider2D)>();
        static readonly Stopwatch clock = new Stopwatch();

        /// <summary>Frames are paced to real time (the example) or run as fast as they can (tests).</summary>
        public static bool Paced;
        public static bool QuitRequested { get; internal set; }

        // ---- host API ----

        /// <summary>Forgets every object, prefab, scene and timer (the tests start each game anew).</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects.Where(g => g.transform.parent == null).ToList()) DestroyNow(go);
            objects.Clear(); coroutines.Clear(); pendingDestroy.Clear(); scenes.Clear(); overlaps.Clear();
            pendingLoad = null; QuitRequested = false; frame = 0; Time.time = 0;
            Application.loadedLevel = -1; Application.loadedLevelName = "";
            Input.EndFrame();
        }

        public static void RegisterScene(string name, Action build) { scenes.Add(new KeyValuePair<string, Action>(name, build)); }

        /// <summary>Builds an asset: never updated, kept across loads, copied by Instantiate.</summary>
        public static GameObject BuildPrefab(Func<GameObject> build)
        {
            silent++; buildingAsset++;
            try { return build(); } finally { silent--; buildingAsset--; }
        }

        /// <summary>Opens the first scene, or the named one as the editor's Play button would.</summary>
        public static void Start(string sceneName = null)
        {
            Load(sceneName == null ? 0 : SceneIndex(sceneName), true);
            clock.Restart();
        }

        /// <summary>A scene object by name, active or not.</summary>
        public static GameObject Find(string name) { return SceneObjects().LastOrDefault(g => g.name == name); }

        /// <summary>Runs frames for this much game time.</summary>
        public static void Run(float seconds)
        {
            int frames = Mathf.Max(1, (int)Math.Round(seconds / Time.deltaTime));
            for (int i = 0; i < frames && !QuitRequested; i++) Step();
        }

        /// <summary>Runs one frame.</summary>
        public static void Step()
        {
            frame++;
            Time.time += Time.deltaTime;
            foreach (Component c in Live<MonoBehaviour>().Where(b => b.enabled && !b.started).ToList())
            {
                c.started = true;
                Send(c, "Start");
            }
            foreach (MonoBehaviour b in Live<MonoBehaviour>().Where(b => b.enabled && b.started).ToList())
                if (b.gameObject.activeInHierarchy) Send(b, "Update");
            Resume(false);
            foreach (Animator a in Live<Animator>().ToList()) a.Tick(Time.deltaTime);
            // Collision and trigger messages arrive after Update and the yield-null coroutines
            // here, whereas Unity runs its physics step before Update.
            Physics();
            foreach (UI.Graphic g in Live<UI.Graphic>().ToList()) g.Rebuild();
            Resume(true);
            if (pendingLoad != null)
            {
                object load = pendingLoad;
                pendingLoad = null;
                Load(load is int i ? i : SceneIndex((string)load), false);
            }
            foreach (Object o in pendingDestroy.ToList()) DestroyNow(o);
            pendingDestroy.Clear();
            Input.EndFrame();
            if (Paced)
            {
                int wait = (int)(frame * Time.deltaTime * 1000 - clock.ElapsedMilliseconds);
                if (wait > 0) Thread.Sleep(wait);
            }
        }

        // ---- scenes ----

        internal static int SceneIndex(string name)
        {
            int index = scenes.FindIndex(s => s.Key == name);
            if (index < 0) throw new ArgumentException("Scene '" + name + "' is not in the build");
            return index;
        }

        static void Load(int index, bool first)
        {
            foreach (GameObject go in SceneObjects().Where(g => g.transform.parent == null && !g.keep).ToList())
                DestroyNow(go);
            overlaps.RemoveWhere(p => p.Item1.destroyed || p.Item2.destroyed);
            Application.loadedLevel = index;
            Application.loadedLevelName = scenes[index].Key;
            Console.WriteLine("[scene] loaded " + scenes[index].Key + " (" + index + ")");
            int before = objects.Count;
            silent++;
            try { scenes[index].Value(); } finally { silent--; }
            foreach (GameObject go in objects.Skip(before).Where(g => g.transform.parent == null).ToList()) Wake(go);
            if (!first)
                foreach (GameObject go in SceneObjects().Where(g => g.activeInHierarchy).ToList())
                    go.SendMessage("OnLevelWasLoaded", index);
        }

        // ---- objects ----

        internal static IEnumerable<GameObject> SceneObjects() { return objects.Where(g => !g.asset && !g.destroyed); }

        internal static IEnumerable<T> Live<T>() where T : Component
        {
            foreach (GameObject go in SceneObjects().ToList())
                if (go.activeInHierarchy)
                    foreach (T c in go.GetComponents<T>()) yield return c;
        }

        internal static void Wake(GameObject go)
        {
            if (!go.activeInHierarchy) return;
            foreach (Component c in go.components.ToList()) Wake(c);
            foreach (Transform child in go.transform.children.ToList()) Wake(child.gameObject);
        }

        internal static void Wake(Component c)
        {
            if (c.destroyed || !c.gameObject.activeInHierarchy) return;
            if (!c.awoken) { c.awoken = true; Send(c, "Awake"); }
            // Awake may have deactivated the object (TutorialDialog does); then no OnEnable.
            if (!c.enabledSent && c.gameObject.activeInHierarchy && (!(c is Behaviour b) || b.enabled))
            {
                c.enabledSent = true;
                Send(c, "OnEnable");
            }
        }

        internal static void Sleep(GameObject go)
        {
            foreach (Component c in go.components.ToList())
            {
                if (c.enabledSent) { c.enabledSent = false; Send(c, "OnDisable"); }
                coroutines.RemoveAll(co => co.owner == c);
            }
            foreach (Transform child in go.transform.children.ToList())
                if (child.gameObject.activeSelf) Sleep(child.gameObject);
        }

        internal static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            GameObject go = o as GameObject;
            if (go == null)
            {
                if (o is Component c) { c.gameObject.components.Remove(c); coroutines.RemoveAll(co => co.owner == c); }
                o.destroyed = true;
                return;
            }
            if (go.activeInHierarchy) Sleep(go);
            foreach (Transform child in go.transform.children.ToList()) DestroyNow(child.gameObject);
            foreach (Component c in go.components.ToList())
            {
                if (c.awoken) Send(c, "OnDestroy");
                c.destroyed = true;
            }
            if (go.transform._parent != null) go.transform._parent.children.Remove(go.transform);
            go.destroyed = true;
            objects.Remove(go);
        }

        // Unity's loader fills a null serialized list, array or string with an empty one.
        internal static void FillSerialized(Component c)
        {
            foreach (FieldInfo f in Fields(c.GetType()))
            {
                if (!Serialized(f) || f.GetValue(c) != null) continue;
                if (f.FieldType == typeof(string)) f.SetValue(c, "");
                else if (f.FieldType.IsArray) f.SetValue(c, Array.CreateInstance(f.FieldType.GetElementType(), 0));
                else if (f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>))
                    f.SetValue(c, Activator.CreateInstance(f.FieldType));
            }
        }

        static IEnumerable<FieldInfo> Fields(Type t)
        {
            for (; t != null && t != typeof(Object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    yield return f;
        }

        // The stand-in's own fields are all copied; a script's only when public or [SerializeField].
        static bool Serialized(FieldInfo f)
        {
            if ((f.Attributes & FieldAttributes.NotSerialized) != 0 || f.IsInitOnly && f.DeclaringType.Assembly != typeof(Engine).Assembly) return false;
            if (f.DeclaringType.Assembly == typeof(Engine).Assembly) return true;
            return f.IsPublic || f.IsDefined(typeof(SerializeField));
        }

        /// <summary>Copies a hierarchy; references into it point into the copy, others are shared.</summary>
        internal static GameObject Clone(GameObject src)
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy;
            silent++;
            try
            {
                copy = CloneTree(src, null, map);
                foreach (KeyValuePair<Object, Object> pair in map.ToList())
                    if (pair.Key is Component)
                        foreach (FieldInfo f in Fields(pair.Key.GetType()).Where(Serialized))
                            f.SetValue(pair.Value, Map(f.GetValue(pair.Key), map));
            }
            finally { silent--; }
            Wake(copy);
            return copy;
        }

        static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
        {
            // The copy keeps the source's name, while Unity's Instantiate appends (Clone) to the
            // root's name.
            GameObject go = new GameObject(src.name, src.transform.GetType()) { tag = src.tag };
            go.SetActive(src.activeSelf);
            go.asset = false;
            map[src] = go;
            map[src.transform] = go.transform;
            foreach (Component c in src.components.Skip(1))
            {
                Component cc = (Component)Activator.CreateInstance(c.GetType(), true);
                cc.gameObject = go;
                go.components.Add(cc);
                map[c] = cc;
            }
            if (parent != null) { go.transform._parent = parent; parent.children.Add(go.transform); }
            foreach (Transform child in src.transform.children) CloneTree(child.gameObject, go.transform, map);
            return go;
        }

        static object Map(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o) return map.TryGetValue(o, out Object m) ? m : o;
            if (value is Array a && !a.GetType().GetElementType().IsPrimitive)
            {
                Array copy = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) copy.SetValue(Map(a.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>))
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list) copy.Add(Map(item, map));
                return copy;
            }
            return value;
        }

        // ---- messages ----

        internal static MethodInfo FindMethod(Type type, string name, int args)
        {
            string key = type.FullName + "." + name + "/" + args;
            if (methods.TryGetValue(key, out MethodInfo found)) return found;
            for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == args);
            return methods[key] = found;
        }

        /// <summary>Calls a message on a script; an exception is logged, as Unity does, and the frame goes on.</summary>
        internal static void Send(Component c, string name, object arg = null)
        {
            if (!(c is MonoBehaviour) || c.destroyed) return;
            MethodInfo m = FindMethod(c.GetType(), name, arg == null ? 0 : 1);
            if (m == null) return;
            try { m.Invoke(c, arg == null ? null : new[] { arg }); }
            catch (TargetInvocationException e) { Debug.LogError(e.InnerException.GetType().Name + ": " + e.InnerException.Message + " in " + c.GetType().Name + "." + name + "\n" + e.InnerException.StackTrace); }
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine { owner = owner, routine = routine, methodName = name };
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        static void Advance(Coroutine co)
        {
            bool more;
            try { more = co.routine.MoveNext(); }
            catch (Exception e) { Debug.LogError(e.GetType().Name + ": " + e.Message + " in a coroutine of " + co.owner.GetType().Name + "\n" + e.StackTrace); more = false; }
            if (!more) { coroutines.Remove(co); return; }
            co.frame = frame;
            co.waiting = co.routine.Current is WaitForSeconds w ? (object)(Time.time + w.seconds) : co.routine.Current;
        }

        static void Resume(bool endOfFrame)
        {
            foreach (Coroutine co in coroutines.ToList())
            {
                if (!coroutines.Contains(co) || !co.owner.gameObject.activeInHierarchy) continue;
                bool eof = co.waiting is WaitForEndOfFrame;
                bool ready = endOfFrame ? eof : !eof && (co.waiting is float until ? Time.time >= until - 1e-4f : co.frame < frame);
                if (ready) Advance(co);
            }
        }

        // ---- 2D physics ----

        static void Physics()
        {
            List<Collider2D> all = Live<Collider2D>().Where(c => c.enabled).ToList();
            HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
            foreach (Collider2D a in all)
            {
                Rigidbody2D body = a.attachedRigidbody;
                if (body == null) continue;
                foreach (Collider2D b in all)
                {
                    if (a == b || b.attachedRigidbody == body || b.attachedRigidbody != null && b.id < a.id) continue;
                    if (a.Overlaps(b)) now.Add(a.id < b.id ? (a, b) : (b, a));
                }
            }
            foreach ((Collider2D a, Collider2D b) in now.ToList())
            {
                if (!a.isActiveAndEnabled || !b.isActiveAndEnabled) { now.Remove((a, b)); continue; }
                bool trigger = a.isTrigger || b.isTrigger;
                // Overlapping colliders are never pushed apart, even when neither is a trigger,
                // unlike Unity, which resolves the contact; scripts see only the messages.
                if (!overlaps.Contains((a, b)))
                {
                    if (trigger)
                    {
                        a.gameObject.SendMessage("OnTriggerEnter2D", b);
                        b.gameObject.SendMessage("OnTriggerEnter2D", a);
                    }
                    else
                    {
                        Vector2 point = a.ContactWith(b);
                        a.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D(b.gameObject, point));
                        b.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D(a.gameObject, point));
                    }
                }
                else if (trigger)
                {
                    a.gameObject.SendMessage("OnTriggerStay2D", b);
                    b.gameObject.SendMessage("OnTriggerStay2D", a);
                }
            }
            // Pairs that stop overlapping are simply dropped, so OnTriggerExit2D and
            // OnCollisionExit2D never arrive, and a touching non-trigger pair gets no
            // OnCollisionStay2D, all of which Unity sends.
            overlaps = now;
        }
    }
}

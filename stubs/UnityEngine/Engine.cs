// Stand-in for the Unity engine's own loop, which Unity keeps inside the engine: the world, the frame, the lifecycle messages and Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<(MonoBehaviour owner, string method, double at)> invokes = new List<(MonoBehaviour, string, double)>();
        static readonly List<(Object obj, double at)> destroys = new List<(Object, double)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static int suspended;
        static double fixedTime;
        /// <summary>Hooks of the other stand-ins: the end of each frame (after LateUpdate) and a reset.</summary>
        internal static event Action frameEnd, reset;

        /// <summary>Runs one frame of 0.02 s unscaled time.</summary>
        public static void Frame()
        {
            Input.Next();
            Time.frameCount++;
            Time.unscaledDeltaTime = 0.02f;
            Time.deltaTime = 0.02f * Time.timeScale;
            Time.now += Time.deltaTime;
            Starts();
            fixedTime += Time.deltaTime;
            while (fixedTime >= Time.fixedDeltaTime - 1e-6)
            {
                fixedTime -= Time.fixedDeltaTime;
                Time.inFixedStep = true;
                Each("FixedUpdate");
                Physics.Simulate(Time.fixedDeltaTime);
                Time.inFixedStep = false;
            }
            Each("Update");
            foreach (var i in invokes.Where(i => Time.now + 1e-6 >= i.at).ToArray())
            {
                invokes.Remove(i);
                if (i.owner) Call(i.owner, i.method);
            }
            foreach (var c in coroutines.ToArray())
                if (c.frame < Time.frameCount && Time.now + 1e-6 >= c.wakeAt && coroutines.Contains(c)) Step(c);
            Each("LateUpdate");
            frameEnd?.Invoke();
            foreach (var d in destroys.Where(d => Time.now + 1e-6 >= d.at).ToArray())
            {
                destroys.Remove(d);
                DestroyNow(d.obj);
            }
        }

        /// <summary>Empties the world (objects, time, input, settings) for a new run.</summary>
        public static void Reset()
        {
            foreach (var g in objects) { g.destroyed = true; g.components.ForEach(c => c.destroyed = true); }
            objects.Clear(); coroutines.Clear(); invokes.Clear(); destroys.Clear();
            suspended = 0; fixedTime = 0;
            Time.Reset(); Input.Reset(); Screen.Reset(); SceneManager.Reset(); PlayerPrefs.Reset();
            QualitySettings.Reset(); AudioListener.volume = 1f; Cursor.Reset(); Application.quitRequested = false;
            reset?.Invoke();
        }

        /// <summary>A GameObject outside every scene, never run and kept across loads, for Instantiate.</summary>
        public static GameObject Prefab(string name) => new GameObject(name) { prefab = true };

        internal static IEnumerable<GameObject> Active() => objects.Where(g => g.activeInHierarchy);
        internal static GameObject GameObjectOf(Object o) => o as GameObject ?? ((Component)o).gameObject;

        static void Starts()
        {
            foreach (var g in Active().ToArray())
                foreach (var c in g.components.OfType<MonoBehaviour>().ToArray())
                    if (!c.started && c.awoken && c.enabled && !c.destroyed && g.activeInHierarchy) { c.started = true; Call(c, "Start"); }
        }

        static void Each(string message)
        {
            foreach (var g in Active().ToArray())
                foreach (var c in g.components.OfType<MonoBehaviour>().ToArray())
                    if (c.started && c.enabled && !c.destroyed && g.activeInHierarchy) Call(c, message);
        }

        internal static MethodInfo Find(Type type, string name, int args)
        {
            if (methods.TryGetValue((type, name + args), out var m)) return m;
            for (var t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args);
            return methods[(type, name + args)] = m;
        }

        internal static void Call(object target, string name, params object[] args)
        {
            var m = Find(target.GetType(), name, args.Length);
            if (m == null) return;
            try { m.Invoke(target, args); }
            catch (TargetInvocationException e) { Console.WriteLine("Exception in " + target.GetType().Name + "." + name + ": " + e.InnerException); }
        }

        /// <summary>Awake and OnEnable for every component of an active object that has not had them.</summary>
        internal static void Wake(GameObject g)
        {
            if (suspended > 0 || !g.activeInHierarchy) return;
            foreach (var c in g.components.ToArray())
            {
                if (!c.awoken) { c.awoken = true; Call(c, "Awake"); }
                if (c is Behaviour b) EnabledChanged(b);
            }
            foreach (var child in g.transform.children.ToArray()) Wake(child.gameObject);
        }

        internal static void WakeAll()
        {
            foreach (var g in objects.ToArray()) Wake(g);
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (b.m_Enabled && !b.enabledCalled && b.awoken && suspended == 0 && b.gameObject.activeInHierarchy)
            {
                b.enabledCalled = true;
                Call(b, "OnEnable");
            }
            else if (!b.m_Enabled) Disable(b);
        }

        static void Disable(Behaviour b)
        {
            if (!b.enabledCalled) return;
            b.enabledCalled = false;
            Call(b, "OnDisable");
        }

        internal static void ActiveChanged(GameObject g, bool was)
        {
            if (g.activeInHierarchy == was) return;
            if (was) Sleep(g);
            else Wake(g);
        }

        static void Sleep(GameObject g)
        {
            foreach (var b in g.GetComponentsInChildren<Behaviour>(true)) Disable(b);
            coroutines.RemoveAll(c => !c.owner.gameObject.activeInHierarchy);
        }

        internal static void Destroy(Object obj, float t)
        {
            if (obj) destroys.Add((obj, Time.now + t));
        }

        internal static void DestroyNow(Object obj)
        {
            if (!obj) return;
            if (obj is GameObject g)
            {
                Sleep(g);
                foreach (var c in g.components.ToArray()) DestroyNow(c);
                foreach (var child in g.transform.children.ToArray()) DestroyNow(child.gameObject);
                g.transform.m_Parent?.children.Remove(g.transform);
                g.destroyed = g.transform.destroyed = true;
                objects.Remove(g);
            }
            else if (obj is Component c && !(c is Transform))
            {
                if (c is Behaviour b) Disable(b);
                if (c.awoken) Call(c, "OnDestroy");
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
            else obj.destroyed = true;
            coroutines.RemoveAll(co => co.owner.destroyed);
        }

        /// <summary>Unloads every object not kept by DontDestroyOnLoad, then builds the scene and wakes it.</summary>
        internal static void Load(Action build)
        {
            // The old objects are destroyed, with their OnDestroy, and the new scene is built
            // within this call, whereas Unity's single-mode LoadScene completes in the next frame.
            foreach (var g in objects.Where(g => g.transform.parent == null && !g.keep && !g.prefab).ToArray()) DestroyNow(g);
            suspended++;
            try { build(); }
            finally { suspended--; }
            WakeAll();
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(c);
            Step(c);
            return c;
        }

        static void Step(Coroutine c)
        {
            bool more;
            try { more = c.routine.MoveNext(); }
            catch (Exception e) { Console.WriteLine("Exception in coroutine of " + c.owner.GetType().Name + ": " + e); more = false; }
            if (!more) { coroutines.Remove(c); return; }
            c.frame = Time.frameCount;
            // Only WaitForSeconds delays the routine for a while; any other yielded value,
            // including a nested IEnumerator, WaitForEndOfFrame or WaitForFixedUpdate, resumes it
            // in the next frame's pass after Update, whereas Unity first runs a nested routine to
            // its end and resumes those waits at their own points in the frame.
            c.wakeAt = c.routine.Current is WaitForSeconds w ? Time.now + w.seconds : 0;
        }

        /// <summary>Instantiate: copies the hierarchy with Unity's serialization rules and points every inner reference at its copy.</summary>
        internal static T Clone<T>(T original, Vector3? position, Quaternion rotation) where T : Object
        {
            var map = new Dictionary<object, object>();
            var root = GameObjectOf(original);
            suspended++;
            GameObject copy;
            try
            {
                copy = CloneObject(root, map);
                foreach (var pair in map.ToArray())
                    if (pair.Key is Component c) CopyFields(c, pair.Value, map);
            }
            finally { suspended--; }
            copy.name = root.name + "(Clone)";
            copy.keep = copy.prefab = false;
            if (position.HasValue) { copy.transform.position = position.Value; copy.transform.rotation = rotation; }
            Wake(copy);
            return (T)map[original];
        }

        static GameObject CloneObject(GameObject g, Dictionary<object, object> map)
        {
            var copy = new GameObject(g.name, g.transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0])
            { active = g.active, layer = g.layer, tag = g.tag, keep = g.keep, prefab = g.prefab };
            map[g] = copy;
            var t = copy.transform;
            map[g.transform] = t;
            t.m_LocalPosition = g.transform.m_LocalPosition;
            t.m_LocalRotation = g.transform.m_LocalRotation;
            t.m_LocalScale = g.transform.m_LocalScale;
            foreach (var c in g.components.Where(c => !(c is Transform)))
            {
                var cc = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.Attach(cc);
                map[c] = cc;
            }
            foreach (var child in g.transform.children)
            {
                var ct = CloneObject(child.gameObject, map).transform;
                ct.m_Parent = t;
                t.children.Add(ct);
            }
            return copy;
        }

        static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            for (var t = from.GetType(); t != null && t != typeof(Object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute)))
                        f.SetValue(to, CopyValue(f.GetValue(from), map));
        }

        static object CopyValue(object v, Dictionary<object, object> map)
        {
            switch (v)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out var mapped) ? mapped : o;
                case Array a:
                    var array = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) array.SetValue(CopyValue(a.GetValue(i), map), i);
                    return array;
                case IList list when v.GetType().IsGenericType:
                    var copy = (IList)Activator.CreateInstance(v.GetType());
                    foreach (var item in list) copy.Add(CopyValue(item, map));
                    return copy;
            }
            var type = v.GetType();
            if (type.IsClass && type.IsDefined(typeof(SerializableAttribute), false) && type.Assembly != typeof(object).Assembly && !(v is Delegate))
            {
                var copy = Activator.CreateInstance(type, true);
                CopyFields(v, copy, map);
                return copy;
            }
            // A class instance without [Serializable] is handed back as the same reference, so the
            // copy shares it with the original, whereas Unity does not serialize such a field and
            // the clone keeps its own field initializer's value.
            return v;
        }
    }
}

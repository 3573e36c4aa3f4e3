// Stand-in for the Unity engine's player loop (UnityEngine): the scene, the messages it sends
// scripts, coroutines, Invoke, Instantiate/Destroy and scene loading. Engine is the host's side:
// a host registers scene builders, loads a scene and steps frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public static class Engine
    {
        // One frame is 1/50 s of real time; the fixed step is Time.fixedDeltaTime of scaled time.
        const float FrameTime = 0.02f;
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly Dictionary<int, (string name, Action build)> scenes = new Dictionary<int, (string, Action)>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<InvokeCall> invokes = new List<InvokeCall>();
        static readonly List<(Object obj, float time)> destroys = new List<(Object, float)>();
        static readonly Dictionary<(Type, string, Type), MethodInfo> methods = new Dictionary<(Type, string, Type), MethodInfo>();
        static List<GameObject> building;
        static (int index, AsyncOperation op)? pendingLoad;
        static float fixedAccumulator;
        internal enum Phase { Fixed, Update, EndOfFrame }

        public static bool QuitRequested { get; internal set; }
        internal static IEnumerable<GameObject> Objects => objects.ToList();

        /// <summary>Registers what a scene holds, as a scene file would, under its build index and name.</summary>
        public static void AddScene(int index, string name, Action build) => scenes[index] = (name, build);

        /// <summary>Clears the scene, the scene list, time, input and saved preferences.</summary>
        public static void Reset()
        {
            foreach (GameObject g in objects.ToList()) if (g.transform.parent == null) DestroyNow(g);
            objects.Clear(); scenes.Clear(); coroutines.Clear(); invokes.Clear(); destroys.Clear();
            pendingLoad = null; fixedAccumulator = 0; QuitRequested = false;
            Time.Reset(); Input.Reset(); PlayerPrefs.DeleteAll(); Physics2D.Reset();
            Application.loadedLevel = -1; Application.loadedLevelName = "";
        }

        /// <summary>Loads a registered scene at once, as the engine does for the first scene.</summary>
        public static void LoadScene(int index) => DoLoad(index);

        /// <summary>Builds objects as a scene holds them: their Awake and OnEnable come once all are made.</summary>
        public static void Build(Action build)
        {
            var outer = building;
            building = new List<GameObject>();
            var made = building;
            try { build(); }
            finally { building = outer; }
            if (outer != null) { outer.AddRange(made); return; }
            foreach (GameObject g in made)
                if (g.inScene && g.activeInHierarchy)
                    foreach (Component c in g.components.ToList()) Awaken(c);
        }

        /// <summary>Runs frames: Start, FixedUpdate with the 2D physics, Update, coroutines, Invoke,
        /// LateUpdate, end of frame, destroys, then a pending scene load.</summary>
        public static void Step(int frames = 1)
        {
            for (int f = 0; f < frames && !QuitRequested; f++) StepFrame();
        }

        static void StepFrame()
        {
            // What the host did between frames counts as done in the frame before.
            FinishFrame();
            // Each frame begins with the constant FrameTime in this stub, unlike Unity, where a
            // frame's delta time is measured from the real clock.
            Time.BeginFrame(FrameTime);
            fixedAccumulator += Time.deltaTime;
            while (fixedAccumulator >= Time.fixedDeltaTime - 1e-6f && Time.fixedDeltaTime > 0)
            {
                fixedAccumulator -= Time.fixedDeltaTime;
                Time.inFixedStep = true;
                RunStarts();
                ForEachBehaviour("FixedUpdate");
                Physics2D.Simulate(Time.fixedDeltaTime);
                RunCoroutines(Phase.Fixed);
                Time.inFixedStep = false;
            }
            RunStarts();
            ForEachBehaviour("Update");
            RunCoroutines(Phase.Update);
            RunInvokes();
            RunStarts();
            ForEachBehaviour("LateUpdate");
            // OnGUI is called once a frame in this stub, unlike Unity, which calls it once per GUI
            // event, at least a layout and a repaint pass each frame.
            ForEachBehaviour("OnGUI");
            RunCoroutines(Phase.EndOfFrame);
            FinishFrame();
            Input.EndFrame();
        }

        static void FinishFrame()
        {
            RunDestroys();
            if (pendingLoad != null)
            {
                var load = pendingLoad.Value;
                pendingLoad = null;
                DoLoad(load.index);
                if (load.op != null) { load.op.progress = 1f; load.op.isDone = true; }
            }
        }

        static IEnumerable<MonoBehaviour> LiveBehaviours() =>
            objects.ToList().Where(g => g.activeInHierarchy)
                .SelectMany(g => g.components.ToList()).OfType<MonoBehaviour>();

        static void RunStarts()
        {
            List<MonoBehaviour> pending;
            while ((pending = LiveBehaviours().Where(b => b.Alive && b.enabled && b.awoken && !b.started).ToList()).Count > 0)
                foreach (MonoBehaviour b in pending)
                    if (b.Alive && b.isActiveAndEnabled && !b.started)
                    {
                        b.started = true;
                        Call(b, "Start");
                    }
        }

        static void ForEachBehaviour(string message)
        {
            foreach (MonoBehaviour b in LiveBehaviours().ToList())
                if (b.Alive && b.started && b.isActiveAndEnabled) Call(b, message);
        }

        // ---- messages ----

        internal static MethodInfo FindMethod(Type type, string name, object value)
        {
            var key = (type, name, value?.GetType());
            if (methods.TryGetValue(key, out MethodInfo found)) return found;
            MethodInfo none = null, one = null;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != name) continue;
                    var ps = m.GetParameters();
                    if (ps.Length == 0 && none == null) none = m;
                    if (ps.Length == 1 && one == null && (value == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(value)))
                        one = m;
                }
            found = value != null ? one ?? none : none ?? one;
            methods[key] = found;
            return found;
        }

        /// <summary>Calls a message on a behaviour, if it has one; a coroutine message is started.</summary>
        internal static bool Call(MonoBehaviour b, string name, object value = null)
        {
            MethodInfo m = FindMethod(b.GetType(), name, value);
            if (m == null) return false;
            try
            {
                object result = m.Invoke(b, m.GetParameters().Length == 0 ? null : new[] { value });
                if (result is IEnumerator routine && b.Alive) StartCoroutine(b, routine, null);
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
            return true;
        }

        internal static bool Send(GameObject g, string name, object value)
        {
            bool any = false;
            foreach (MonoBehaviour b in g.components.ToList().OfType<MonoBehaviour>())
                if (b.Alive) any |= Call(b, name, value);
            return any;
        }

        // ---- objects ----

        internal static void Register(GameObject g)
        {
            g.inScene = true;
            objects.Add(g);
            building?.Add(g);
        }

        internal static void AttachComponent(GameObject g, Component c)
        {
            c.owner = g;
            g.components.Add(c);
            foreach (RequireComponent r in c.GetType().GetCustomAttributes<RequireComponent>(true))
                if (g.GetComponent(r.type) == null) g.AddComponent(r.type);
        }

        internal static void Awaken(Component c)
        {
            if (!(c is MonoBehaviour b) || b.awoken || !c.gameObject.activeInHierarchy) return;
            if (building != null) { if (!building.Contains(c.gameObject)) building.Add(c.gameObject); return; }
            b.awoken = true;
            Call(b, "Awake");
            if (b.Alive && b.enabled && b.gameObject.activeInHierarchy) Call(b, "OnEnable");
        }

        internal static List<(GameObject, bool)> ActiveStates(GameObject g) =>
            Subtree(g).Select(x => (x, x.activeInHierarchy)).ToList();

        internal static void ActiveChanged(List<(GameObject g, bool was)> before)
        {
            foreach (var (g, was) in before)
            {
                bool now = g.activeInHierarchy;
                if (now == was) continue;
                foreach (MonoBehaviour b in g.components.ToList().OfType<MonoBehaviour>())
                {
                    if (!b.Alive) continue;
                    if (now)
                    {
                        if (!b.awoken) Awaken(b);
                        else if (b.enabled && building == null) Call(b, "OnEnable");
                    }
                    else
                    {
                        if (b.enabled && b.awoken) Call(b, "OnDisable");
                        StopCoroutines(b, c => true);
                    }
                }
            }
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (b is MonoBehaviour m && m.awoken && b.gameObject.activeInHierarchy)
                Call(m, b.enabled ? "OnEnable" : "OnDisable");
        }

        internal static IEnumerable<GameObject> Subtree(GameObject g)
        {
            yield return g;
            foreach (Transform c in g.transform.children.ToList())
                foreach (GameObject d in Subtree(c.gameObject)) yield return d;
        }

        internal static IEnumerable<Object> Find(Type type, bool includeInactive)
        {
            var live = objects.Where(g => includeInactive || g.activeInHierarchy);
            if (typeof(GameObject).IsAssignableFrom(type)) return live.ToList();
            return live.SelectMany(g => g.components).Where(c => c.Alive && type.IsInstanceOfType(c)).ToList();
        }

        internal static void ScheduleDestroy(Object obj, float t) =>
            destroys.Add((obj, t <= 0 ? float.NegativeInfinity : Time.time + t));

        static void RunDestroys()
        {
            foreach (var d in destroys.ToList())
                if (d.time <= Time.time)
                {
                    destroys.Remove(d);
                    if (d.obj) DestroyNow(d.obj);
                }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj is GameObject g)
            {
                var all = Subtree(g).ToList();
                foreach (GameObject x in all)
                    foreach (MonoBehaviour b in x.components.OfType<MonoBehaviour>().ToList())
                    {
                        if (b.awoken && b.enabled && x.activeInHierarchy) Call(b, "OnDisable");
                        if (b.awoken) Call(b, "OnDestroy");
                    }
                g.transform.parentT?.children.Remove(g.transform);
                g.transform.parentT = null;
                foreach (GameObject x in all)
                {
                    objects.Remove(x);
                    x.inScene = false;
                    x.destroyed = true;
                    foreach (Component c in x.components) Forget(c);
                }
            }
            else if (obj is Transform) Debug.LogError("Destroying the transform component is not allowed.");
            else if (obj is Component c)
            {
                if (c is MonoBehaviour b)
                {
                    if (b.awoken && b.enabled && c.gameObject.activeInHierarchy) Call(b, "OnDisable");
                    if (b.awoken) Call(b, "OnDestroy");
                }
                c.gameObject.components.Remove(c);
                Forget(c);
            }
            else obj.destroyed = true;
        }

        static void Forget(Component c)
        {
            c.destroyed = true;
            if (c is MonoBehaviour b)
            {
                StopCoroutines(b, x => true);
                invokes.RemoveAll(i => i.owner == b);
            }
        }

        // ---- Instantiate ----

        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
        {
            if (original is Component comp)
            {
                var copy = (GameObject)Clone(comp.gameObject, position, rotation);
                int i = comp.gameObject.components.IndexOf(comp);
                return copy.components[i];
            }
            if (!(original is GameObject src))
            {
                // Anything that is neither a GameObject nor a component, such as a
                // ScriptableObject, gets a memberwise copy in this stub, so its arrays, lists and
                // nested objects are shared with the original. Unity instead gives the copy its
                // own serialized data.
                var shallow = (Object)CloneShallow(original);
                shallow.name = original.name + "(Clone)";
                return shallow;
            }
            var map = new Dictionary<Object, Object>();
            GameObject root = null;
            Build(() =>
            {
                root = CopyTree(src, null, map);
                foreach (var pair in map)
                    if (pair.Key is Component from) CopyFields(from, (Component)pair.Value, map);
                root.name = src.name + "(Clone)";
                if (position.HasValue) root.transform.localPosition = position.Value;
                if (rotation.HasValue) root.transform.localRotation = rotation.Value;
            });
            return root;
        }

        static object CloneShallow(object o) =>
            typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(o, null);

        static GameObject CopyTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
        {
            var g = new GameObject(src.name, false) { tag = src.tag, layer = src.layer };
            g.SetActiveQuiet(src.activeSelf);
            if (src.transform.GetType() != typeof(Transform)) g.AddComponent(src.transform.GetType());
            map[src] = g;
            map[src.transform] = g.transform;
            if (parent != null) { g.transform.parentT = parent; parent.children.Add(g.transform); }
            Register(g);
            foreach (Component c in src.components.Skip(1))
            {
                if (!c.Alive) continue;
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.owner = g;
                g.components.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in src.transform.children.ToList())
                CopyTree(child.gameObject, g.transform, map);
            return g;
        }

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            if (from is Behaviour fb) ((Behaviour)to).SetEnabledQuiet(fb.enabled);
            foreach (FieldInfo f in Fields(from.GetType()))
                f.SetValue(to, CloneValue(f.GetValue(from), map, 0));
        }

        static IEnumerable<FieldInfo> Fields(Type type)
        {
            for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (Serialized(f)) yield return f;
        }

        // The engine's own components keep all their state; scripts keep their serialized fields.
        static bool Serialized(FieldInfo f)
        {
            if (f.IsNotSerialized || f.IsInitOnly || f.IsLiteral) return false;
            if (f.DeclaringType.Assembly == typeof(Engine).Assembly) return true;
            // A non-public field of a script is never copied in this stub, even one marked
            // SerializeField, unlike Unity, whose Instantiate copies such fields. A clone's
            // private fields keep what its constructor and field initializers give.
            if (!f.IsPublic) return false;
            return SerializableType(f.FieldType);
        }

        static bool SerializableType(Type t)
        {
            if (t.IsArray) return SerializableType(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return SerializableType(t.GetGenericArguments()[0]);
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || t.Assembly == typeof(Engine).Assembly)
                return true;
            return t.IsSerializable && !t.IsGenericType && !typeof(Delegate).IsAssignableFrom(t) && t.Assembly != typeof(object).Assembly;
        }

        /// <summary>As the engine's serializer does for a new script: serialized fields that are null
        /// get an empty array or list, an empty string, or a new instance of their serializable class.</summary>
        internal static void InitSerialized(object obj, int depth)
        {
            if (depth > 7) return;
            IEnumerable<FieldInfo> fields = obj is Object ? Fields(obj.GetType()).Where(f => f.DeclaringType.Assembly != typeof(Engine).Assembly)
                : obj.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    .Where(f => !f.IsNotSerialized && f.IsPublic && SerializableType(f.FieldType));
            foreach (FieldInfo f in fields)
            {
                Type t = f.FieldType;
                if (f.GetValue(obj) != null || typeof(Object).IsAssignableFrom(t)) continue;
                if (t == typeof(string)) f.SetValue(obj, "");
                else if (t.IsArray) f.SetValue(obj, Array.CreateInstance(t.GetElementType(), 0));
                else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(obj, Activator.CreateInstance(t));
                else if (t.IsClass && !t.IsAbstract && t.GetConstructor(Type.EmptyTypes) != null)
                {
                    object v = Activator.CreateInstance(t);
                    InitSerialized(v, depth + 1);
                    f.SetValue(obj, v);
                }
            }
        }

        static object CloneValue(object v, Dictionary<Object, Object> map, int depth)
        {
            switch (v)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out Object m) ? m : o;
                case string _: return v;
                // A call on an object inside the copy is pointed at the copy, as the engine's persistent calls are.
                case Delegate d: return d.Target is Object target && map.TryGetValue(target, out Object to) ? Delegate.CreateDelegate(d.GetType(), to, d.Method) : d;
                case Array a:
                    var arr = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) arr.SetValue(CloneValue(a.GetValue(i), map, depth + 1), i);
                    return arr;
                case IList list when v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>):
                    var copy = (IList)Activator.CreateInstance(v.GetType());
                    foreach (object e in list) copy.Add(CloneValue(e, map, depth + 1));
                    return copy;
            }
            Type t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || depth > 7 || !SerializableType(t))
                return v;
            object clone = CloneShallow(v);
            foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                if (!f.IsNotSerialized) f.SetValue(clone, CloneValue(f.GetValue(v), map, depth + 1));
            return clone;
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null) return null;
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = owner, routine = routine, methodName = methodName };
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        static void Advance(Coroutine co)
        {
            bool more;
            try { more = co.routine.MoveNext(); }
            catch (Exception e) { Debug.LogException(e); more = false; }
            if (co.done) return;
            if (!more) { Finish(co); return; }
            co.frame = Time.frameCount;
            co.wait = null;
            co.phase = Phase.Update;
            switch (co.routine.Current)
            {
                case WaitForSeconds w: co.resumeAt = Time.time + w.seconds; break;
                case WaitForFixedUpdate _: co.phase = Phase.Fixed; break;
                case WaitForEndOfFrame _: co.phase = Phase.EndOfFrame; break;
                case Coroutine c when c != null && !c.done: co.wait = c; c.waiters.Add(co); break;
                case IEnumerator e:
                    var child = StartCoroutine(co.owner, e, null);
                    if (child != null && !child.done) { co.wait = child; child.waiters.Add(co); }
                    break;
                case AsyncOperation a: co.wait = a; break;
            }
        }

        static void Finish(Coroutine co)
        {
            co.done = true;
            coroutines.Remove(co);
            foreach (Coroutine w in co.waiters.ToList())
                if (!w.done && w.wait == co && w.owner.Alive && w.owner.gameObject.activeInHierarchy) Advance(w);
        }

        static void RunCoroutines(Phase phase)
        {
            foreach (Coroutine co in coroutines.ToList())
            {
                if (co.done || co.wait is Coroutine || co.phase != phase) continue;
                if (!co.owner.Alive || !co.owner.gameObject.activeInHierarchy) { co.done = true; coroutines.Remove(co); continue; }
                if (phase == Phase.Update && co.frame == Time.frameCount) continue;
                if (co.wait is AsyncOperation a && !a.isDone) continue;
                if (co.resumeAt > Time.time) continue;
                co.resumeAt = 0;
                Advance(co);
            }
        }

        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
        {
            foreach (Coroutine co in coroutines.Where(c => c.owner == owner && which(c)).ToList())
            {
                co.done = true;
                coroutines.Remove(co);
            }
        }

        // ---- Invoke ----

        class InvokeCall { public MonoBehaviour owner; public string name; public float time, rate; }

        internal static void AddInvoke(MonoBehaviour owner, string name, float delay, float rate) =>
            invokes.Add(new InvokeCall { owner = owner, name = name, time = Time.time + delay, rate = rate });

        internal static void CancelInvoke(MonoBehaviour owner, string name) =>
            invokes.RemoveAll(i => i.owner == owner && (name == null || i.name == name));

        internal static bool IsInvoking(MonoBehaviour owner, string name) =>
            invokes.Any(i => i.owner == owner && i.name == name);

        static void RunInvokes()
        {
            foreach (InvokeCall i in invokes.ToList())
            {
                if (!invokes.Contains(i) || i.time > Time.time) continue;
                if (i.rate >= 0) i.time += Mathf.Max(i.rate, Time.deltaTime);
                else invokes.Remove(i);
                if (!i.owner.Alive) { invokes.Remove(i); continue; }
                if (!Call(i.owner, i.name)) Debug.LogError("Trying to Invoke method: " + i.owner.GetType().Name + "." + i.name + " couldn't be called.");
            }
        }

        // ---- scenes ----

        static int SceneIndex(string name)
        {
            foreach (var s in scenes) if (s.Value.name == name) return s.Key;
            return -1;
        }

        internal static AsyncOperation RequestLoad(int index, bool async)
        {
            if (!scenes.ContainsKey(index))
            {
                Debug.LogError("Level " + index + " couldn't be loaded because it has not been added to the build settings.");
                return null;
            }
            var op = async ? new AsyncOperation() : null;
            pendingLoad = (index, op);
            return op;
        }
        internal static AsyncOperation RequestLoad(string name, bool async)
        {
            int index = SceneIndex(name);
            if (index >= 0) return RequestLoad(index, async);
            Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
            return null;
        }

        static void DoLoad(int index)
        {
            if (!scenes.TryGetValue(index, out var scene)) throw new ArgumentException("No scene " + index);
            foreach (GameObject g in objects.ToList())
                if (g.inScene && g.transform.parent == null && !g.keepOnLoad) DestroyNow(g);
            destroys.RemoveAll(d => !d.obj);
            Physics2D.Reset();
            Application.loadedLevel = index;
            Application.loadedLevelName = scene.name;
            Debug.Log("Loaded level " + index + " \"" + scene.name + "\"");
            Build(scene.build);
        }
    }

    public class YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public sealed class WaitForFixedUpdate : YieldInstruction { }
    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string methodName;
        internal bool done;
        internal int frame;
        internal float resumeAt;
        internal object wait;
        internal Engine.Phase phase;
        internal readonly List<Coroutine> waiters = new List<Coroutine>();
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
    }
}

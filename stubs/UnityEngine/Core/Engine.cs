// Stand-in for the engine's player loop (not engine API): the world of objects, messages by reflection,
// frames, coroutines, Invoke timers, deferred destroys and instantiation. A host or a test drives it.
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
        /// <summary>
        /// Every Step advances Time by this same amount, whereas in the engine a frame lasts
        /// however long it takes.
        /// </summary>
        public const float StepSeconds = 1f / 60f;

        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly List<Timer> timers = new List<Timer>();
        static readonly List<KeyValuePair<Object, float>> pendingDestroys = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<string, MethodInfo[]> methodCache = new Dictionary<string, MethodInfo[]>();
        internal static Action pendingSceneLoad;
        internal static bool inFrame;
        internal static bool quitRequested;

        public sealed class Routine
        {
            internal MonoBehaviour owner;
            internal IEnumerator body;
            internal string method;
            internal Coroutine handle;
            internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
            internal object wait;
            internal int waitFrame;
            internal float waitUntil;
            internal bool done;
        }

        sealed class Timer
        {
            internal MonoBehaviour owner;
            internal string method;
            internal float due;
            internal float repeat;
        }

        // Starts the game as the player does: the [RuntimeInitializeOnLoadMethod]s marked BeforeSceneLoad, then the
        // first scene in build order is loaded (a host builds its objects on sceneLoaded), then the others.
        public static void Start()
        {
            var assemblies = new List<Assembly>(AppDomain.CurrentDomain.GetAssemblies());
            foreach (Assembly assembly in assemblies.ToArray())
            {
                foreach (AssemblyName reference in assembly.GetReferencedAssemblies())
                {
                    if (!assemblies.Any(a => a.GetName().Name == reference.Name))
                    {
                        try
                        {
                            assemblies.Add(Assembly.Load(reference));
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
            }
            var methods = new List<MethodInfo>();
            foreach (Assembly assembly in assemblies.Where(a => a.GetReferencedAssemblies().Any(r => r.Name == "UnityEngine")))
            {
                Type[] types;
                try
                {
                    types = assembly.GetTypes();
                }
                catch (ReflectionTypeLoadException e)
                {
                    types = e.Types.Where(t => t != null).ToArray();
                }
                foreach (Type type in types)
                {
                    methods.AddRange(type.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(m => m.GetCustomAttribute<RuntimeInitializeOnLoadMethodAttribute>() != null));
                }
            }
            Func<MethodInfo, bool> before = m => m.GetCustomAttribute<RuntimeInitializeOnLoadMethodAttribute>().loadType == RuntimeInitializeLoadType.BeforeSceneLoad;
            foreach (MethodInfo method in methods.Where(before))
            {
                Invoke(method, null, new object[0]);
            }
            SceneManager.LoadFirst();
            foreach (MethodInfo method in methods.Where(m => !before(m)))
            {
                Invoke(method, null, new object[0]);
            }
        }

        // Runs frames until the count is reached or Application.Quit is called; gives the number of frames run.
        public static int Run(int frames)
        {
            int ran = 0;
            while (ran < frames && !quitRequested)
            {
                Step();
                ran++;
            }
            if (quitRequested)
            {
                PlayerPrefs.Save();
            }
            return ran;
        }

        public static void Step()
        {
            inFrame = true;
            Time.Advance(StepSeconds);
            List<Component> all = Components();
            foreach (Component c in all)
            {
                EnsureStarted(c);
            }
            // This runs exactly one FixedUpdate and one physics step per frame, covering the
            // frame's deltaTime. The engine instead runs as many fixed steps as fixedDeltaTime
            // fits into the elapsed time, which can be none or several. As in the engine, a
            // timeScale of zero runs none.
            if (Time.timeScale > 0f)
            {
                Phase(all, "FixedUpdate");
                Physics.Simulate(Time.deltaTime);
            }
            Phase(all, "Update");
            Resume(r => !(r.wait is WaitForEndOfFrame) && Ready(r));
            RunTimers();
            Phase(all, "LateUpdate");
            // On each enabled camera, the running components that have OnRenderImage are called in
            // component order. Each one gets the previous destination as its source. The first
            // source is a newly made texture, not the camera's rendered picture as in the engine,
            // because nothing is drawn.
            RenderImages();
            Phase(all, "OnGUI");
            Resume(r => r.wait is WaitForEndOfFrame);
            inFrame = false;
            // Destroys are carried out here, after OnGUI and the end-of-frame coroutines. The
            // engine carries out a Destroy after the current Update loop and before rendering. So
            // here an object destroyed during Update still gets this frame's LateUpdate,
            // OnRenderImage and OnGUI.
            foreach (KeyValuePair<Object, float> pending in pendingDestroys.ToArray())
            {
                if (pending.Value <= Time.time)
                {
                    pendingDestroys.Remove(pending);
                    DestroyNow(pending.Key);
                }
            }
            Action load = pendingSceneLoad;
            pendingSceneLoad = null;
            load?.Invoke();
            Input.EndFrame();
        }

        // Empties the world (its objects get OnDisable and OnDestroy, as when the player quits), time, PlayerPrefs
        // and logs, for tests.
        public static void Reset()
        {
            foreach (GameObject root in Objects().Where(g => g.transform.parent == null))
            {
                DestroyNow(root);
            }
            objects.Clear();
            routines.Clear();
            timers.Clear();
            pendingDestroys.Clear();
            pendingSceneLoad = null;
            inFrame = false;
            quitRequested = false;
            Time.ResetState();
            PlayerPrefs.ResetState();
            SceneManager.ResetState();
            Debug.messages.Clear();
            Application.openedURLs.Clear();
            Physics.ResetState();
            Input.ResetState();
            ServiceStandIns.ResetState();
        }

        internal static void Register(GameObject go)
        {
            objects.Add(go);
        }

        internal static List<GameObject> Objects()
        {
            return objects.Where(g => !g.destroyed).ToList();
        }

        static List<Component> Components()
        {
            return objects.Where(g => !g.destroyed).SelectMany(g => g.components).Where(c => !c.destroyed).ToList();
        }

        internal static IEnumerable<Object> FindObjects(Type type, bool includeInactive)
        {
            if (type == typeof(GameObject))
            {
                return Objects().Where(g => includeInactive || g.activeInHierarchy).Cast<Object>();
            }
            return Objects().Where(g => includeInactive || g.activeInHierarchy)
                .SelectMany(g => g.components).Where(c => !c.destroyed && type.IsInstanceOfType(c)).Cast<Object>();
        }

        static void EnsureStarted(Component c)
        {
            if (!c.started && c.awoken && c.Runs)
            {
                c.started = true;
                Message(c, "Start", new object[0]);
            }
        }

        static void Phase(List<Component> all, string message)
        {
            foreach (Component c in all)
            {
                if (c.Runs)
                {
                    EnsureStarted(c);
                    Message(c, message, new object[0]);
                }
            }
        }

        static void RenderImages()
        {
            foreach (Camera camera in FindObjects(typeof(Camera), false).Cast<Camera>().Where(cam => cam.enabled).ToList())
            {
                RenderTexture source = null;
                foreach (Component effect in camera.gameObject.components.Where(c => c.Runs && Methods(c.GetType(), "OnRenderImage").Length > 0).ToList())
                {
                    source = source ?? new RenderTexture(Screen.width, Screen.height, 24);
                    var destination = new RenderTexture(Screen.width, Screen.height, 24);
                    Message(effect, "OnRenderImage", new object[] { source, destination });
                    source = destination;
                }
            }
        }

        // Messages -----------------------------------------------------------------------------------------

        internal static MethodInfo[] Methods(Type type, string name)
        {
            string key = type.AssemblyQualifiedName + ":" + name;
            if (!methodCache.TryGetValue(key, out MethodInfo[] found))
            {
                var list = new List<MethodInfo>();
                for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
                {
                    list.AddRange(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(m => m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 2));
                }
                found = list.ToArray();
                methodCache[key] = found;
            }
            return found;
        }

        static bool Fits(ParameterInfo p, object arg)
        {
            return arg == null ? !p.ParameterType.IsValueType || Nullable.GetUnderlyingType(p.ParameterType) != null : p.ParameterType.IsInstanceOfType(arg);
        }

        // Calls the named method of the target the way the engine does: with the arguments when a method takes them,
        // else without; a method that takes one argument it was not given gets the default value.
        internal static object Call(object target, string name, object[] args, out bool found)
        {
            MethodInfo[] methods = Methods(target.GetType(), name);
            MethodInfo method = methods.FirstOrDefault(m => m.GetParameters().Length == args.Length && m.GetParameters().Zip(args, Fits).All(ok => ok));
            object[] callArgs = args;
            if (method == null)
            {
                method = methods.FirstOrDefault(m => m.GetParameters().Length == 0);
                callArgs = new object[0];
            }
            if (method == null && args.Length == 0)
            {
                method = methods.FirstOrDefault(m => m.GetParameters().Length == 1);
                if (method != null)
                {
                    Type p = method.GetParameters()[0].ParameterType;
                    callArgs = new[] { p.IsValueType ? Activator.CreateInstance(p) : null };
                }
            }
            found = method != null;
            return found ? Invoke(method, target, callArgs) : null;
        }

        internal static object Call(object target, string name)
        {
            return Call(target, name, new object[0], out bool found);
        }

        internal static object Call(object target, string name, object arg)
        {
            return Call(target, name, new[] { arg }, out bool found);
        }

        static object Invoke(MethodInfo method, object target, object[] args)
        {
            try
            {
                return method.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
                return null;
            }
        }

        // An engine message: a method that returns an IEnumerator runs as a coroutine.
        internal static bool Message(Component target, string name, object[] args)
        {
            object result = Call(target, name, args, out bool found);
            // Here any message that returns an IEnumerator becomes a coroutine, Awake and Update
            // included. The engine does this only for some messages, such as Start, and refuses it
            // for Awake and Update.
            if (result is IEnumerator routine && target is MonoBehaviour behaviour)
            {
                StartRoutine(behaviour, routine, null);
            }
            return found;
        }

        internal static void Send(IList<GameObject> targets, string name, object value, SendMessageOptions options)
        {
            bool received = false;
            foreach (GameObject go in targets)
            {
                if (!go || !go.activeInHierarchy)
                {
                    continue;
                }
                foreach (Component c in go.components.Where(c => !c.destroyed).ToList())
                {
                    received |= Message(c, name, new[] { value });
                }
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessage " + name + " has no receiver!");
            }
        }

        // Life cycle -----------------------------------------------------------------------------------------

        internal static void ComponentAdded(Component c)
        {
            if (c.gameObject.activeInHierarchy)
            {
                Wake(c);
            }
        }

        static void Wake(Component c)
        {
            if (!c.awoken)
            {
                c.awoken = true;
                Message(c, "Awake", new object[0]);
            }
            if (!c.destroyed && c.Runs)
            {
                Message(c, "OnEnable", new object[0]);
            }
        }

        // The object's activeInHierarchy changed: wake or enable, or disable, it and the children that follow it.
        internal static void ActivationChanged(GameObject go, bool nowActive)
        {
            if (!nowActive)
            {
                foreach (Routine r in routines.Where(r => r.owner.gameObject == go).ToList())
                {
                    Stop(r);
                }
            }
            foreach (Component c in go.components.Where(c => !c.destroyed).ToList())
            {
                if (nowActive)
                {
                    Wake(c);
                }
                else if (c.awoken && (!(c is Behaviour b) || b.enabled))
                {
                    Message(c, "OnDisable", new object[0]);
                }
            }
            foreach (Transform child in go.transform.children.ToList())
            {
                if (child.gameObject.activeSelf)
                {
                    ActivationChanged(child.gameObject, nowActive);
                }
            }
        }

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            pendingDestroys.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
        }

        internal static void DestroyNow(Object obj)
        {
            if (!obj)
            {
                return;
            }
            // A Transform is passed over silently here, while the engine refuses to destroy one
            // and logs an error.
            if (obj is GameObject go)
            {
                if (go.activeInHierarchy)
                {
                    ActivationChanged(go, false);
                }
                DestroyTree(go);
                go.transform.parent?.children.Remove(go.transform);
            }
            else if (obj is Component c && !(c is Transform))
            {
                if (c.Runs)
                {
                    Message(c, "OnDisable", new object[0]);
                }
                if (c.awoken)
                {
                    Message(c, "OnDestroy", new object[0]);
                }
                c.destroyed = true;
                c.gameObject.components.Remove(c);
                routines.Where(r => r.owner == c).ToList().ForEach(Stop);
                timers.RemoveAll(t => t.owner == c);
            }
            else if (!(obj is Transform))
            {
                Call(obj, "OnDestroy");
                obj.destroyed = true;
            }
        }

        static void DestroyTree(GameObject go)
        {
            foreach (Transform child in go.transform.children.ToList())
            {
                DestroyTree(child.gameObject);
            }
            foreach (Component c in go.components.ToList())
            {
                if (c.awoken && !c.destroyed)
                {
                    Message(c, "OnDestroy", new object[0]);
                }
                c.destroyed = true;
            }
            go.destroyed = true;
            objects.Remove(go);
            routines.Where(r => r.owner.gameObject == go).ToList().ForEach(Stop);
            timers.RemoveAll(t => t.owner.gameObject == go);
        }

        // Coroutines ---------------------------------------------------------------------------------------

        internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator body, string method)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine '" + (method ?? body.GetType().Name) + "' couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var routine = new Routine { owner = owner, body = body, method = method };
            routine.handle = new Coroutine { routine = routine };
            routine.stack.Push(body);
            routines.Add(routine);
            owner.routines.Add(routine);
            Advance(routine);
            return routine.handle;
        }

        internal static void StopRoutines(MonoBehaviour owner, Func<Routine, bool> which)
        {
            owner.routines.Where(which).ToList().ForEach(Stop);
        }

        static void Stop(Routine r)
        {
            r.done = true;
            routines.Remove(r);
            r.owner.routines.Remove(r);
        }

        static void Advance(Routine r)
        {
            while (!r.done)
            {
                IEnumerator top = r.stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Stop(r);
                    return;
                }
                if (r.done)
                {
                    return;
                }
                if (!moved)
                {
                    r.stack.Pop();
                    if (r.stack.Count == 0)
                    {
                        Stop(r);
                        return;
                    }
                    continue;
                }
                object yielded = top.Current;
                if (yielded is IEnumerator inner)
                {
                    r.stack.Push(inner);
                    continue;
                }
                r.wait = yielded;
                r.waitFrame = Time.frameCount;
                if (yielded is WaitForSeconds seconds)
                {
                    r.waitUntil = Time.time + seconds.seconds;
                }
                return;
            }
        }

        static bool Ready(Routine r)
        {
            switch (r.wait)
            {
                case WaitForSeconds _:
                    return Time.time >= r.waitUntil;
                case Coroutine c:
                    return c.routine == null || c.routine.done;
                case AsyncOperation op:
                    return op.isDone;
                default:
                    return Time.frameCount > r.waitFrame;
            }
        }

        static void Resume(Func<Routine, bool> ready)
        {
            foreach (Routine r in routines.ToList())
            {
                if (!r.done && r.owner && ready(r))
                {
                    Advance(r);
                }
            }
        }

        // Invoke -------------------------------------------------------------------------------------------

        internal static void AddTimer(MonoBehaviour owner, string method, float delay, float repeat)
        {
            timers.Add(new Timer { owner = owner, method = method, due = Time.time + delay, repeat = repeat });
        }

        internal static void CancelTimers(MonoBehaviour owner, string method)
        {
            timers.RemoveAll(t => t.owner == owner && (method == null || t.method == method));
        }

        internal static bool HasTimer(MonoBehaviour owner, string method)
        {
            return timers.Any(t => t.owner == owner && (method == null || t.method == method));
        }

        static void RunTimers()
        {
            foreach (Timer t in timers.ToList())
            {
                if (t.due > Time.time || !timers.Contains(t))
                {
                    continue;
                }
                if (t.repeat > 0f)
                {
                    t.due += t.repeat;
                }
                else
                {
                    timers.Remove(t);
                }
                if (t.owner)
                {
                    Message(t.owner, t.method, new object[0]);
                }
            }
        }

        // Instantiate --------------------------------------------------------------------------------------

        internal static Object Clone(Object original, Transform parent, bool worldPositionStays, Tuple<Vector3, Quaternion> placement)
        {
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null)
            {
                Object copy = original.CloneAsset();
                if (copy is ScriptableObject)
                {
                    copy.name = original.name + "(Clone)";
                }
                return copy;
            }
            var map = new Dictionary<Object, Object>();
            GameObject root = CopyTree(source, map);
            root.name = source.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map.ToList())
            {
                if (pair.Key is Component from)
                {
                    CopyFields(from, (Component)pair.Value, map);
                }
            }
            if (parent != null)
            {
                root.transform.SetParent(parent, worldPositionStays);
            }
            if (placement != null)
            {
                root.transform.position = placement.Item1;
                root.transform.rotation = placement.Item2;
            }
            if (root.activeInHierarchy)
            {
                ActivationChanged(root, true);
            }
            return original is Component ? map[original] : root;
        }

        static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name) { tag = source.tag, layer = source.layer };
            copy.active = source.active;
            map[source] = copy;
            foreach (Component c in source.components.Where(c => !c.destroyed))
            {
                Component made = c is Transform && c.GetType() == typeof(Transform) ? copy.transform : (Component)Activator.CreateInstance(c.GetType(), true);
                if (made != copy.transform)
                {
                    copy.Attach(made);
                }
                map[c] = made;
            }
            foreach (Transform child in source.transform.children)
            {
                GameObject childCopy = CopyTree(child.gameObject, map);
                childCopy.transform.SetParent(copy.transform, false);
            }
            return copy;
        }

        static readonly Type[] engineBases = { typeof(Object), typeof(Component), typeof(MonoBehaviour) };

        static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != null && !engineBases.Contains(t); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (t == typeof(Transform) && !f.FieldType.IsValueType)
                    {
                        continue;
                    }
                    if (Serialized(f) || t.Assembly == typeof(Engine).Assembly)
                    {
                        f.SetValue(to, CopyValue(f.GetValue(from), map));
                    }
                }
            }
        }

        // The fields the engine serializes, and so copies: public or [SerializeField], not [NonSerialized].
        static bool Serialized(FieldInfo f)
        {
            if (f.IsInitOnly || f.IsNotSerialized || !(f.IsPublic || f.IsDefined(typeof(SerializeField))))
            {
                return false;
            }
            Type type = f.FieldType.IsArray ? f.FieldType.GetElementType() : f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>) ? f.FieldType.GetGenericArguments()[0] : f.FieldType;
            // Here any struct counts as serialized. The engine serializes a struct of the game's
            // own only when it is marked [Serializable].
            return type.IsPrimitive || type.IsEnum || type == typeof(string) || type.IsValueType || typeof(Object).IsAssignableFrom(type) || type.IsSerializable;
        }

        // As the engine's deserializer leaves them: no serialized string, array, list or serializable class is null.
        internal static void FillSerializedFields(object target, int depth)
        {
            for (Type t = target.GetType(); t != null && !engineBases.Contains(t) && t.Assembly != typeof(Engine).Assembly; t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    Type type = f.FieldType;
                    // Nesting stops at depth 7 here, while the engine's serializer goes down to a
                    // depth of 10.
                    if (Serialized(f) && type.IsValueType && !type.IsPrimitive && !type.IsEnum && type.IsSerializable && type.Assembly != typeof(Engine).Assembly && depth < 7)
                    {
                        object boxed = f.GetValue(target);
                        FillSerializedFields(boxed, depth + 1);
                        f.SetValue(target, boxed);
                    }
                    if (!Serialized(f) || f.GetValue(target) != null)
                    {
                        continue;
                    }
                    if (type == typeof(string))
                    {
                        f.SetValue(target, "");
                    }
                    else if (type.IsArray)
                    {
                        f.SetValue(target, Array.CreateInstance(type.GetElementType(), 0));
                    }
                    else if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
                    {
                        f.SetValue(target, Activator.CreateInstance(type));
                    }
                    else if (type.IsClass && !type.IsAbstract && type.IsSerializable && !typeof(Object).IsAssignableFrom(type) && !typeof(Delegate).IsAssignableFrom(type) && depth < 7)
                    {
                        object made = Activator.CreateInstance(type, true);
                        FillSerializedFields(made, depth + 1);
                        f.SetValue(target, made);
                    }
                }
                if (t.IsValueType)
                {
                    break;
                }
            }
        }

        static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case null:
                    return null;
                case Object o:
                    return map.TryGetValue(o, out Object mapped) ? mapped : o;
                case string _:
                    return value;
                case Array array:
                    Array newArray = (Array)array.Clone();
                    for (int i = 0; i < array.Length; i++)
                    {
                        newArray.SetValue(CopyValue(array.GetValue(i), map), i);
                    }
                    return newArray;
                case IList list when value.GetType().IsGenericType:
                    var newList = (IList)Activator.CreateInstance(value.GetType());
                    foreach (object item in list)
                    {
                        newList.Add(CopyValue(item, map));
                    }
                    return newList;
            }
            Type type = value.GetType();
            if (!type.IsValueType && type.IsSerializable && !(value is Delegate))
            {
                object copy = Activator.CreateInstance(type, true);
                CopyFields(value, copy, map);
                return copy;
            }
            return value;
        }
    }
}

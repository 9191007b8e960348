// Stand-in for the Unity engine's core (UnityEngine): objects, components, the frame loop, messages
// by name, Invoke, coroutines, Instantiate, Destroy and scene loading. Plain C#: no rendering and no
// physics. The host (example/) registers the scenes and plays the frames through Engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string objectName;
        public virtual string name { get { return objectName; } set { objectName = value; } }

        /// <summary>
        /// Only a GameObject can be instantiated in this stub: passing a component throws
        /// InvalidCastException, unlike Unity, which clones the component's object and returns the
        /// copied component.
        /// </summary>
        public static Object Instantiate(Object original) { return Engine.Clone((GameObject)original, null); }

        public static Object Instantiate(Object original, Transform parent) { return Engine.Clone((GameObject)original, parent); }

        public static void Destroy(Object obj) { Engine.Destroy(obj); }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? ((Component)target).go;
            go.persistent = true;
        }

        public static Object[] FindObjectsOfType(Type type)
        {
            List<Component> found = Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).Where(c => type.IsInstanceOfType(c)).ToList();
            Array result = Array.CreateInstance(type, found.Count);
            for (int i = 0; i < found.Count; i++)
                result.SetValue(found[i], i);
            return (Object[])result;
        }
    }

    public sealed class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool persistent, isAsset, active = true;
        public string tag = "Untagged";
        public Transform transform { get; private set; }

        public GameObject(string name)
        {
            this.name = name;
            // Every object gets a RectTransform here, unlike Unity, where a GameObject outside UI
            // gets a plain Transform.
            transform = new RectTransform();
            transform.go = this;
            components.Add(transform);
            Engine.objects.Add(this);
        }

        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy { get { return active && !isAsset && !destroyed && (transform.parentTransform == null || transform.parentTransform.go.activeInHierarchy); } }

        /// <summary>
        /// Deactivating calls no OnDisable here, unlike Unity. Only a change from inactive to
        /// active in the hierarchy calls Awake and OnEnable.
        /// </summary>
        public void SetActive(bool value)
        {
            if (active == value)
                return;
            bool was = activeInHierarchy;
            active = value;
            if (!was && activeInHierarchy)
                Engine.Wake(this);
        }

        public T GetComponent<T>() where T : class { return components.OfType<T>().FirstOrDefault(); }

        public Component GetComponent(string type) { return components.FirstOrDefault(c => c.GetType().Name == type); }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T();
            c.go = this;
            components.Add(c);
            Engine.Added(c);
            return c;
        }

        public void SendMessage(string methodName) { SendMessage(methodName, null); }

        public void SendMessage(string methodName, object value)
        {
            if (!Engine.Message(this, methodName, value))
                Debug.Log("SendMessage " + methodName + " has no receiver!");
        }

        public static GameObject Find(string name) { return Engine.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy); }
    }

    public class Component : Object
    {
        internal GameObject go;
        internal bool removing;

        public GameObject gameObject
        {
            get
            {
                if (destroyed)
                    throw new MissingReferenceException("The object of type '" + GetType().Name + "' has been destroyed but you are still trying to access it.");
                return go;
            }
        }

        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

        public T GetComponent<T>() where T : class { return gameObject.GetComponent<T>(); }

        internal virtual Component Copy() { return (Component)MemberwiseClone(); }
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;

        public bool enabled
        {
            get { return isEnabled; }
            // Setting false calls no OnDisable in this stub, unlike Unity. Setting true on an
            // active object calls OnEnable, and Awake if it has not run yet.
            set
            {
                if (isEnabled == value)
                    return;
                isEnabled = value;
                if (value && go.activeInHierarchy && this is MonoBehaviour b)
                    Engine.WakeOne(b);
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started, awoken;

        public void Invoke(string methodName, float time) { Engine.timers.Add(new Engine.Timer { owner = this, method = methodName, due = Engine.now + time, rate = -1 }); }

        public void InvokeRepeating(string methodName, float time, float repeatRate) { Engine.timers.Add(new Engine.Timer { owner = this, method = methodName, due = Engine.now + time, rate = repeatRate }); }

        public void CancelInvoke(string methodName) { Engine.timers.RemoveAll(t => t.owner == this && t.method == methodName); }

        public bool IsInvoking(string methodName) { return Engine.timers.Exists(t => t.owner == this && t.method == methodName); }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine c = new Coroutine { owner = this, routine = routine };
            Engine.routines.Add(c);
            Engine.Step(c);
            return c;
        }

        public static void print(object message) { Debug.Log(message); }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal Coroutine waitFor;
        internal bool done;
        internal int steppedFrame;
    }

    /// <summary>
    /// The host's side of the engine stand-in: scenes, frames, and what the scripts' calls queue.
    /// </summary>
    public static class Engine
    {
        internal class Timer
        {
            public MonoBehaviour owner;
            public string method;
            public double due;
            public float rate;
        }

        public const float FrameTime = 0.02f;
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Timer> timers = new List<Timer>();
        internal static List<Coroutine> routines = new List<Coroutine>();
        internal static double now;
        internal static int frame;
        static List<Object> toDestroy = new List<Object>();
        static List<Action> nextFrame = new List<Action>();
        static Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        static Dictionary<(Type, string), MethodInfo[]> methods = new Dictionary<(Type, string), MethodInfo[]>();
        static int sceneToLoad = -1;
        static int holding;
        static List<MonoBehaviour> held = new List<MonoBehaviour>();

        public static bool quit;

        public static IEnumerable<GameObject> Roots { get { return objects.Where(g => g.transform.parentTransform == null).ToList(); } }

        public static void AddScene(int index, Action build) { scenes[index] = build; }

        /// <summary>Takes a built object out of the scene, as a prefab asset: it only serves Instantiate.</summary>
        public static GameObject Prefab(GameObject go)
        {
            go.isAsset = true;
            foreach (GameObject g in Tree(go))
                objects.Remove(g);
            return go;
        }

        /// <summary>Queues an action for the next frame, before Update (the service stand-ins' answers).</summary>
        public static void NextFrame(Action action) { nextFrame.Add(action); }

        public static void LoadScene(int index)
        {
            foreach (GameObject root in Roots)
                if (!root.persistent)
                    DestroyTree(root);
            Hold(() => scenes[index]());
            objects.RemoveAll(g => Root(g).isAsset);
        }

        static GameObject Root(GameObject g) { return g.transform.parentTransform == null ? g : Root(g.transform.parentTransform.go); }

        /// <summary>Plays one frame; hostAction runs after FixedUpdate, where physics contacts and UI events come.</summary>
        public static void Frame(Action hostAction = null)
        {
            frame++;
            now += FrameTime;
            foreach (MonoBehaviour b in Behaviours())
            {
                if (!b.started && Live(b))
                {
                    b.started = true;
                    object r = Run(b, "Start");
                    if (r is IEnumerator e)
                        b.StartCoroutine(e);
                }
            }
            Each("FixedUpdate");
            if (hostAction != null)
                Guard(hostAction, "player");
            List<Action> answers = nextFrame.ToList();
            nextFrame.Clear();
            foreach (Action a in answers)
                Guard(a, "service");
            Each("Update");
            foreach (Timer t in timers.OrderBy(t => t.due).ToList())
            {
                if (t.owner.destroyed)
                    timers.Remove(t);
                else if (t.due <= now + 1e-6 && t.owner.go.activeInHierarchy && timers.Contains(t))
                {
                    if (t.rate > 0)
                        t.due += t.rate;
                    else
                        timers.Remove(t);
                    Call(t.owner, t.method, new object[0], false);
                }
            }
            // Coroutines on an inactive object are only paused here and resume when it is active
            // again, unlike Unity, which stops them when the object is deactivated.
            foreach (Coroutine c in routines.ToList())
            {
                if (c.done || c.owner.destroyed)
                    routines.Remove(c);
                else if (c.steppedFrame != frame && (c.waitFor == null || c.waitFor.done) && c.owner.go.activeInHierarchy)
                    Step(c);
            }
            Each("LateUpdate");
            foreach (Object o in toDestroy.ToList())
            {
                if (o is GameObject g)
                    DestroyTree(g);
                else if (o is Component c && !c.destroyed)
                {
                    // Destroying a single component here runs neither OnDisable nor OnDestroy,
                    // unlike Unity, which calls OnDestroy on a destroyed script.
                    c.destroyed = true;
                    c.go.components.Remove(c);
                }
            }
            toDestroy.Clear();
            Input.Clear();
            if (sceneToLoad >= 0)
            {
                int index = sceneToLoad;
                sceneToLoad = -1;
                LoadScene(index);
            }
        }

        internal static void RequestScene(int index) { sceneToLoad = index; }

        internal static void Step(Coroutine c)
        {
            c.steppedFrame = frame;
            c.waitFor = null;
            try
            {
                // Only a yielded Coroutine makes this routine wait. Any other yielded value, such
                // as WaitForSeconds, resumes it on the next frame, unlike Unity, which waits out
                // the time.
                if (!c.routine.MoveNext())
                    c.done = true;
                else
                    c.waitFor = c.routine.Current as Coroutine;
            }
            catch (Exception e)
            {
                c.done = true;
                Report(e, c.owner.GetType().Name + " coroutine");
            }
        }

        internal static void Destroy(Object obj)
        {
            if (obj is Component c)
                c.removing = true;
            toDestroy.Add(obj);
        }

        static void DestroyTree(GameObject root)
        {
            foreach (GameObject g in Tree(root))
            {
                foreach (Component c in g.components)
                {
                    // Objects torn down here get OnDestroy but no OnDisable first, unlike Unity,
                    // which calls OnDisable before OnDestroy on an enabled script.
                    if (c is MonoBehaviour b && b.awoken && !b.destroyed)
                        Run(b, "OnDestroy");
                    c.destroyed = true;
                }
                g.destroyed = true;
                objects.Remove(g);
            }
            if (root.transform.parentTransform != null)
                root.transform.parentTransform.children.Remove(root.transform);
        }

        internal static List<GameObject> Tree(GameObject root)
        {
            List<GameObject> list = new List<GameObject> { root };
            foreach (Transform child in root.transform.children)
                list.AddRange(Tree(child.go));
            return list;
        }

        static IEnumerable<MonoBehaviour> Behaviours() { return objects.SelectMany(g => g.components).OfType<MonoBehaviour>().ToList(); }

        static bool Live(MonoBehaviour b) { return !b.destroyed && !b.removing && b.enabled && b.go.activeInHierarchy; }

        static void Each(string message)
        {
            foreach (MonoBehaviour b in Behaviours())
                if (b.started && Live(b))
                    Run(b, message);
        }

        // Scene building and Instantiate hold Awake and OnEnable back until the whole hierarchy exists.
        static void Hold(Action build)
        {
            holding++;
            try { build(); }
            finally { holding--; }
            if (holding == 0)
            {
                List<MonoBehaviour> list = held.ToList();
                held.Clear();
                foreach (MonoBehaviour b in list)
                    if (b.go.activeInHierarchy)
                        WakeOne(b);
            }
        }

        internal static void Added(Component c)
        {
            if (c is MonoBehaviour b && c.go.activeInHierarchy)
                WakeOne(b);
        }

        internal static void Wake(GameObject go)
        {
            foreach (GameObject g in Tree(go))
                if (g.activeInHierarchy)
                    foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToList())
                        WakeOne(b);
        }

        internal static void WakeOne(MonoBehaviour b)
        {
            if (holding > 0)
            {
                if (!held.Contains(b))
                    held.Add(b);
                return;
            }
            if (!b.enabled || b.destroyed)
                return;
            if (!b.awoken)
            {
                b.awoken = true;
                Run(b, "Awake");
            }
            Run(b, "OnEnable");
        }

        internal static GameObject Clone(GameObject original, Transform parent)
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = null;
            Hold(() =>
            {
                copy = CopyTree(original, parent, map);
                copy.name = original.name + "(Clone)";
                foreach (Component c in map.Values.OfType<Component>())
                {
                    for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
                    {
                        foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        {
                            if (typeof(Object).IsAssignableFrom(f.FieldType) && f.GetValue(c) is Object v && map.TryGetValue(v, out Object mapped))
                                f.SetValue(c, mapped);
                        }
                    }
                }
            });
            return copy;
        }

        static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.name) { tag = source.tag, active = source.active };
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.transform.SetParentLocal(parent);
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.eulerAngles = source.transform.eulerAngles;
            copy.transform.localScale = source.transform.localScale;
            foreach (Component c in source.components.Skip(1))
            {
                // Components are copied with MemberwiseClone, so a list or array field is shared
                // with the original, unlike Unity, where the clone gets its own copy of serialized
                // collections. Only direct Object fields are remapped to the copied objects.
                Component c2 = c.Copy();
                c2.go = copy;
                if (c2 is MonoBehaviour b)
                    b.started = b.awoken = false;
                copy.components.Add(c2);
                map[c] = c2;
                Added(c2);
            }
            foreach (Transform child in source.transform.children.ToList())
                CopyTree(child.go, copy.transform, map);
            return copy;
        }

        static MethodInfo[] Methods(Type type, string name)
        {
            if (!methods.TryGetValue((type, name), out MethodInfo[] found))
            {
                List<MethodInfo> list = new List<MethodInfo>();
                for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                    list.AddRange(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Where(m => m.Name == name));
                methods[(type, name)] = found = list.ToArray();
            }
            return found;
        }

        /// <summary>The parameter type of a message's method, for the host's conversion of an argument.</summary>
        public static Type ParameterType(GameObject go, string name)
        {
            return go.components.OfType<MonoBehaviour>().SelectMany(b => Methods(b.GetType(), name)).Select(m => m.GetParameters()).Where(p => p.Length == 1).Select(p => p[0].ParameterType).FirstOrDefault();
        }

        static object Run(MonoBehaviour b, string name)
        {
            MethodInfo m = Methods(b.GetType(), name).FirstOrDefault(x => x.GetParameters().Length == 0);
            if (m == null)
                return null;
            try { return m.Invoke(b, null); }
            catch (TargetInvocationException e) { Report(e.InnerException, b.GetType().Name + "." + name); }
            return null;
        }

        /// <summary>A message to every script on the object; false when none has the method.</summary>
        public static bool Message(GameObject go, string methodName, object value)
        {
            bool received = false;
            foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToList())
                received |= Call(b, methodName, value == null ? new object[0] : new[] { value }, true);
            return received;
        }

        internal static bool Call(MonoBehaviour b, string name, object[] args, bool onlyMatching)
        {
            MethodInfo m = Methods(b.GetType(), name).FirstOrDefault(x => x.GetParameters().Length == args.Length);
            if (m == null)
            {
                if (!onlyMatching)
                    Debug.Log("Trying to Invoke method: " + b.GetType().Name + "." + name + " couldn't be called.");
                return false;
            }
            try { m.Invoke(b, args); }
            catch (TargetInvocationException e) { Report(e.InnerException, b.GetType().Name + "." + name); }
            return true;
        }

        internal static void Guard(Action action, string where)
        {
            try { action(); }
            catch (Exception e) { Report(e, where); }
        }

        internal static void Report(Exception e, string where)
        {
            Console.WriteLine(e.GetType().Name + ": " + e.Message.Replace("\n", " ") + " (in " + where + ")");
        }
    }
}

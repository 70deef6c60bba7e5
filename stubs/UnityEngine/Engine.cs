// Stand-in for the Unity engine: time, input, scenes, the console, and StandInHost, the host side
// (no Unity API) that registers the scenes, loads one, sets the input and runs the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale = 1;

        // Every frame is 0.02 s of real time.
        public static float deltaTime => 0.02f * timeScale;

        public static float time => (float)StandInHost.now;
    }

    public enum KeyCode
    {
        Q, W, E, Joystick1Button0, Joystick1Button1, Joystick2Button0, Joystick2Button1
    }

    // One table of named values that the host sets; keys are read by their KeyCode name.
    public static class Input
    {
        internal static Dictionary<string, float> held = new Dictionary<string, float>(), last = held;

        static float Read(Dictionary<string, float> table, string name) => table.TryGetValue(name, out float v) ? v : 0;

        /// <summary>
        /// Returns the held value at once. Unity's GetAxis eases keyboard axes toward their target
        /// over several frames, which GetAxisRaw does not, and both throw ArgumentException for an
        /// axis not set up in the Input Manager, where both give 0 here.
        /// </summary>
        public static float GetAxis(string axisName) => Read(held, axisName);

        public static float GetAxisRaw(string axisName) => Read(held, axisName);

        /// <summary>
        /// Any nonzero value counts as pressed, and an unknown name simply reads as not pressed;
        /// Unity throws for a button that is not set up in the Input Manager.
        /// </summary>
        public static bool GetButton(string buttonName) => Read(held, buttonName) != 0;

        public static bool GetButtonDown(string buttonName) => GetButton(buttonName) && Read(last, buttonName) == 0;

        public static bool GetKey(KeyCode key) => GetButton(key.ToString());

        public static bool GetKeyDown(KeyCode key) => GetButtonDown(key.ToString());
    }

    public static class Application
    {
        internal static bool quit;

        /// <summary>
        /// Only raises a flag: the frame in progress finishes, and the runner stops when it next
        /// reads QuitRequested. Unity closes the player instead, and ignores the call in the
        /// editor.
        /// </summary>
        public static void Quit() => quit = true;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);

        public static void LogFormat(string format, params object[] args) => Console.WriteLine(format, args);
    }

    internal class Timer
    {
        public Object owner;
        public string name;
        public double due;
        public long frame;
        public Action act;
    }

    public static class StandInHost
    {
        static Action[] scenes = new Action[0];
        static int pending = -1;
        static long frame;
        internal static double now;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Timer> timers = new List<Timer>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        public static int Scene { get; private set; } = -1;

        public static bool QuitRequested => Application.quit;

        // Registers the scenes in build order, each a builder of its objects, and starts afresh.
        public static void Register(params Action[] builders)
        {
            scenes = builders;
            now = 0;
            Time.timeScale = 1;
            Application.quit = false;
            Input.held = Input.last = new Dictionary<string, float>();
        }

        // Drops the current scene, builds the one at the index and wakes its active scripts.
        public static void LoadScene(int index)
        {
            foreach (GameObject g in objects)
                g.destroyed = true;
            objects.Clear();
            timers.Clear();
            Physics.contacts.Clear();
            Scene = index;
            scenes[index]();
            Wake();
        }

        // Keeps the object out of the scene, as a prefab that only Instantiate reads.
        public static GameObject Prefab(GameObject g)
        {
            g.prefab = true;
            return g;
        }

        // The inputs held from the next frame on, by axis, button or key name.
        public static void Hold(IDictionary<string, float> inputs) => Input.held = new Dictionary<string, float>(inputs);

        // Clicks a context-menu item, as the editor does, on every live script that has it.
        public static bool ContextMenu(string item)
        {
            var found = Live<MonoBehaviour>().SelectMany(c => c.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .Where(m => m.GetCustomAttribute<ContextMenu>()?.menuItem == item).Select(m => (c, m.Name))).ToList();
            foreach (var (c, name) in found)
                Call(c, name);
            return found.Count > 0;
        }

        public static void Run(int frames)
        {
            for (int i = 0; i < frames; i++)
            {
                frame++;
                now += Time.deltaTime;
                Wake();
                foreach (MonoBehaviour c in Live<MonoBehaviour>())
                    if (!c.started && Alive(c))
                    {
                        c.started = true;
                        Call(c, "Start");
                    }
                // Physics steps exactly once per frame, before Update, and is skipped while
                // timeScale is 0. Unity steps it on its own fixed timestep, which can mean zero or
                // several steps in one frame.
                if (Time.deltaTime > 0)
                    Physics.Step();
                Each("Update");
                foreach (Timer t in timers.Where(t => t.frame < frame && t.due <= now + 1e-4).ToList())
                    if (timers.Remove(t) && t.owner)
                        t.act();
                Each("LateUpdate");
                Input.last = Input.held;
                if (pending >= 0)
                {
                    int index = pending;
                    pending = -1;
                    LoadScene(index);
                }
            }
        }

        internal static void Load(int index) => pending = index;

        static void Wake()
        {
            foreach (MonoBehaviour c in Live<MonoBehaviour>())
                if (!c.awoken && Alive(c))
                {
                    c.awoken = true;
                    Call(c, "Awake");
                }
        }

        static void Each(string message)
        {
            foreach (MonoBehaviour c in Live<MonoBehaviour>())
                if (c.started && Alive(c))
                    Call(c, message);
        }

        internal static List<T> Live<T>() =>
            objects.Where(g => g.InScene && g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToList();

        internal static bool Alive(Component c) => !c.Dead && c.gameObject.activeInHierarchy;

        internal static void Message(GameObject g, string message, object arg)
        {
            foreach (MonoBehaviour c in g.components.OfType<MonoBehaviour>().ToList())
                if (Alive(c))
                    Call(c, message, arg);
        }

        // Calls a script's method by name, whatever its access; what it throws is printed and play goes on.
        internal static void Call(MonoBehaviour c, string name, object arg = null)
        {
            if (!methods.TryGetValue((c.GetType(), name), out MethodInfo m))
                methods[(c.GetType(), name)] = m = c.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            try
            {
                m?.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { arg });
            }
            catch (TargetInvocationException e)
            {
                Console.WriteLine(e.InnerException);
            }
        }

        internal static void After(Object owner, string name, float delay, Action act) =>
            timers.Add(new Timer { owner = owner, name = name, due = now + delay, frame = frame, act = act });

        internal static void Step(MonoBehaviour owner, IEnumerator routine)
        {
            bool more;
            try
            {
                more = routine.MoveNext();
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
                return;
            }
            if (more)
                After(owner, null, routine.Current is WaitForSeconds w ? w.seconds : 0, () => Step(owner, routine));
        }

        internal static void Kill(Object o)
        {
            if (o is GameObject g)
            {
                g.transform.parent?.children.Remove(g.transform);
                Bury(g);
            }
            else if (o is Component c)
            {
                c.gameObject.components.Remove(c);
                c.destroyed = true;
            }
        }

        static void Bury(GameObject g)
        {
            g.destroyed = true;
            objects.Remove(g);
            foreach (Transform child in g.transform.children)
                Bury(child.gameObject);
        }

        // Copies the whole hierarchy with its components; fields that point inside it point at the copies.
        internal static T Copy<T>(T original) where T : Object
        {
            var map = new Dictionary<Object, Object>();
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            GameObject root = Clone(source, null, map);
            root.transform.position = source.transform.position;
            root.transform.rotation = source.transform.rotation;
            foreach (Component c in map.Values.OfType<Component>().Where(c => !(c is Transform)))
                for (Type t = c.GetType(); t != typeof(Object); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        f.SetValue(c, Remap(f.GetValue(c), map));
            return (T)map[original];
        }

        static GameObject Clone(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name) { tag = source.tag, layer = source.layer };
            copy.SetActive(source.activeSelf);
            copy.transform.parent = parent;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (Component c in source.components.Where(c => !(c is Transform)))
            {
                Component twin = copy.Add((Component)c.CloneShallow());
                if (twin is MonoBehaviour b)
                    b.awoken = b.started = false;
                map[c] = twin;
            }
            foreach (Transform child in source.transform.children)
                Clone(child.gameObject, copy.transform, map);
            return copy;
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o)
                return map.TryGetValue(o, out Object twin) ? twin : o;
            if (value is Array array)
            {
                var copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++)
                    copy.SetValue(Remap(array.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list)
            {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list)
                    copy.Add(Remap(item, map));
                return copy;
            }
            return value;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // As in Unity, the scene changes at the end of the frame.
        public static void LoadScene(int sceneBuildIndex) => StandInHost.Load(sceneBuildIndex);
    }
}

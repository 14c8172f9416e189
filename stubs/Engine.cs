// Stand-in for the Unity engine's player loop, not the engine: the host registers how each scene is
// built, loads the first, presses keys and runs frames. Messages go by name to the scripts, private
// ones too; a script's exception is printed, kept in errors, and the frame goes on.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>
        /// Every frame adds exactly this much, scaled by timeScale, to Time.time. In Unity,
        /// deltaTime is the measured length of the last frame.
        /// </summary>
        public const float frameTime = 1 / 30f;
        public static Action<string> log = Console.WriteLine;
        public static List<Exception> errors = new List<Exception>();
        public static bool quit;
        public static string scene { get; private set; }
        public static int loads { get; private set; }
        public static IDictionary<string, object> prefs => PlayerPrefs.values;
        public static IEnumerable<GameObject> roots => objects.Where(g => g.transform.parent == null);

        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        internal static Action tick;
        internal static string next;
        static bool building;
        static int frames;
        static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static Dictionary<Object, float> doomed = new Dictionary<Object, float>();
        static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static HashSet<(BoxCollider, BoxCollider)> touching = new HashSet<(BoxCollider, BoxCollider)>();

        public static void Register(string name, Action build) => scenes[name] = build;
        public static void Press(KeyCode key) => Input.down.Add(key);

        /// <summary>Ends every object, the saved prefs and the clock, as a fresh start of the program.</summary>
        public static void Reset()
        {
            foreach (var g in objects.ToArray())
                DestroyNow(g);
            coroutines.Clear();
            doomed.Clear();
            touching.Clear();
            Input.down.Clear();
            PlayerPrefs.DeleteAll();
            errors.Clear();
            QualitySettings.SetQualityLevel(0);
            Time.timeScale = AudioListener.volume = 1;
            Time.time = 0;
            quit = false;
            next = scene = null;
        }

        /// <summary>Unloads the scene but what is kept, builds the new one with no message running, then wakes it.</summary>
        public static void Load(string name)
        {
            foreach (var g in roots.ToArray())
                if (!g.persistent)
                    DestroyNow(g);
            scene = name;
            loads++;
            building = true;
            try
            {
                scenes[name]();
            }
            finally
            {
                building = false;
            }
            foreach (var g in objects.ToArray())
                if (g.activeInHierarchy)
                    foreach (var m in g.GetComponents<MonoBehaviour>())
                        Wake(m);
        }

        /// <summary>Runs one frame; the host's input, such as a tap, is handled after Start, as the UI's own Update would.</summary>
        public static void Frame(Action input = null)
        {
            Time.unscaledDeltaTime = frameTime;
            Time.deltaTime = frameTime * Time.timeScale;
            Time.time += Time.deltaTime;
            Triggers();
            var all = objects.SelectMany(g => g.GetComponents<MonoBehaviour>()).ToArray();
            foreach (var m in all.Where(m => m.live && !m.started))
            {
                m.started = true;
                if (Send(m, "Start") is IEnumerator routine)
                    StartCoroutine(m, routine);
            }
            if (input != null)
                Guard(input);
            foreach (var m in all)
                if (m.live && m.started)
                    Send(m, "Update");
            foreach (var m in all)
                foreach (var due in m.invokes.Where(i => i.Value <= Time.time).ToArray())
                    if (m.invokes.Remove(due) && !m.destroyed)
                        Send(m, due.Key);
            foreach (var c in coroutines.ToArray())
                if (!c.owner || !c.owner.gameObject.activeInHierarchy)
                    coroutines.Remove(c);
                else if (c.frame < frames && Time.time >= c.wake && coroutines.Contains(c))
                    Step(c);
            tick?.Invoke();
            foreach (var m in all)
                if (m.live && m.started)
                    Send(m, "LateUpdate");
            Input.down.Clear();
            foreach (var d in doomed.Where(d => d.Value <= Time.time).ToArray())
            {
                doomed.Remove(d.Key);
                DestroyNow(d.Key);
            }
            frames++;
            if (next != null)
            {
                string name = next;
                next = null;
                Load(name);
            }
        }

        public static void Guard(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                if (e is TargetInvocationException t)
                    e = t.InnerException;
                errors.Add(e);
                log("[exception] " + e);
            }
        }

        internal static object Send(MonoBehaviour m, string name, params object[] args)
        {
            var key = (m.GetType(), name);
            // As in Unity, a base class's private message is found too.
            if (!methods.TryGetValue(key, out var method))
            {
                for (var type = m.GetType(); method == null && type != null; type = type.BaseType)
                    method = type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args.Length);
                methods[key] = method;
            }
            object result = null;
            if (method != null)
                Guard(() => result = method.Invoke(m, args));
            return result;
        }

        internal static void Wake(MonoBehaviour m)
        {
            if (building || m.destroyed)
                return;
            if (!m.awoken)
            {
                m.awoken = true;
                Send(m, "Awake");
            }
            if (m.enabled && !m.live && m.gameObject.activeInHierarchy)
            {
                m.live = true;
                Send(m, "OnEnable");
            }
        }

        internal static void Sleep(MonoBehaviour m)
        {
            if (!m.live)
                return;
            m.live = false;
            Send(m, "OnDisable");
        }

        internal static void Activate(GameObject g, bool on)
        {
            foreach (var m in g.GetComponents<MonoBehaviour>())
                if (on)
                    Wake(m);
                else
                    Sleep(m);
            foreach (var c in g.transform.children.ToArray())
                if (c.gameObject.activeSelf)
                    Activate(c.gameObject, on);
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
            bool more = false;
            Guard(() => more = c.routine.MoveNext());
            if (!more)
            {
                coroutines.Remove(c);
                return;
            }
            // Only WaitForSeconds delays a coroutine here; any other yielded value, a nested
            // IEnumerator included, resumes the coroutine on the next frame. Unity instead runs a
            // yielded IEnumerator as a nested coroutine and waits for it to finish.
            c.wake = Time.time + (c.routine.Current is WaitForSeconds w ? w.seconds : 0);
            c.frame = frames;
        }

        internal static void DestroyLater(Object o, float t)
        {
            if (o == null)
                return;
            doomed[o] = Math.Min(doomed.TryGetValue(o, out var due) ? due : float.MaxValue, Time.time + t);
        }

        static void DestroyNow(Object o)
        {
            if (o.destroyed)
                return;
            if (o is GameObject g)
            {
                foreach (var t in g.transform.children.ToArray())
                    DestroyNow(t.gameObject);
                foreach (var c in g.components.ToArray())
                    DestroyNow(c);
                objects.Remove(g);
                g.transform.parent?.children.Remove(g.transform);
            }
            else if (o is Component c)
            {
                if (c is MonoBehaviour m)
                    Sleep(m);
                c.gameObject.components.Remove(c);
            }
            o.destroyed = true;
        }

        internal static List<BoxCollider> Colliders() =>
            objects.Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<BoxCollider>()).ToList();

        /// <summary>Sends OnTriggerEnter to both objects once, when two boxes start to overlap and one is a trigger.</summary>
        static void Triggers()
        {
            var boxes = Colliders();
            var now = new HashSet<(BoxCollider, BoxCollider)>();
            for (int i = 0; i < boxes.Count; i++)
                for (int j = i + 1; j < boxes.Count; j++)
                {
                    BoxCollider a = boxes[i], b = boxes[j];
                    // Any pair where one box is a trigger counts here, whereas Unity also needs a
                    // Rigidbody on one of the two. Only OnTriggerEnter is ever sent, never Unity's
                    // OnTriggerStay or OnTriggerExit.
                    if ((a.isTrigger || b.isTrigger) && Overlap(a, b))
                        now.Add((a, b));
                }
            var entered = now.Where(p => !touching.Contains(p)).ToArray();
            touching = now;
            foreach (var (a, b) in entered)
            {
                foreach (var m in a.GetComponents<MonoBehaviour>())
                    Send(m, "OnTriggerEnter", b);
                foreach (var m in b.GetComponents<MonoBehaviour>())
                    Send(m, "OnTriggerEnter", a);
            }
        }

        static bool Overlap(BoxCollider a, BoxCollider b)
        {
            Vector3 alo = a.min, ahi = a.max, blo = b.min, bhi = b.max;
            for (int i = 0; i < 3; i++)
                if (alo[i] > bhi[i] || blo[i] > ahi[i])
                    return false;
            return true;
        }
    }
}

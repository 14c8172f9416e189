// Stand-in for the Unity engine, not the engine: only the members that the scripts and the example
// call, run as the engine runs them. The frame loop, messages and scene loads are in Engine.cs;
// nothing is drawn, and what a player would hear or open is printed.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        public virtual string name { get; set; }
        public static implicit operator bool(Object o) => o != null && !o.destroyed;
        public static void Destroy(Object obj, float t = 0) => Engine.DestroyLater(obj, t);
        /// <summary>
        /// This stub sets the persistent flag on the object of any component or object, child or
        /// root, while Unity applies DontDestroyOnLoad only to root objects and warns for a child.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) => ((target as Component)?.gameObject ?? (GameObject)target).persistent = true;
        public static T[] FindObjectsOfType<T>() => Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().ToArray();
        public static T FindObjectOfType<T>() => FindObjectsOfType<T>().FirstOrDefault();
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool persistent;
        /// <summary>
        /// Any string is accepted as a tag here, while Unity throws when a tag not defined in the
        /// project is assigned.
        /// </summary>
        public string tag = "Untagged";
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; }
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            transform = components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            transform.gameObject = this;
            this.components.Add(transform);
            Engine.objects.Add(this);
            foreach (var type in components.Where(t => t != typeof(RectTransform)))
                AddComponent(type);
        }
        public void SetActive(bool value)
        {
            if (value == activeSelf)
                return;
            bool was = activeInHierarchy;
            activeSelf = value;
            if (was != activeInHierarchy)
                Engine.Activate(this, value);
        }
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            components.Add(c);
            if (c is MonoBehaviour m && activeInHierarchy)
                Engine.Wake(m);
            return c;
        }
        /// <summary>
        /// A name containing a slash is matched here as a whole name, while Unity reads it as a
        /// path down the hierarchy.
        /// </summary>
        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        /// <summary>
        /// A tag that is not defined gives null in this stub, unlike Unity, which throws.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) => Engine.objects.FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T[] GetComponents<T>() => gameObject.GetComponents<T>();
        public T GetComponentInParent<T>()
        {
            for (var t = transform; t != null; t = t.parent)
                if (t.gameObject.activeInHierarchy && t.GetComponent<T>() is T found)
                    return found;
            return default;
        }
        public T GetComponentInChildren<T>()
        {
            if (!gameObject.activeInHierarchy)
                return default;
            if (GetComponent<T>() is T found)
                return found;
            return transform.children.Select(c => c.GetComponentInChildren<T>()).FirstOrDefault(c => c != null);
        }
    }

    public class Behaviour : Component
    {
        bool on = true;
        public bool enabled
        {
            get => on;
            set
            {
                if (on == value)
                    return;
                on = value;
                if (this is MonoBehaviour m && gameObject.activeInHierarchy)
                {
                    if (value)
                        Engine.Wake(m);
                    else
                        Engine.Sleep(m);
                }
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, live, started;
        internal List<KeyValuePair<string, float>> invokes = new List<KeyValuePair<string, float>>();
        public void Invoke(string methodName, float time) => invokes.Add(new KeyValuePair<string, float>(methodName, Time.time + time));
        public void CancelInvoke(string methodName) => invokes.RemoveAll(i => i.Key == methodName);
        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
        public void StopCoroutine(IEnumerator routine) => Engine.coroutines.RemoveAll(c => c.routine == routine);
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal float wake;
        internal int frame;
    }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    /// <summary>Scale is kept per object and does not carry over to the children's positions.</summary>
    public class Transform : Component
    {
        internal List<Transform> children = new List<Transform>();
        public Transform parent { get; private set; }
        public Vector3 localPosition, localScale = Vector3.one;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
            set => localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position);
        }
        public Quaternion rotation
        {
            get => parent == null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
        }
        public Vector3 eulerAngles => rotation.eulerAngles;
        public Vector3 forward => rotation * Vector3.forward;
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 at = position;
            Quaternion turn = rotation;
            parent?.children.Remove(this);
            parent = p;
            p?.children.Add(this);
            if (worldPositionStays)
            {
                position = at;
                rotation = turn;
            }
        }
        public void Translate(float x, float y, float z) => position += rotation * new Vector3(x, y, z);
        public void LookAt(Transform target) => rotation = Quaternion.LookRotation(target.position - position);
    }

    public class RectTransform : Transform { }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 one => new Vector3(1, 1, 1);
        public static Vector3 up => new Vector3(0, 1, 0);
        public static Vector3 forward => new Vector3(0, 0, 1);
        public float magnitude => MathF.Sqrt(x * x + y * y + z * z);
        /// <summary>
        /// Any index other than 0 or 1 reads z here, while Unity's indexer throws for an index
        /// outside 0 to 2 and also allows writing.
        /// </summary>
        internal float this[int i] => i == 0 ? x : i == 1 ? y : z;
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator -(Vector3 a) => new Vector3(-a.x, -a.y, -a.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);
        public static float Angle(Vector3 from, Vector3 to)
        {
            float d = from.magnitude * to.magnitude;
            return d == 0 ? 0 : MathF.Acos(Math.Clamp((from.x * to.x + from.y * to.y + from.z * to.z) / d, -1f, 1f)) * Mathf.Rad2Deg;
        }
        public override string ToString() => $"({x:F1}, {y:F1}, {z:F1})";
    }

    public struct Quaternion
    {
        public float x, y, z, w;
        public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
        public static Quaternion identity => new Quaternion(0, 0, 0, 1);
        // The engine turns about z, then x, then y.
        public static Quaternion Euler(float x, float y, float z) => Axis(new Vector3(0, 1, 0), y) * Axis(new Vector3(1, 0, 0), x) * Axis(new Vector3(0, 0, 1), z);
        static Quaternion Axis(Vector3 a, float degrees)
        {
            float h = degrees * Mathf.Deg2Rad / 2, s = MathF.Sin(h);
            return new Quaternion(a.x * s, a.y * s, a.z * s, MathF.Cos(h));
        }
        public static Quaternion Inverse(Quaternion q) => new Quaternion(-q.x, -q.y, -q.z, q.w);
        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
            a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
            a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
            a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
            a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            var p = q * new Quaternion(v.x, v.y, v.z, 0) * Inverse(q);
            return new Vector3(p.x, p.y, p.z);
        }
        public static Quaternion LookRotation(Vector3 forward)
        {
            if (forward.magnitude == 0)
                return identity;
            float flat = MathF.Sqrt(forward.x * forward.x + forward.z * forward.z);
            return Euler(-MathF.Atan2(forward.y, flat) * Mathf.Rad2Deg, MathF.Atan2(forward.x, forward.z) * Mathf.Rad2Deg, 0);
        }
        public static Quaternion Slerp(Quaternion a, Quaternion b, float t)
        {
            t = Math.Clamp(t, 0f, 1f);
            float d = a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w, sign = d < 0 ? -1 : 1, ka = 1 - t, kb = t;
            d *= sign;
            if (d < 0.9995f)
            {
                float angle = MathF.Acos(d), s = MathF.Sin(angle);
                ka = MathF.Sin(ka * angle) / s;
                kb = MathF.Sin(t * angle) / s;
            }
            kb *= sign;
            var r = new Quaternion(ka * a.x + kb * b.x, ka * a.y + kb * b.y, ka * a.z + kb * b.z, ka * a.w + kb * b.w);
            float n = MathF.Sqrt(r.x * r.x + r.y * r.y + r.z * r.z + r.w * r.w);
            return new Quaternion(r.x / n, r.y / n, r.z / n, r.w / n);
        }
        public Vector3 eulerAngles => new Vector3(
            Degrees(MathF.Asin(Math.Clamp(2 * (w * x - y * z), -1f, 1f))),
            Degrees(MathF.Atan2(2 * (w * y + x * z), 1 - 2 * (x * x + y * y))),
            Degrees(MathF.Atan2(2 * (w * z + x * y), 1 - 2 * (x * x + z * z))));
        static float Degrees(float radians) => (radians * Mathf.Rad2Deg + 360) % 360;
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color red => new Color(1, 0, 0);
        public static Color green => new Color(0, 1, 0);
        public static Color white => new Color(1, 1, 1);
        public override string ToString() => $"RGBA({r:F2}, {g:F2}, {b:F2}, {a:F2})";
    }

    public static class Mathf
    {
        public const float Deg2Rad = MathF.PI / 180, Rad2Deg = 180 / MathF.PI;
        public static int Min(int a, int b) => Math.Min(a, b);
        public static float Lerp(float a, float b, float t) => a + (b - a) * Math.Clamp(t, 0f, 1f);
        public static float LerpAngle(float a, float b, float t) => a + (((b - a) % 360 + 540) % 360 - 180) * Math.Clamp(t, 0f, 1f);
    }

    public static class Time
    {
        public static float timeScale = 1;
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float time { get; internal set; }
    }

    public enum KeyCode { None, Escape }

    /// <summary>A key the host presses is down, and held, for the one frame that follows.</summary>
    public static class Input
    {
        internal static HashSet<KeyCode> down = new HashSet<KeyCode>();
        public static bool GetKey(KeyCode key) => down.Contains(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
    }

    /// <summary>Kept in memory for the run.</summary>
    public static class PlayerPrefs
    {
        internal static SortedDictionary<string, object> values = new SortedDictionary<string, object>();
        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static void SetInt(string key, int value) => values[key] = value;
        public static string GetString(string key, string defaultValue = "") => values.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        public static void SetString(string key, string value) => values[key] = value;
        public static void DeleteAll() => values.Clear();
    }

    public static class Application
    {
        public static void Quit()
        {
            Engine.quit = true;
            Engine.log("[quit]");
        }
        public static void OpenURL(string url) => Engine.log("[open] " + url);
    }

    public static class QualitySettings
    {
        static int level;
        public static void SetQualityLevel(int index) => level = index;
        public static int GetQualityLevel() => level;
    }

    public static class Screen { public static int sleepTimeout; }
    public static class SleepTimeout { public const int NeverSleep = -1; }
    public static class Debug { public static void DrawLine(Vector3 start, Vector3 end, Color color) { } }

    public class HideInInspector : Attribute { }
    public class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }

    public class Camera : Behaviour
    {
        /// <summary>
        /// The first active object tagged MainCamera gives its Camera even when that camera is
        /// disabled, while Unity's Camera.main returns only an enabled camera.
        /// </summary>
        public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();
    }

    public class AudioClip : Object
    {
        public AudioClip(string name) { this.name = name; }
    }

    public static class AudioListener { public static float volume = 1; }

    public class AudioSource : Behaviour
    {
        public bool mute, playOnAwake = true;
        /// <summary>
        /// volumeScale is ignored here, so even a scale of 0 prints the sound, while Unity plays
        /// the clip at that scale of the source's volume.
        /// </summary>
        public void PlayOneShot(AudioClip clip, float volumeScale = 1)
        {
            if (!mute && enabled && gameObject.activeInHierarchy && AudioListener.volume > 0)
                Engine.log("[sound] " + clip?.name);
        }
    }

    public class Animator : Behaviour
    {
        /// <summary>
        /// The parameter is not stored here, while Unity's Animator sets it and its state machine
        /// reacts.
        /// </summary>
        public void SetBool(string name, bool value) { }
    }

    public class Rigidbody : Component { public bool isKinematic; }

    public class Collider : Component { public bool isTrigger; }

    /// <summary>An axis-aligned box: size is in world units, and the object's turn and scale leave it as it is.</summary>
    public class BoxCollider : Collider
    {
        public Vector3 center, size = Vector3.one;
        internal Vector3 min => transform.position + center - size / 2;
        internal Vector3 max => transform.position + center + size / 2;
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;
        public Transform transform => collider.transform;
    }

    public static class Physics
    {
        /// <summary>The nearest active box the ray meets; a box that holds the origin is passed over.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo)
        {
            hitInfo = default;
            float best = float.MaxValue;
            foreach (var box in Engine.Colliders())
            {
                Vector3 lo = box.min, hi = box.max;
                float near = 0, far = best;
                bool inside = true;
                for (int i = 0; i < 3; i++)
                {
                    float o = origin[i], d = direction[i];
                    inside &= o >= lo[i] && o <= hi[i];
                    if (d == 0)
                    {
                        if (o < lo[i] || o > hi[i])
                            far = -1;
                        continue;
                    }
                    float t1 = (lo[i] - o) / d, t2 = (hi[i] - o) / d;
                    near = Math.Max(near, Math.Min(t1, t2));
                    far = Math.Min(far, Math.Max(t1, t2));
                }
                if (inside || near > far)
                    continue;
                best = near;
                hitInfo = new RaycastHit { collider = box, point = origin + direction * near };
            }
            return hitInfo.collider != null;
        }
    }
}

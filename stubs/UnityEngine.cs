// Stands in for Unity's UnityEngine: not Unity, only the members that src/ calls, written from
// those calls, plus Player, through which the host (example/) loads a scene and runs frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    public class Object
    {
        public string name;
        internal bool destroyed;

        static bool Alive(Object o) => !(o is null) && !o.destroyed;
        public static implicit operator bool(Object o) => Alive(o);
        public static bool operator ==(Object a, Object b) => Alive(a) ? ReferenceEquals(a, b) : !Alive(b);
        public static bool operator !=(Object a, Object b) => !(a == b);

        // Like Unity, removes the object at the end of the frame.
        public static void Destroy(Object obj) => Player.doomed.Add(obj);
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public readonly Transform transform;
        internal readonly List<Component> components = new List<Component>();
        public bool activeSelf { get; private set; } = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<RectTransform>();
            Player.objects.Add(this);
        }

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            if (component is MonoBehaviour behaviour && !Player.loading && activeInHierarchy) behaviour.Wake();
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        /// <summary>
        /// Deactivating calls no OnDisable here, unlike Unity, which calls OnDisable on each
        /// enabled behaviour that becomes inactive.
        /// </summary>
        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            activeSelf = value;
            if (Player.loading || was == activeInHierarchy) return;
            foreach (var component in transform.Tree().SelectMany(t => t.gameObject.components).ToList())
            {
                if (value && component is MonoBehaviour woken && woken.gameObject.activeInHierarchy) woken.Wake();
                if (!value && component is MonoBehaviour stopped) stopped.routines.Clear();
                if (!value && component is AudioSource source) source.Stop();
            }
        }

        public static GameObject Find(string name) => Player.Live.FirstOrDefault(g => g.name == name);
        public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();
        /// <summary>
        /// A tag that no object carries gives an empty array here, unlike Unity, which throws for a
        /// tag that is not defined.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) => Player.Live.Where(g => g.tag == tag).ToArray();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// Setting enabled here calls neither OnEnable nor OnDisable, unlike Unity, which calls
        /// them when the value changes on an active object.
        /// </summary>
        public virtual bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;
        internal readonly List<(IEnumerator routine, double at)> routines = new List<(IEnumerator, double)>();

        /// <summary>
        /// Returns nothing here, unlike Unity's StartCoroutine, which returns a Coroutine handle.
        /// </summary>
        public void StartCoroutine(IEnumerator routine) => Player.Step(this, routine);

        public static void print(object message) => Console.WriteLine(message);

        internal void Wake()
        {
            if (!awoken)
            {
                awoken = true;
                Player.Call(this, "Awake");
            }
            if (enabled) Player.Call(this, "OnEnable");
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class Transform : Component
    {
        /// <summary>
        /// position is a plain field here: moving a parent leaves its children's position
        /// unchanged, unlike Unity, where position is world space and children move with the
        /// parent.
        /// </summary>
        public Vector3 localScale = Vector3.one, position, eulerAngles;
        public Transform parent { get; private set; }
        readonly List<Transform> children = new List<Transform>();

        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public void Rotate(Vector3 eulers) => eulerAngles = eulerAngles + eulers;

        public void SetParent(Transform newParent)
        {
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
        }

        internal IEnumerable<Transform> Tree() => children.SelectMany(c => c.Tree()).Prepend(this);
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition;
    }

    /// <summary>
    /// Unity's part around the scripts: the host creates objects while loading, then calls Load,
    /// Frame for each fixed 0.02 s frame, Press for a key and Quit at the end.
    /// </summary>
    public static class Player
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> doomed = new List<Object>();
        internal static bool loading;
        internal static KeyCode? pressed, down;
        internal static double time;
        public static string prefsFile = "playerprefs.txt";
        public static bool quit;

        public static IEnumerable<GameObject> Objects => objects;
        internal static IEnumerable<GameObject> Live => objects.Where(g => g.activeInHierarchy);

        public static void Begin()
        {
            objects.Clear();
            doomed.Clear();
            loading = true;
            quit = false;
            pressed = down = null;
            time = 0;
            PlayerPrefs.Forget();
            Screen.SetResolution(1920, 1080, FullScreenMode.FullScreenWindow);
            Display.main.systemWidth = 1920;
        }

        public static void Load()
        {
            loading = false;
            foreach (var behaviour in Behaviours()) if (behaviour.gameObject.activeInHierarchy) behaviour.Wake();
        }

        public static void Press(KeyCode key) => pressed = key;

        public static void Frame()
        {
            down = pressed;
            pressed = null;
            var all = Behaviours();
            foreach (var b in all.Where(Runs).Where(b => !b.started))
            {
                b.started = true;
                Call(b, "Start");
            }
            foreach (var b in all.Where(Runs)) Call(b, "FixedUpdate");
            foreach (var b in all.Where(Runs)) Call(b, "Update");
            foreach (var b in all)
                foreach (var r in b.routines.Where(r => r.at <= time + 1e-6).ToList())
                    if (!b.destroyed && b.routines.Remove(r)) Step(b, r.routine);
            foreach (var source in objects.SelectMany(g => g.components).OfType<AudioSource>()) source.Advance();
            foreach (var obj in doomed.ToList())
            {
                var gone = obj is GameObject g ? g.transform.Tree().SelectMany(t => t.gameObject.components.Prepend<Object>(t.gameObject)).ToList() : new List<Object> { obj };
                (obj as GameObject)?.transform.SetParent(null);
                foreach (var o in gone)
                {
                    o.destroyed = true;
                    if (o is GameObject dead) objects.Remove(dead);
                    if (o is Component c) c.gameObject.components.Remove(c);
                }
            }
            doomed.Clear();
            down = null;
            time += Time.deltaTime;
        }

        public static void Quit()
        {
            PlayerPrefs.Save();
            quit = true;
        }

        static List<MonoBehaviour> Behaviours() => objects.SelectMany(g => g.components).OfType<MonoBehaviour>().ToList();

        static bool Runs(MonoBehaviour b) => b.enabled && !b.destroyed && b.gameObject.activeInHierarchy;

        // Calls Awake, Start, Update and the like by name, private or public, as Unity does; an
        // exception is printed and the frame goes on.
        internal static void Call(MonoBehaviour behaviour, string method)
        {
            try
            {
                behaviour.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null)?.Invoke(behaviour, null);
            }
            catch (TargetInvocationException e)
            {
                Console.Error.WriteLine($"{e.InnerException.GetType().Name}: {e.InnerException.Message} ({behaviour.GetType().Name}.{method})");
            }
        }

        // Runs a coroutine to its next yield: null waits a frame, WaitForSeconds game time.
        internal static void Step(MonoBehaviour behaviour, IEnumerator routine)
        {
            try
            {
                if (routine.MoveNext())
                    behaviour.routines.Add((routine, time + (routine.Current is WaitForSeconds wait ? wait.seconds : Time.deltaTime)));
            }
            catch (Exception e)
            {
                Console.Error.WriteLine($"{e.GetType().Name}: {e.Message} ({behaviour.GetType().Name} coroutine)");
            }
        }
    }

    public static class Time
    {
        /// <summary>
        /// Always 0.02 here, unlike Unity, where deltaTime is the duration of the previous frame.
        /// </summary>
        public static float deltaTime => 0.02f;
    }

    public enum KeyCode { Escape, R }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) => Player.down == key;
    }

    /// <summary>
    /// Saved values, read from Player.prefsFile on first use and written there when the player quits.
    /// </summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, object> prefs;

        static Dictionary<string, object> Prefs
        {
            get
            {
                if (prefs != null) return prefs;
                prefs = new Dictionary<string, object>();
                if (File.Exists(Player.prefsFile))
                    foreach (var p in File.ReadAllLines(Player.prefsFile).Select(l => l.Split('\t', 3)))
                        prefs[p[1]] = p[0] == "i" ? int.Parse(p[2]) : p[0] == "f" ? float.Parse(p[2], CultureInfo.InvariantCulture) : (object)p[2];
                return prefs;
            }
        }

        internal static void Forget() => prefs = null;

        internal static void Save()
        {
            if (prefs != null)
                File.WriteAllLines(Player.prefsFile, prefs.Select(p => $"{(p.Value is int ? "i" : p.Value is float ? "f" : "s")}\t{p.Key}\t{Convert.ToString(p.Value, CultureInfo.InvariantCulture)}"));
        }

        public static int GetInt(string key, int defaultValue = 0) => Prefs.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0) => Prefs.TryGetValue(key, out var v) && v is float f ? f : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Prefs.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        public static void SetInt(string key, int value) => Prefs[key] = value;
        public static void SetFloat(string key, float value) => Prefs[key] = value;
        public static void SetString(string key, string value) => Prefs[key] = value;
        public static bool HasKey(string key) => Prefs.ContainsKey(key);
        public static void DeleteAll() => Prefs.Clear();
    }

    public enum FullScreenMode { FullScreenWindow, Windowed }

    public static class Screen
    {
        public static int width, height;
        public static FullScreenMode fullScreenMode;

        /// <summary>
        /// The new size and mode apply at once here, unlike Unity, which switches when the current
        /// frame ends.
        /// </summary>
        public static void SetResolution(int width, int height, FullScreenMode fullscreenMode)
        {
            Screen.width = width;
            Screen.height = height;
            fullScreenMode = fullscreenMode;
        }
    }

    public class Display
    {
        public static readonly Display main = new Display();
        public int systemWidth = 1920;
    }

    public static class Application
    {
        public static void Quit() => Player.Quit();
    }

    public static class Mathf
    {
        public static float Round(float f) => (float)Math.Round(f);
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();
        public static int Range(int minInclusive, int maxExclusive) => random.Next(minInclusive, maxExclusive);
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 one => new Vector3(1, 1, 1);
        public static Vector3 forward => new Vector3(0, 0, 1);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 operator *(float d, Vector3 a) => a * d;
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
        /// <summary>
        /// Prints the bare fields, unlike Unity's Color.ToString, which writes an RGBA prefix and
        /// three decimals.
        /// </summary>
        public override string ToString() => $"({r}, {g}, {b}, {a})";
    }

    public class Material : Object
    {
        public Color color;
    }

    public class Sprite : Object { }

    public class RenderTexture : Object { }

    public class Camera : Behaviour
    {
        public Color backgroundColor;
    }

    public class Animator : Behaviour
    {
        public readonly List<string> triggers = new List<string>();
        /// <summary>
        /// Triggers here only pile up in the list and no state machine consumes them, unlike Unity,
        /// where a transition that uses a trigger resets it.
        /// </summary>
        public void SetTrigger(string name) => triggers.Add(name);
    }

    public class AudioClip : Object
    {
        public float length;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float time;
        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;
        public void Pause() => isPlaying = false;

        public void Stop()
        {
            isPlaying = false;
            time = 0;
        }

        internal void Advance()
        {
            if (!isPlaying) return;
            time += Time.deltaTime;
            if (clip != null && time >= clip.length) Stop();
        }
    }
}

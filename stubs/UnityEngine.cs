// Stand-in for the Unity engine (UnityEngine and its UI, Events, SceneManagement, Playables, Timeline
// and iOS modules), not the real engine: plain C# that runs the scripts' objects, messages,
// coroutines, Invokes, scenes, scaled time and PlayerPrefs, with no rendering, physics or audio.
// The host (the example program or a test) drives it through Engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;
using UnityEngine.Timeline;

namespace UnityEngine
{
    /// <summary>
    /// The host's side of the engine: scenes, frames, GUI clicks and the state a run starts from.
    /// </summary>
    public static class Engine
    {
        /// <summary>Real seconds that one frame advances.</summary>
        public const float Step = 0.02f;
        // Waits end within this much of their time, so that float steps don't add a frame.
        const float Epsilon = 0.0001f;
        public static bool Quit { get; internal set; }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Routine> routines = new List<Routine>();
        internal static readonly List<Pending> invokes = new List<Pending>();
        internal static List<Action> later = new List<Action>();
        internal static string scene = "", guiClick;
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        static AsyncOperation loading;
        static bool building;

        public static IEnumerable<GameObject> Objects => objects.ToArray();
        public static IEnumerable<KeyValuePair<string, int>> Prefs => PlayerPrefs.All;

        /// <summary>
        /// Clears every object and all engine state, and points PlayerPrefs at the file, emptied
        /// first when asked.
        /// </summary>
        public static void Boot(string prefsFile, bool empty)
        {
            foreach (GameObject go in objects.ToArray())
                Destroy(go);
            routines.Clear();
            invokes.Clear();
            later.Clear();
            loading = null;
            guiClick = null;
            scene = "";
            Quit = false;
            Time.timeScale = 1;
            AudioListener.volume = 1;
            Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            if (empty)
                File.Delete(prefsFile);
            PlayerPrefs.file = prefsFile;
            PlayerPrefs.prefs = null;
            Ad.Ready.Clear();
        }

        public static void Register(string name, Action build)
        {
            scenes[name] = build;
        }

        /// <summary>Loads a scene at once, as the engine loads the first scene.</summary>
        public static void Load(string name)
        {
            if (Request(name) != null)
                Swap();
        }

        /// <summary>The OnGUI button with this label returns true at the next GUI pass.</summary>
        public static void Click(string label)
        {
            guiClick = label;
        }

        public static void Run(float seconds)
        {
            for (int i = 0; i < Math.Round(seconds / Step) && !Quit; i++)
                Frame();
        }

        public static void Frame()
        {
            Time.deltaTime = Step * Time.timeScale;
            List<Action> due = later;
            later = new List<Action>();
            foreach (Action action in due)
                action();
            Routine[] running = routines.ToArray();
            Component[] live = objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).ToArray();
            StartAll(live);
            foreach (Component c in live)
                if (c.live && c.started)
                    Send(c, "Update");
            foreach (Routine r in running)
            {
                if (!routines.Contains(r))
                    continue;
                if (!r.owner)
                    routines.Remove(r);
                else if ((r.op == null || r.op.isDone) && (r.wait -= Time.deltaTime) <= Epsilon)
                    Advance(r);
            }
            foreach (Pending p in invokes.ToArray())
                if (!p.owner)
                    invokes.Remove(p);
                else if ((p.left -= Time.deltaTime) <= Epsilon)
                {
                    invokes.Remove(p);
                    Send(p.owner, p.method);
                }
            GUI.pressed = guiClick;
            guiClick = null;
            foreach (Component c in live)
                if (c.live)
                    Send(c, "OnGUI");
            GUI.pressed = null;
            if (loading != null && loading.progress >= 0.9f)
                Swap();
            else if (loading != null)
                loading.progress = Math.Min(0.9f, loading.progress + 0.3f);
        }

        internal static AsyncOperation Request(string name)
        {
            if (!scenes.ContainsKey(name))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded: it is not registered.");
                return null;
            }
            return loading = new AsyncOperation { scene = name };
        }

        static void Swap()
        {
            AsyncOperation op = loading;
            loading = null;
            foreach (GameObject go in objects.ToArray())
                if (!go.Root.kept)
                    Destroy(go);
            scene = op.scene;
            Debug.Log("Scene " + scene + " loaded");
            int first = objects.Count;
            building = true;
            scenes[scene]();
            building = false;
            foreach (GameObject go in objects.Skip(first).Where(o => o.transform.parent == null).ToArray())
                Sync(go);
            op.progress = 1;
            op.isDone = true;
        }

        /// <summary>
        /// Runs Start on the live components that haven't had it, as a frame does before its
        /// Updates and before input reaches them.
        /// </summary>
        public static void StartPending()
        {
            StartAll(objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).ToArray());
        }

        static void StartAll(Component[] live)
        {
            foreach (Component c in live)
                if (c.live && !c.started)
                {
                    c.started = true;
                    Send(c, "Start");
                }
        }

        internal static void Destroy(GameObject go)
        {
            foreach (Transform child in go.transform.children.ToArray())
                Destroy(child.gameObject);
            go.destroyed = true;
            foreach (Component c in go.components)
                c.live = false;
            objects.Remove(go);
        }

        /// <summary>
        /// Sends Awake, OnEnable and OnDisable to the object and its children wherever their state
        /// has changed. An object destroyed in Awake wakes no further components.
        /// </summary>
        internal static void Sync(GameObject go)
        {
            if (building || go.destroyed)
                return;
            bool on = go.activeInHierarchy;
            foreach (Component c in go.components.ToArray())
            {
                if (on && !c.awake)
                {
                    c.awake = true;
                    Send(c, "Awake");
                    if (go.destroyed)
                        return;
                }
                bool live = on && (!(c is Behaviour b) || b.enabled);
                if (live != c.live)
                {
                    c.live = live;
                    Send(c, live ? "OnEnable" : "OnDisable");
                }
            }
            if (!on)
                routines.RemoveAll(r => r.owner.gameObject == go);
            foreach (Transform child in go.transform.children.ToArray())
                Sync(child.gameObject);
        }

        /// <summary>Calls a message by name, private or public, as Unity does.</summary>
        internal static void Send(Component c, string message, params object[] args)
        {
            Type type = c.GetType();
            if (!methods.TryGetValue((type, message, args.Length), out MethodInfo m))
            {
                for (Type t = type; m == null && t != null; t = t.BaseType)
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(x => x.Name == message && x.GetParameters().Length == args.Length);
                methods[(type, message, args.Length)] = m;
            }
            if (m == null)
                return;
            try
            {
                m.Invoke(c, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
            }
        }

        internal static void Advance(Routine r)
        {
            bool more = false;
            try
            {
                more = r.routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogError(e);
            }
            if (!more)
            {
                routines.Remove(r);
                return;
            }
            r.wait = r.routine.Current is WaitForSeconds w ? w.seconds : 0;
            r.op = r.routine.Current as AsyncOperation;
        }

        internal class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator routine;
            public float wait;
            public AsyncOperation op;
        }

        internal class Pending
        {
            public MonoBehaviour owner;
            public string method;
            public float left;
        }
    }

    public class Object
    {
        public virtual string name { get; set; }

        internal virtual bool Dead => false;

        /// <summary>False once the object has been destroyed, as in Unity.</summary>
        public static implicit operator bool(Object o)
        {
            return o is not null && !o.Dead;
        }

        public static void DontDestroyOnLoad(Object target)
        {
            ((target as GameObject) ?? ((Component)target).gameObject).Root.kept = true;
        }

        public static void DestroyImmediate(Object target)
        {
            // Given a component, this stub destroys its whole GameObject, whereas Unity's
            // DestroyImmediate removes only that component.
            Engine.Destroy((target as GameObject) ?? ((Component)target).gameObject);
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelf = true, destroyed, kept;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public Transform transform { get; }
        public GameObject gameObject => this;
        public bool activeInHierarchy => !destroyed && activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        internal override bool Dead => destroyed;
        internal GameObject Root => transform.parent == null ? this : transform.parent.gameObject.Root;

        public void SetActive(bool value)
        {
            if (activeSelf == value)
                return;
            activeSelf = value;
            Engine.Sync(this);
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T[] GetComponents<T>()
        {
            return components.OfType<T>().ToArray();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T { gameObject = this };
            components.Add(c);
            if (transform != null)
                Engine.Sync(this);
            return c;
        }

        /// <summary>Calls the method on every component that has it.</summary>
        public void SendMessage(string methodName, object value)
        {
            foreach (Component c in components.ToArray())
                Engine.Send(c, methodName, value);
        }
    }

    public class Component : Object
    {
        internal bool awake, live, started;

        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        internal override bool Dead => gameObject == null || gameObject.destroyed;

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;

        public bool enabled
        {
            get => isEnabled;
            set
            {
                if (isEnabled == value)
                    return;
                isEnabled = value;
                Engine.Sync(gameObject);
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        /// <summary>Runs to the first yield now; the rest runs with the frames.</summary>
        public void StartCoroutine(IEnumerator routine)
        {
            // This stub returns no Coroutine and starts the routine even on an inactive object,
            // whereas Unity returns a Coroutine and refuses an inactive object with an error.
            Engine.Routine r = new Engine.Routine { owner = this, routine = routine };
            Engine.routines.Add(r);
            Engine.Advance(r);
        }

        public void Invoke(string methodName, float time)
        {
            Engine.invokes.Add(new Engine.Pending { owner = this, method = methodName, left = time });
        }

        public void CancelInvoke(string methodName)
        {
            Engine.invokes.RemoveAll(p => p.owner == this && p.method == methodName);
        }

        public static void print(object message)
        {
            Debug.Log(message);
        }
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        /// <summary>
        /// A plain field, so moving a parent doesn't move its children, unlike Unity's world
        /// position.
        /// </summary>
        public Vector3 position;
        public Quaternion rotation;

        public Transform parent { get; private set; }
        public int childCount => children.Count;

        public void SetParent(Transform p)
        {
            parent?.children.Remove(this);
            parent = p;
            p?.children.Add(this);
            Engine.Sync(gameObject);
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public void SetPositionAndRotation(Vector3 position, Quaternion rotation)
        {
            this.position = position;
            this.rotation = rotation;
        }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }
    }

    public struct Quaternion
    {
        public float x, y, z, w;
    }

    public struct Color
    {
        public float r, g, b, a;
        public static readonly Color red = new Color { r = 1, a = 1 };

        /// <summary>
        /// Prints the raw floats, whereas Unity formats each channel with three decimals.
        /// </summary>
        public override string ToString()
        {
            return "RGBA(" + r + ", " + g + ", " + b + ", " + a + ")";
        }
    }

    public struct Rect
    {
        public float x, y, width, height;

        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }
    }

    public class Material : Object { }
    public class Light : Behaviour { }
    public class Rigidbody : Component { }
    public class Collider : Behaviour { }
    public class BoxCollider : Collider { }

    public class AudioSource : Behaviour
    {
        public void Play()
        {
            Debug.Log("AudioSource " + name + " plays");
        }
    }

    public class Animator : Behaviour
    {
        public void SetTrigger(string name)
        {
            Debug.Log("Animator " + this.name + ": trigger " + name);
        }

        public void SetBool(string name, bool value)
        {
            Debug.Log("Animator " + this.name + ": " + name + " = " + value);
        }
    }

    /// <summary>Ints kept in a plain text file, one "key=value" a line.</summary>
    public static class PlayerPrefs
    {
        internal static string file;
        internal static Dictionary<string, int> prefs;

        internal static Dictionary<string, int> All => prefs ??= File.Exists(file)
            ? File.ReadAllLines(file).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
            : new Dictionary<string, int>();

        public static int GetInt(string key)
        {
            return All.TryGetValue(key, out int value) ? value : 0;
        }

        public static void SetInt(string key, int value)
        {
            All[key] = value;
        }

        public static bool HasKey(string key)
        {
            return All.ContainsKey(key);
        }

        public static void Save()
        {
            File.WriteAllLines(file, All.Select(p => p.Key + "=" + p.Value));
        }
    }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        /// <summary>What the device reports; the host sets it.</summary>
        public static NetworkReachability internetReachability { get; set; }
        public static string loadedLevelName => Engine.scene;

        public static void OpenURL(string url)
        {
            // Only logs the URL; Unity opens it.
            Debug.Log("OpenURL " + url);
        }

        public static void Quit()
        {
            Debug.Log("Application.Quit");
            Engine.Quit = true;
        }

        public static void LoadLevel(string name)
        {
            SceneManagement.SceneManager.LoadScene(name);
        }
    }

    public static class Screen
    {
        public static int sleepTimeout;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float timeScale = 1;
    }

    public static class AudioListener
    {
        public static float volume = 1;
    }

    public static class Mathf
    {
        public static float Clamp01(float value)
        {
            return Math.Clamp(value, 0f, 1f);
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.Out.WriteLine(message);
        }

        public static void LogError(object message)
        {
            Console.Error.WriteLine(message);
        }
    }

    public static class GUI
    {
        internal static string pressed;

        /// <summary>True at the GUI pass after the host clicked this label.</summary>
        public static bool Button(Rect position, string text)
        {
            return text == pressed;
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class AsyncOperation
    {
        internal string scene;
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : Attribute
    {
        /// <summary>
        /// The header text is dropped here; Unity's attribute keeps it in its header field.
        /// </summary>
        public HeaderAttribute(string header) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute { }
}

namespace UnityEngine.iOS
{
    // Splash only imports this module; nothing of it is called.
    internal static class Device { }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> calls = new List<UnityAction>();

        public void AddListener(UnityAction call)
        {
            calls.Add(call);
        }

        public void RemoveAllListeners()
        {
            calls.Clear();
        }

        public void Invoke()
        {
            foreach (UnityAction call in calls.ToArray())
                call();
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
        public Color color;
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
        public UnityEvent onClick = new UnityEvent();
    }

    public class Image : Behaviour { }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    /// <summary>Scenes swap at the end of the frame; an async load rises 0.3 a frame to 0.9 first.</summary>
    public static class SceneManager
    {
        public static void LoadScene(string sceneName)
        {
            AsyncOperation op = Engine.Request(sceneName);
            if (op != null)
                op.progress = 0.9f;
        }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            return Engine.Request(sceneName);
        }

        public static Scene GetActiveScene()
        {
            return new Scene { name = Engine.scene };
        }
    }
}

namespace UnityEngine.Timeline
{
    public class TimelineAsset : Object
    {
        public double duration;
    }
}

namespace UnityEngine.Playables
{
    /// <summary>Its time runs on with the scaled frames while it plays, until the asset's end.</summary>
    public class PlayableDirector : Behaviour
    {
        public TimelineAsset playableAsset;
        public double time;
        bool playing;

        public event Action<PlayableDirector> stopped;
        public double duration => playableAsset == null ? 0 : playableAsset.duration;

        public void Play()
        {
            time = 0;
            playing = true;
            Debug.Log("PlayableDirector " + name + " plays " + playableAsset?.name);
        }

        public void Play(TimelineAsset asset)
        {
            playableAsset = asset;
            Play();
        }

        void Update()
        {
            if (!playing || (time += Time.deltaTime) < duration)
                return;
            playing = false;
            Debug.Log("PlayableDirector " + name + " stopped");
            stopped?.Invoke(this);
        }
    }
}

// Stand-in for the Unity engine's host side: the frame loop, scene loading, messages and input
// (Engine is the stand-in's own, for the player), with UnityEngine.Time, Input, Screen, Cursor,
// Application, AudioListener, Debug, Resources, AsyncOperation and UnityEngine.SceneManagement.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        /// <summary>The scenes in build order, each with the builder that makes its objects.</summary>
        public static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        /// <summary>Where Debug.Log, scene loads, quits and script exceptions are written.</summary>
        public static Action<string> output = Console.WriteLine;
        public static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        internal static HashSet<KeyCode> lastKeys = new HashSet<KeyCode>();
        public static bool mouseDown, quit;
        internal static int sceneIndex, pendingLoad = -1;
        static bool loading;
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>A fresh engine: no objects, time zero, Random seeded as on every run.</summary>
        public static void Reset()
        {
            foreach (GameObject o in objects.ToArray()) DestroyNow(o);
            objects.Clear();
            destroyQueue.Clear();
            keys.Clear();
            lastKeys.Clear();
            mouseDown = quit = false;
            pendingLoad = -1;
            Random.rng = new System.Random(1);
            Time.time = Time.timeSinceLevelLoad = 0;
            Time.frameCount = 0;
            AudioListener.volume = 1;
        }

        /// <summary>Keeps a builder's object out of the scene, as a prefab that Instantiate copies.</summary>
        public static GameObject Prefab(GameObject o)
        {
            o.prefab = true;
            return o;
        }

        public static int SceneIndex(string name)
        {
            int i = scenes.FindIndex(s => s.name == name);
            if (i < 0) throw new ArgumentException("Scene '" + name + "' is not in the build");
            return i;
        }

        public static void Load(int index)
        {
            foreach (GameObject o in objects.ToArray()) DestroyNow(o);
            destroyQueue.Clear();
            sceneIndex = index;
            pendingLoad = -1;
            Time.timeSinceLevelLoad = 0;
            output("load " + scenes[index].name);
            loading = true;
            scenes[index].build();
            loading = false;
            foreach (GameObject o in objects.ToArray())
                foreach (Component c in o.components.ToArray()) Awake(c);
        }

        internal static void Awake(Component c)
        {
            if (loading || c.awoken || !c.go.activeInHierarchy) return;
            c.awoken = true;
            Send(c, "Awake");
        }

        internal static void AwakeTree(GameObject o)
        {
            foreach (GameObject g in o.Tree().ToArray())
                foreach (Component c in g.components.ToArray()) Awake(c);
        }

        static void Send(Component c, string message)
        {
            if (!(c is MonoBehaviour)) return;
            Type t = c.GetType();
            if (!messages.TryGetValue((t, message), out MethodInfo m))
                messages[(t, message)] = m = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            try { m?.Invoke(c, null); }
            catch (TargetInvocationException e) { output("exception in " + t.Name + "." + message + ": " + e.InnerException); }
        }

        static MonoBehaviour[] Running() =>
            objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).Where(b => b.enabled).ToArray();

        internal static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            GameObject copy = Copy(original, null);
            copy.name = original.name + "(Clone)";
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            AwakeTree(copy);
            return copy;
        }

        static GameObject Copy(GameObject source, Transform parent)
        {
            GameObject o = new GameObject(source.name) { tag = source.tag, active = source.active };
            Transform s = source.transform, t = o.transform;
            t.localPosition = s.localPosition;
            t.localRotation = s.localRotation;
            t.localScale = s.localScale;
            if (parent != null)
            {
                t.parentTransform = parent;
                parent.children.Add(t);
            }
            foreach (Component c in source.components.Skip(1))
            {
                Component k = c.Copy();
                k.go = o;
                k.awoken = k.started = false;
                k.OnCopy();
                o.components.Add(k);
            }
            foreach (Transform child in s.children) Copy(child.gameObject, t);
            return o;
        }

        internal static void DestroyNow(Object target)
        {
            if (target is Component c)
            {
                c.go.components.Remove(c);
                c.destroyed = true;
                return;
            }
            GameObject g = (GameObject)target;
            if (g.destroyed) return;
            g.transform.parent?.children.Remove(g.transform);
            foreach (GameObject o in g.Tree().ToArray())
            {
                o.destroyed = true;
                foreach (Component k in o.components) k.destroyed = true;
            }
            objects.RemoveAll(o => o.destroyed);
        }

        /// <summary>One frame: Start for new components, Update, LateUpdate, physics, destroys, then a pending load.</summary>
        public static void Step()
        {
            Time.frameCount++;
            Time.time += Time.deltaTime;
            Time.timeSinceLevelLoad += Time.deltaTime;
            for (bool any = true; any;)
            {
                any = false;
                foreach (MonoBehaviour b in Running())
                    if (!b.started && b.go.activeInHierarchy && b.enabled)
                    {
                        any = b.started = true;
                        Send(b, "Start");
                    }
            }
            // Only Awake, Start, Update and LateUpdate reach scripts here; FixedUpdate, OnEnable,
            // OnDestroy and Unity's other messages are never sent.
            foreach (string message in new[] { "Update", "LateUpdate" })
                foreach (MonoBehaviour b in Running())
                    if (b.started && b.go.activeInHierarchy && b.enabled) Send(b, message);
            foreach (Component c in objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).ToArray())
                c.Simulate(Time.deltaTime);
            foreach (Object o in destroyQueue.ToArray()) DestroyNow(o);
            destroyQueue.Clear();
            lastKeys = new HashSet<KeyCode>(keys);
            mouseDown = false;
            if (pendingLoad >= 0) Load(pendingLoad);
        }
    }

    public static class Time
    {
        /// <summary>
        /// Fixed at 1/60 s whatever targetFrameRate holds, unlike Unity's measured frame time, so
        /// after n steps Time.time is n/60.
        /// </summary>
        public static float deltaTime => 1f / 60;
        public static float smoothDeltaTime => deltaTime;
        public static float time { get; internal set; }
        public static float timeSinceLevelLoad { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    public enum KeyCode { A, Q, UpArrow, DownArrow, Escape }

    public static class Input
    {
        public static bool GetKey(KeyCode key) => Engine.keys.Contains(key);
        /// <summary>
        /// Parses KeyCode member names in any case and gives false for any other name, while Unity
        /// uses its own key names such as "up" and throws on unknown ones.
        /// </summary>
        public static bool GetKey(string name) => Enum.TryParse(name, true, out KeyCode k) && GetKey(k);
        public static bool GetKeyDown(KeyCode key) => GetKey(key) && !Engine.lastKeys.Contains(key);
        /// <summary>
        /// Only the left button (0) is tracked; any other button always gives false.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && Engine.mouseDown;
    }

    public static class Screen
    {
        public static int width => 1920;
        public static int height => 1080;
        public static bool lockCursor;
    }

    public enum CursorLockMode { None, Locked }

    public static class Cursor
    {
        public static bool visible = true;
        public static CursorLockMode lockState;
    }

    public static class Application
    {
        public static int targetFrameRate;
        public static void Quit()
        {
            // Unlike Unity, nothing closes: Quit only sets this flag and writes "quit", and Step
            // does not check the flag.
            Engine.quit = true;
            Engine.output("quit");
        }
        /// <summary>There is no picture: this writes an empty file of that name.</summary>
        public static void CaptureScreenshot(string filename) => File.WriteAllBytes(filename, new byte[0]);
    }

    public static class AudioListener
    {
        public static float volume = 1;
    }

    public static class Debug
    {
        public static void Log(object message) => Engine.output(Convert.ToString(message, CultureInfo.InvariantCulture) ?? "Null");
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        /// <summary>Reads Resources/ beside the program: .mat as a blank Material, .wav as an AudioClip.</summary>
        public static Object Load(string path)
        {
            if (loaded.TryGetValue(path, out Object asset)) return asset;
            string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
            string file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
            if (file == null) return null;
            string name = Path.GetFileName(path);
            if (file.EndsWith(".mat")) asset = new Material { name = name };
            else
            {
                // Any match not ending in .mat is read as a WAV: the bytes after a 44-byte header,
                // divided by the byte-rate field at offset 28. For example, 88,244 bytes at 44,100
                // bytes per second give 2 s.
                byte[] wav = File.ReadAllBytes(file);
                asset = new AudioClip { name = name, length = (wav.Length - 44) / (float)BitConverter.ToInt32(wav, 28) };
            }
            return loaded[path] = asset;
        }
    }

    public class AsyncOperation
    {
        internal int scene;
        public bool allowSceneActivation
        {
            get => Engine.pendingLoad == scene;
            // In Unity the scene activates by itself because this starts true; here nothing loads
            // until it is set true, and setting false never withdraws a pending load.
            set { if (value) Engine.pendingLoad = scene; }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
        public string name;
    }

    public static class SceneManager
    {
        public static void LoadScene(int index) => Engine.pendingLoad = index;
        /// <summary>
        /// A name not in Engine.scenes throws ArgumentException, where Unity logs an error and
        /// loads nothing.
        /// </summary>
        public static void LoadScene(string name) => LoadScene(Engine.SceneIndex(name));
        public static AsyncOperation LoadSceneAsync(string name) => new AsyncOperation { scene = Engine.SceneIndex(name) };
        public static Scene GetActiveScene() => new Scene { buildIndex = Engine.sceneIndex, name = Engine.scenes[Engine.sceneIndex].name };
    }
}

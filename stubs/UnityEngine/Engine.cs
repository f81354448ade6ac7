// Stand-in for Unity's player loop (Engine), Time, Debug, Input, Application and PlayerPrefs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;

namespace UnityEngine
{
    /// <summary>
    /// The headless engine. A host (the start program, a test) uses it like this:
    ///   Engine.Reset(folder);                        // fresh world; PlayerPrefs/persistentDataPath in folder
    ///   Engine.RegisterScene("MainScene", () => { var go = new GameObject("GameMgr"); go.AddComponent&lt;GameMgr&gt;(); });
    ///   Engine.LoadScene("LoadingGame");             // builds the scene at once (Awake/OnEnable run)
    ///   Engine.Step(); / Engine.Run(2.5f);            // frames of 1/30 s: Start, Update, coroutines, ...
    ///   Engine.PressKey(KeyCode.Escape);             // Input.GetKeyDown is true during the next frame
    /// Application.Quit() sends OnApplicationQuit and raises Application.quitting (the host stops there).
    /// Camera.main is the active camera tagged "MainCamera". Resources read Engine.ResourcesPath (default: the
    /// output's Resources folder); prefab placeholders follow src/Resources/Prefabs.json.
    /// Game objects are found with GameObject.Find; Engine.OnFrame runs each frame after Update and
    /// coroutines (tweens step there); Engine.OnReset lets stand-ins clear their static state.
    /// </summary>
    public static class Engine
    {
        public const float FrameTime = 1f / 30f;
        public static string ResourcesPath = Path.Combine(AppContext.BaseDirectory, "Resources");
        public static event Action OnFrame;
        public static event Action OnReset;

        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly List<Object> destroyQueue = new List<Object>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static HashSet<KeyCode> pressed = new HashSet<KeyCode>();
        internal static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        internal static string persistentPath;

        /// <summary>Destroys every object, clears scenes, time, coroutines and the PlayerPrefs cache.</summary>
        public static void Reset(string persistentDataPath = null)
        {
            foreach (GameObject go in objects.ToList()) MarkDestroyed(go);
            objects.Clear();
            scenes.Clear();
            destroyQueue.Clear();
            pressed.Clear();
            keysDown.Clear();
            Coroutines.Clear();
            Invokes.Clear();
            SceneManagement.SceneManager.Clear();
            Resources.Clear();
            Playables.PlayableDirector.Clear();
            AI.NavMeshAgent.Clear();
            Time.Reset();
            persistentPath = persistentDataPath;
            PlayerPrefs.Reload();
            OnReset?.Invoke();
        }

        internal static string PersistentPath
        {
            get
            {
                if (persistentPath == null)
                    persistentPath = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_PATH") ?? "SaveData";
                persistentPath = Path.GetFullPath(persistentPath);
                Directory.CreateDirectory(persistentPath);
                return persistentPath;
            }
        }

        public static void RegisterScene(string name, Action build) { scenes[name] = build; }

        /// <summary>Destroys the objects not kept by DontDestroyOnLoad, then builds the registered scene.</summary>
        public static void LoadScene(string name)
        {
            if (!scenes.TryGetValue(name, out Action build))
            {
                Debug.LogError($"Scene '{name}' couldn't be loaded because it has not been registered.");
                return;
            }
            foreach (GameObject go in objects.Where(g => g.transform.parent == null && !g.keepOnLoad).ToList()) DestroyNow(go);
            Time.levelStart = Time.time;
            build();
        }

        public static void PressKey(KeyCode k) { pressed.Add(k); }

        internal static void Broadcast(string method, object arg)
        {
            foreach (MonoBehaviour mb in Behaviours()) Call(mb, method, arg);
        }

        public static void Run(float seconds)
        {
            int n = Math.Max(1, (int)Math.Round(seconds / FrameTime));
            for (int i = 0; i < n; i++) Step();
        }

        /// <summary>One frame: input, Start, FixedUpdate + physics, Update, coroutines/Invoke, OnFrame, LateUpdate, end of frame, destroy queue.</summary>
        public static void Step()
        {
            Time.Advance(FrameTime);
            keysDown = pressed;
            pressed = new HashSet<KeyCode>();

            foreach (MonoBehaviour mb in Behaviours())
                if (!mb.started && mb.isActiveAndEnabled && !mb.destroyed)
                {
                    mb.started = true;
                    if (Call(mb, "Start") is IEnumerator routine) mb.StartCoroutine(routine);
                }
            // Exactly one FixedUpdate runs per frame here, because the fixed step equals the frame
            // time, whereas Unity runs as many fixed steps as the elapsed time calls for (none or
            // several in one frame).
            Each("FixedUpdate");
            Physics.Simulate(Time.fixedDeltaTime);
            Each("Update");
            Coroutines.Tick(false);
            Invokes.Tick();
            Playables.PlayableDirector.TickAll(FrameTime);
            AI.NavMeshAgent.TickAll(FrameTime);
            SceneManagement.SceneManager.Tick();
            OnFrame?.Invoke();
            Each("LateUpdate");
            Coroutines.Tick(true);

            List<Object> due = destroyQueue.ToList();
            destroyQueue.Clear();
            foreach (Object o in due) DestroyNow(o);
        }

        static void Each(string method)
        {
            foreach (MonoBehaviour mb in Behaviours())
                if (mb.started && mb.isActiveAndEnabled && !mb.destroyed) Call(mb, method);
        }

        static List<MonoBehaviour> Behaviours()
        {
            var list = new List<MonoBehaviour>();
            foreach (GameObject go in objects.ToList())
                if (!go.destroyed && go.activeInHierarchy)
                    list.AddRange(go.components.OfType<MonoBehaviour>());
            return list;
        }

        internal static void Register(GameObject go) => objects.Add(go);
        internal static IEnumerable<GameObject> Live() => objects.Where(g => !g.destroyed).ToList();

        /// <summary>A method of the behaviour (private ones and base classes' included), cached.</summary>
        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo m)) return m;
            for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
            return methods[(type, name)] = m;
        }

        /// <summary>Calls a message if the behaviour has it; an exception is logged, as Unity does.</summary>
        internal static object Call(MonoBehaviour mb, string name, object arg = null)
        {
            MethodInfo m = FindMethod(mb.GetType(), name);
            return m == null ? null : Invoke(mb, m, arg);
        }
        internal static object Invoke(MonoBehaviour mb, MethodInfo m, object arg)
        {
            try
            {
                return m.Invoke(mb, m.GetParameters().Length == 0 ? null : new[] { arg });
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                return null;
            }
        }
        internal static bool Send(GameObject go, string name, object arg)
        {
            bool found = false;
            foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToList())
            {
                MethodInfo m = FindMethod(mb.GetType(), name);
                if (m == null) continue;
                found = true;
                Invoke(mb, m, arg);
            }
            return found;
        }

        /// <summary>Awake (once) and OnEnable when a component becomes active in the hierarchy.</summary>
        internal static void Activate(Component c)
        {
            if (!(c is MonoBehaviour mb) || mb.destroyed) return;
            if (!mb.awoken)
            {
                mb.awoken = true;
                Call(mb, "Awake");
            }
            if (mb.enabled && !mb.destroyed && mb.gameObject.activeInHierarchy) Call(mb, "OnEnable");
        }
        static void Deactivate(Component c)
        {
            if (!(c is MonoBehaviour mb)) return;
            if (mb.awoken && mb.enabled) Call(mb, "OnDisable");
            Coroutines.Stop(mb, x => true);
        }

        /// <summary>Awake/OnEnable or OnDisable down the tree; destroying forces the walk while the flags still say active.</summary>
        internal static void HierarchyActiveChanged(GameObject go, bool active, bool destroying = false)
        {
            foreach (Component c in go.components.ToList())
                if (destroying || go.activeInHierarchy == active) { if (active) Activate(c); else Deactivate(c); }
            foreach (Transform ch in go.transform.children.ToList())
                if (ch.gameObject.activeSelf) HierarchyActiveChanged(ch.gameObject, active, destroying);
        }

        internal static void QueueDestroy(Object o) => destroyQueue.Add(o);

        /// <summary>OnDisable then OnDestroy on the object (and its children), then it equals null.</summary>
        internal static void DestroyNow(Object o)
        {
            if (o is null || o.destroyed) return;
            if (o is GameObject go)
            {
                if (go.activeInHierarchy) HierarchyActiveChanged(go, false, true);
                SendDestroy(go);
                go.transform.parentT?.children.Remove(go.transform);
                go.transform.parentT = null;
                MarkDestroyed(go);
            }
            else if (o is Transform) Debug.LogError("Destroying the transform component is not permitted.");
            else if (o is Component c)
            {
                if (c.gameObject.activeInHierarchy) Deactivate(c);
                if (c is MonoBehaviour mb && mb.awoken) Call(mb, "OnDestroy");
                c.gameObject.components.Remove(c);
                c.destroyed = true;
                Invokes.Cancel(c as MonoBehaviour, null);
            }
            else o.destroyed = true;
        }
        static void SendDestroy(GameObject go)
        {
            foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToList())
                if (mb.awoken) Call(mb, "OnDestroy");
            foreach (Transform ch in go.transform.children.ToList()) SendDestroy(ch.gameObject);
        }
        static void MarkDestroyed(GameObject go)
        {
            go.destroyed = true;
            foreach (Component c in go.components)
            {
                c.destroyed = true;
                if (c is MonoBehaviour mb)
                {
                    Coroutines.Stop(mb, x => true);
                    Invokes.Cancel(mb, null);
                }
            }
            foreach (Transform ch in go.transform.children.ToList()) MarkDestroyed(ch.gameObject);
            objects.Remove(go);
        }
    }

    public static class Time
    {
        /// <summary>
        /// Always the fixed frame time of 1/30 s once Step has run (0 before the first Step),
        /// whereas Unity measures each frame's real duration.
        /// </summary>
        public static float deltaTime { get; private set; }
        /// <summary>
        /// Equals deltaTime here, with no smoothing, unlike Unity, which smooths it over recent
        /// frames.
        /// </summary>
        public static float smoothDeltaTime => deltaTime;
        /// <summary>
        /// Fixed to the frame time and read-only here, whereas in Unity it is settable and defaults
        /// to 0.02 s.
        /// </summary>
        public static float fixedDeltaTime => Engine.FrameTime;
        public static float time { get; private set; }
        /// <summary>The engine's frame clock (not the wall clock), so runs are repeatable.</summary>
        public static float realtimeSinceStartup => time;
        public static float timeSinceLevelLoad => time - levelStart;
        public static int frameCount { get; private set; }
        internal static float levelStart;
        internal static void Advance(float dt) { deltaTime = dt; time += dt; frameCount++; }
        internal static void Reset() { deltaTime = 0; time = 0; frameCount = 0; levelStart = 0; }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
        public static void LogException(Exception e) => Console.WriteLine("Exception: " + e);
    }

    public static class Input
    {
        /// <summary>True during the frame after Engine.PressKey(k).</summary>
        public static bool GetKeyDown(KeyCode k) => Engine.keysDown.Contains(k);
    }

    public enum KeyCode { Escape = 27 }

    public enum RuntimePlatform { IPhonePlayer = 8, Android = 11 }
    public enum SystemLanguage { Chinese = 6, English = 10 }

    public static class Application
    {
        /// <summary>The save folder: Engine.Reset's argument, else env UNITY_PERSISTENT_PATH, else ./SaveData.</summary>
        public static string persistentDataPath => Engine.PersistentPath;
        /// <summary>
        /// Stored but ignored here, since each Step advances time by FrameTime whatever this holds,
        /// whereas Unity paces its frames to it.
        /// </summary>
        public static int targetFrameRate { get; set; } = -1;
        /// <summary>
        /// Always English here, unlike Unity, which reports the device's language.
        /// </summary>
        public static SystemLanguage systemLanguage => SystemLanguage.English;
        /// <summary>
        /// Always Android here, unlike Unity, which reports the platform the player is running on.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.Android;
        public static event Action quitting;
        /// <summary>Sends OnApplicationQuit to every behaviour, then raises quitting (the host ends the run).</summary>
        public static void Quit()
        {
            Engine.Broadcast("OnApplicationQuit", null);
            quitting?.Invoke();
        }
    }

    /// <summary>Kept in PlayerPrefs.json in the persistent folder, written at each change.</summary>
    public static class PlayerPrefs
    {
        class Store { public Dictionary<string, int> ints = new(); public Dictionary<string, float> floats = new(); public Dictionary<string, string> strings = new(); }
        static Store store;
        static string FilePath => Path.Combine(Engine.PersistentPath, "PlayerPrefs.json");
        static Store S
        {
            get
            {
                if (store == null)
                    store = File.Exists(FilePath) ? JsonConvert.DeserializeObject<Store>(File.ReadAllText(FilePath)) ?? new Store() : new Store();
                return store;
            }
        }
        internal static void Reload() { store = null; }
        public static void Save() => File.WriteAllText(FilePath, JsonConvert.SerializeObject(S, Formatting.Indented));

        public static int GetInt(string key, int def = 0) => S.ints.TryGetValue(key, out int v) ? v : def;
        public static float GetFloat(string key, float def = 0) => S.floats.TryGetValue(key, out float v) ? v : def;
        public static string GetString(string key, string def = "") => S.strings.TryGetValue(key, out string v) ? v : def;
        /// <summary>
        /// Each setter writes the file at once, unlike Unity, which writes preferences to disk only
        /// on Save or when the application quits.
        /// </summary>
        public static void SetInt(string key, int v) { Remove(key); S.ints[key] = v; Save(); }
        public static void SetFloat(string key, float v) { Remove(key); S.floats[key] = v; Save(); }
        public static void SetString(string key, string v) { Remove(key); S.strings[key] = v; Save(); }
        public static bool HasKey(string key) => S.ints.ContainsKey(key) || S.floats.ContainsKey(key) || S.strings.ContainsKey(key);
        public static void DeleteKey(string key) { Remove(key); Save(); }
        static void Remove(string key) { S.ints.Remove(key); S.floats.Remove(key); S.strings.Remove(key); }
    }
}

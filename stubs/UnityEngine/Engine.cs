// Stand-in for the Unity engine, not Unity's code: time, input, logging, resources, saved settings,
// scenes, and Host, the host's side that runs the frames.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float timeSinceLevelLoad { get; internal set; }
    }

    public enum KeyCode { Escape, Alpha0, Alpha1, Alpha2, Alpha3 }

    public static class Input
    {
        internal static HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
        internal static HashSet<string> pressed = new HashSet<string>();
        internal static Dictionary<string, float> axes = new Dictionary<string, float>();

        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetButtonDown(string buttonName) => pressed.Contains(buttonName);
        public static float GetAxis(string axisName) => axes.GetValueOrDefault(axisName);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.Error.WriteLine(message);
    }

    public static class Resources
    {
        public static Object Load(string path) => Host.resources.GetValueOrDefault(path);
    }

    // Kept in memory for the run.
    public static class PlayerPrefs
    {
        internal static Dictionary<string, object> values = new Dictionary<string, object>();

        static T Get<T>(string key, T defaultValue) => values.TryGetValue(key, out object v) ? (T)v : defaultValue;
        public static int GetInt(string key, int defaultValue = 0) => Get(key, defaultValue);
        public static float GetFloat(string key, float defaultValue = 0) => Get(key, defaultValue);
        public static string GetString(string key, string defaultValue = "") => Get(key, defaultValue);
        public static void SetInt(string key, int value) => values[key] = value;
        public static void SetFloat(string key, float value) => values[key] = value;
        public static void SetString(string key, string value) => values[key] = value;
    }

    /// <summary>
    /// Not Unity's: the host's side of the stand-in, used by the example and the tests. A frame runs
    /// Start where it is due, FixedUpdate, contacts, Update, coroutines, end-of-frame coroutines, then
    /// pending Destroy and scene loads.
    /// </summary>
    public static class Host
    {
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Routine> routines = new List<Routine>();
        internal static List<GameObject> doomed = new List<GameObject>();
        internal static HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();
        internal static Dictionary<string, Object> resources = new Dictionary<string, Object>();
        internal static string[] scenes = { };
        internal static Action<int> build;
        internal static int scene, load = -1, frame;
        static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        // Starts afresh with the build's scene names in index order and a builder for each scene.
        public static void Reset(Action<int> builder, params string[] sceneNames)
        {
            objects.Clear();
            routines.Clear();
            doomed.Clear();
            contacts.Clear();
            resources.Clear();
            PlayerPrefs.values.Clear();
            Input.held.Clear();
            Input.down.Clear();
            Input.pressed.Clear();
            Input.axes.Clear();
            Time.time = Time.timeSinceLevelLoad = Time.deltaTime = 0;
            scene = frame = 0;
            load = -1;
            build = builder;
            scenes = sceneNames;
        }

        // A prefab for Resources.Load: it leaves the scene and gets no messages.
        public static void Register(string path, Object asset)
        {
            resources[path] = asset;
            (asset as GameObject)?.Leave();
        }

        // Keys held from now on; those not held before are down for the next frame.
        public static void Hold(params KeyCode[] keys)
        {
            Input.down = keys.Where(k => !Input.held.Contains(k)).ToHashSet();
            Input.held = keys.ToHashSet();
        }

        public static void Press(string button) => Input.pressed.Add(button);
        public static void Axis(string name, float value) => Input.axes[name] = value;

        // Loads a scene now: what DontDestroyOnLoad did not keep goes, the builder makes the rest,
        // then everything gets OnLevelWasLoaded.
        public static void Load(int index)
        {
            foreach (GameObject o in objects.Where(o => !o.transform.parent && !o.kept).ToList()) o.Kill();
            scene = index;
            Time.timeSinceLevelLoad = 0;
            contacts.Clear();
            build?.Invoke(index);
            foreach (Component c in Live()) Send(c, "OnLevelWasLoaded", index);
        }

        public static void Frame(float deltaTime)
        {
            frame++;
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            Time.timeSinceLevelLoad += deltaTime;
            foreach (Component c in Live())
                if (!c.started && c.gameObject.Live)
                {
                    c.started = true;
                    Send(c, "Start");
                }
            SendAll("FixedUpdate");
            Physics.Contacts();
            SendAll("Update");
            Resume(r => !(r.wait is WaitForEndOfFrame) && r.frame < frame && Time.time >= r.until);
            Resume(r => r.wait is WaitForEndOfFrame);
            Input.down.Clear();
            Input.pressed.Clear();
            foreach (GameObject o in doomed) o.Kill();
            doomed.Clear();
            routines.RemoveAll(r => r.done);
            if (load < 0) return;
            int next = load;
            load = -1;
            Load(next);
        }

        internal static List<Component> Live() => objects.Where(o => o.Live).SelectMany(o => o.components).ToList();

        static void SendAll(string message)
        {
            foreach (Component c in Live())
                if (c.started && c.gameObject.Live) Send(c, message);
        }

        static void Resume(Func<Routine, bool> due)
        {
            foreach (Routine r in routines.ToList())
                if (!r.done && r.owner.gameObject.Live && due(r)) r.Step();
        }

        // Calls the named method, private ones too; an exception is logged and the frame goes on.
        internal static void Send(Component c, string message, params object[] args)
        {
            var key = (c.GetType(), message);
            if (!methods.TryGetValue(key, out MethodInfo m))
                methods[key] = m = c.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m == null) return;
            try { m.Invoke(c, m.GetParameters().Length == 0 ? null : args); }
            catch (TargetInvocationException e) { Debug.LogError(e.InnerException); }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
        public int buildIndex;
    }

    // Loads happen at the end of the frame.
    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex)
        {
            if (sceneBuildIndex < 0 || sceneBuildIndex >= Host.scenes.Length) Debug.LogError("Scene " + sceneBuildIndex + " is not in the build");
            else Host.load = sceneBuildIndex;
        }

        public static void LoadScene(string sceneName) => LoadScene(Array.IndexOf(Host.scenes, sceneName));
        public static Scene GetActiveScene() => new Scene { name = Host.scenes.ElementAtOrDefault(Host.scene), buildIndex = Host.scene };
    }
}

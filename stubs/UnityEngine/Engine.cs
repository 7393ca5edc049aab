// Stand-in for the Unity engine (not Unity itself): time, input, scene loading, resources,
// logging, the save folder and JSON, as the game's scripts call them.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

namespace UnityEngine
{
    /// <summary>
    /// Only a subset of Unity's key codes, numbered from 0 in this order. Unity gives letters their
    /// lower-case character codes, so numeric casts don't match.
    /// </summary>
    public enum KeyCode
    {
        None, A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        Keypad0, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9,
        Space, Escape, LeftArrow, RightArrow
    }

    public static class Time
    {
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float timeScale = 1f;
        internal static float scaledTime;

        internal static void Advance(float dt)
        {
            unscaledDeltaTime = dt;
            deltaTime = dt * timeScale;
            unscaledTime += dt;
            scaledTime += deltaTime;
        }

        internal static void Reset()
        {
            deltaTime = unscaledDeltaTime = unscaledTime = scaledTime = 0;
            timeScale = 1f;
        }
    }

    public static class Input
    {
        static HashSet<KeyCode> held = new HashSet<KeyCode>(), before = new HashSet<KeyCode>();
        static Dictionary<string, float> axes = new Dictionary<string, float>();

        internal static void Set(IEnumerable<KeyCode> keys, IDictionary<string, float> values)
        {
            held = new HashSet<KeyCode>(keys);
            axes = values == null ? new Dictionary<string, float>() : new Dictionary<string, float>(values);
        }

        internal static void EndFrame() => before = new HashSet<KeyCode>(held);

        // Unity's lower-case key names, such as "space".
        static KeyCode Named(string name) => Enum.Parse<KeyCode>(name, true);

        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => held.Contains(key) && !before.Contains(key);
        public static bool GetKeyDown(string name) => GetKeyDown(Named(name));
        public static bool GetKeyUp(KeyCode key) => !held.Contains(key) && before.Contains(key);
        /// <summary>
        /// Returns the value set for the frame, unsmoothed, or 0. Unity smooths keyboard axes and
        /// throws for an unknown axis.
        /// </summary>
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float v) ? v : 0f;
    }

    public static class Resources
    {
        public static Object Load(string path) => Host.Prefab(path);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogFormat(string format, params object[] args) => Console.WriteLine(format, args);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    public static class Application
    {
        /// <summary>Set by the host: the folder the save files go to.</summary>
        public static string persistentDataPath { get; set; } = ".";
    }

    public static class JsonUtility
    {
        /// <summary>
        /// Newtonsoft's rules decide what gets filled, so public properties are set too, unlike
        /// Unity.
        /// </summary>
        public static void FromJsonOverwrite(string json, object objectToOverwrite) =>
            JsonConvert.PopulateObject(json, objectToOverwrite, new JsonSerializerSettings { ObjectCreationHandling = ObjectCreationHandling.Replace });
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex { get; internal set; }
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => Host.RequestScene(sceneName);
        public static void LoadScene(int sceneBuildIndex) => Host.RequestScene(sceneBuildIndex);
        public static Scene GetActiveScene() => new Scene { buildIndex = Host.ActiveScene, name = Host.SceneName(Host.ActiveScene) };
    }
}

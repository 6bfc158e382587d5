// Stand-in for the Unity engine's static services: Time (fixed frames, timeScale), Input (keys fed
// by the start), PlayerPrefs (in memory, or in a key=value file that the start names), Application
// and Debug (console lines), Screen, and the scene loading of UnityEngine.SceneManagement.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Time reads frame length and scale from Engine, Input swaps its key sets once per
    /// Engine.Frame, and PlayerPrefs keeps typed values in one dictionary that it rewrites whole to
    /// the named file on every Set.
    /// </summary>
    public static class Time
    {
        public static float timeScale
        {
            get => Engine.timeScale;
            set => Engine.timeScale = value;
        }

        public static float deltaTime => Engine.frame * Engine.timeScale;
        public static float timeSinceLevelLoad => Engine.levelTime;
    }

    public static class Screen
    {
        public static int width = 1280, height = 720;
    }

    public enum KeyCode { Escape = 27, Space = 32 }

    public static class Input
    {
        static HashSet<KeyCode> down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>(), pressed = new HashSet<KeyCode>();

        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetKeyUp(KeyCode key) => up.Contains(key);

        internal static void press(KeyCode key) => pressed.Add(key);

        internal static void next()
        {
            up = down;
            down = pressed;
            pressed = new HashSet<KeyCode>();
        }

        internal static void reset() => down = up = pressed = new HashSet<KeyCode>();
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Application
    {
        public static void OpenURL(string url) => Debug.Log("OpenURL " + url);

        public static void Quit()
        {
            Debug.Log("Application.Quit");
            Engine.quit = true;
        }
    }

    /// <summary>Each Get reads the number whichever Set wrote it, an int or a float.</summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        static string file;

        internal static void reset()
        {
            values.Clear();
            file = null;
        }

        /// <summary>Reads the settings from a file of key=value lines and saves them there as they change.</summary>
        public static void Load(string path)
        {
            file = path;
            if (!File.Exists(path))
                return;
            foreach (var line in File.ReadAllLines(path))
            {
                int eq = line.IndexOf('=');
                if (eq < 0)
                    continue;
                string key = line.Substring(0, eq), text = line.Substring(eq + 1);
                // A value is typed by how it parses, so a string saved with SetString such as "42"
                // comes back as an int after a load and GetString then gives the default, unlike
                // Unity, which keeps the type.
                if (int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i))
                    values[key] = i;
                else if (float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out float f))
                    values[key] = f;
                else
                    values[key] = text;
            }
        }

        static void set(string key, object value)
        {
            values[key] = value;
            if (file != null)
                File.WriteAllLines(file, values.Select(v => v.Key + "=" + Convert.ToString(v.Value, CultureInfo.InvariantCulture)));
        }

        public static bool HasKey(string key) => values.ContainsKey(key);

        public static int GetInt(string key, int defaultValue = 0) =>
            values.TryGetValue(key, out var v) ? v is int i ? i : v is float f ? (int)f : defaultValue : defaultValue;

        public static float GetFloat(string key, float defaultValue = 0) =>
            values.TryGetValue(key, out var v) ? v is int i ? i : v is float f ? f : defaultValue : defaultValue;

        public static string GetString(string key, string defaultValue = "") =>
            values.TryGetValue(key, out var v) && v is string s ? s : defaultValue;

        public static void SetInt(string key, int value) => set(key, value);
        public static void SetFloat(string key, float value) => set(key, value);
        public static void SetString(string key, string value) => set(key, value);
    }

    public class AsyncOperation
    {
        internal int scene;
        public bool allowSceneActivation = true;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
    }

    /// <summary>A load happens at the end of the frame: the old scene's objects go, but the DontDestroyOnLoad ones.</summary>
    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex) => Engine.pendingScene = sceneBuildIndex;

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) =>
            Engine.pendingAsync = new AsyncOperation { scene = sceneBuildIndex };

        public static Scene GetActiveScene() => new Scene { buildIndex = Engine.activeScene };
    }
}

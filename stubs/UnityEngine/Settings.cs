// Stand-in for UnityEngine's Time, Input, Screen, QualitySettings, AudioListener, Cursor, Application, Debug and PlayerPrefs.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        internal static double now;
        internal static bool inFixedStep;
        static float scaledDelta;
        public static float time => (float)now;
        public static float deltaTime { get => inFixedStep ? fixedDeltaTime : scaledDelta; internal set => scaledDelta = value; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; internal set; }
        internal static void Reset() { now = 0; scaledDelta = unscaledDeltaTime = 0; fixedDeltaTime = 0.02f; timeScale = 1f; frameCount = 0; }
    }

    public enum KeyCode
    {
        None, Backspace, Tab, Return, Escape, Space, Delete, UpArrow, DownArrow, RightArrow, LeftArrow,
        Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        LeftShift, RightShift, LeftControl, RightControl, LeftAlt, RightAlt, Mouse0, Mouse1, Mouse2
    }

    /// <summary>Input held by the host (Set...) until changed; the Down and Up queries report a change on the next frame.</summary>
    public static class Input
    {
        static HashSet<object> held = new HashSet<object>(), last = new HashSet<object>(), down = new HashSet<object>(), up = new HashSet<object>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static readonly Dictionary<string, (KeyCode plus, KeyCode minus)> keyAxes = new Dictionary<string, (KeyCode, KeyCode)>
        { ["Horizontal"] = (KeyCode.D, KeyCode.A), ["Vertical"] = (KeyCode.W, KeyCode.S) };

        public static void SetKey(KeyCode key, bool pressed) => Set(key, pressed);
        public static void SetMouseButton(int button, bool pressed) => Set(KeyCode.Mouse0 + button, pressed);
        public static void SetButton(string buttonName, bool pressed) => Set(buttonName, pressed);
        public static void SetAxis(string axisName, float value) => axes[axisName] = value;
        static void Set(object input, bool pressed) { if (pressed) held.Add(input); else held.Remove(input); }

        internal static void Next()
        {
            down = new HashSet<object>(held.Except(last));
            up = new HashSet<object>(last.Except(held));
            last = new HashSet<object>(held);
        }
        internal static void Reset() { held.Clear(); last.Clear(); down.Clear(); up.Clear(); axes.Clear(); }

        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetKeyUp(KeyCode key) => up.Contains(key);
        public static bool GetMouseButton(int button) => GetKey(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonDown(int button) => GetKeyDown(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonUp(int button) => GetKeyUp(KeyCode.Mouse0 + button);
        /// <summary>
        /// Only Jump has a key behind it (Space), and any other name answers only to SetButton.
        /// Unity throws for a button not set up in its input manager.
        /// </summary>
        public static bool GetButton(string buttonName) => held.Contains(buttonName) || buttonName == "Jump" && GetKey(KeyCode.Space);
        public static bool GetButtonDown(string buttonName) => down.Contains(buttonName) || buttonName == "Jump" && GetKeyDown(KeyCode.Space);
        public static bool GetButtonUp(string buttonName) => up.Contains(buttonName) || buttonName == "Jump" && GetKeyUp(KeyCode.Space);
        /// <summary>
        /// Keys move the axis fully at once, and an unknown axis reads 0. Unity's keyboard axes
        /// ramp over several frames, and Unity throws for an axis that is not defined.
        /// </summary>
        public static float GetAxis(string axisName)
        {
            axes.TryGetValue(axisName, out var value);
            if (!keyAxes.TryGetValue(axisName, out var keys)) return value;
            return Mathf.Clamp(value + (GetKey(keys.plus) ? 1f : 0f) - (GetKey(keys.minus) ? 1f : 0f), -1f, 1f);
        }
    }

    public struct Resolution
    {
        public int width, height;
        public override string ToString() => width + " x " + height;
    }

    public static class Screen
    {
        /// <summary>
        /// This is a fixed list of three, not the display's modes as in Unity.
        /// </summary>
        public static Resolution[] resolutions => new[] { Res(1280, 720), Res(1600, 900), Res(1920, 1080) };
        public static Resolution currentResolution => Res(width, height);
        public static int width { get; private set; }
        public static int height { get; private set; }
        public static bool fullScreen { get; set; }
        /// <summary>
        /// The change takes effect at once, whereas in Unity it happens when the current frame
        /// ends.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen) { Screen.width = width; Screen.height = height; fullScreen = fullscreen; }
        static Resolution Res(int w, int h) => new Resolution { width = w, height = h };
        internal static void Reset() => SetResolution(1920, 1080, true);
        static Screen() => Reset();
    }

    public static class QualitySettings
    {
        static int level;
        public static int antiAliasing { get; set; }
        /// <summary>
        /// The names are fixed here, while Unity takes them from the project's quality settings.
        /// </summary>
        public static string[] names => new[] { "Very Low", "Low", "Medium", "High", "Ultra" };
        public static int GetQualityLevel() => level;
        public static void SetQualityLevel(int index) => level = Mathf.Clamp(index, 0, names.Length - 1);
        internal static void Reset() { level = 3; antiAliasing = 0; }
        static QualitySettings() => Reset();
    }

    public static class AudioListener
    {
        public static float volume { get; set; } = 1f;
    }

    public enum CursorLockMode { None, Locked, Confined }
    public static class Cursor
    {
        public static bool visible { get; set; } = true;
        public static CursorLockMode lockState { get; set; }
        internal static void Reset() { visible = true; lockState = CursorLockMode.None; }
    }

    public static class Application
    {
        /// <summary>Set by Quit: tells the host that the game quit.</summary>
        public static bool quitRequested;
        public static void Quit() => quitRequested = true;
    }

    public static class Debug
    {
        /// <summary>
        /// This writes to standard output rather than to Unity's console or log file.
        /// </summary>
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    /// <summary>Kept in a small file under the user's application-data folder, so values survive a restart.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;
        static string FilePath => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData, Environment.SpecialFolderOption.Create), "Program", "PlayerPrefs.txt");
        static Dictionary<string, string> Values => values ??= File.Exists(FilePath)
            ? File.ReadAllLines(FilePath).Select(l => l.Split('\t')).Where(p => p.Length == 2)
                .ToDictionary(p => Uri.UnescapeDataString(p[0]), p => Uri.UnescapeDataString(p[1]))
            : new Dictionary<string, string>();

        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out var v) && int.TryParse(v, out var i) ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) => Values.TryGetValue(key, out var v) && float.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out var f) ? f : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Values.TryGetValue(key, out var v) ? v : defaultValue;
        public static void SetInt(string key, int value) => Values[key] = value.ToString(CultureInfo.InvariantCulture);
        public static void SetFloat(string key, float value) => Values[key] = value.ToString("R", CultureInfo.InvariantCulture);
        public static void SetString(string key, string value) => Values[key] = value;
        public static void DeleteAll() { Values.Clear(); Save(); }
        public static void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            File.WriteAllLines(FilePath, Values.Select(p => Uri.EscapeDataString(p.Key) + "\t" + Uri.EscapeDataString(p.Value)));
        }
        /// <summary>Forgets what was read, as a restart does; the next read takes the file again.</summary>
        internal static void Reset() => values = null;
    }
}

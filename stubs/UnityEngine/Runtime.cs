// Stand-in for the Unity engine's runtime services (UnityEngine): Time, Application, Input,
// Debug, PlayerPrefs, Screen, Resources, and the immediate-mode GUI, Gizmos and Handheld, which
// draw and play nothing here. Input and the data path are set by the host.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        static float scaledDelta, scale = 1f;
        internal static bool inFixedStep;
        public static float time { get; private set; }
        public static float deltaTime => inFixedStep ? fixedDeltaTime : scaledDelta;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        internal static int frameCount { get; private set; }
        public static float timeScale { get => scale; set => scale = Mathf.Max(0f, value); }

        internal static void BeginFrame(float dt)
        {
            scaledDelta = dt * scale;
            time += scaledDelta;
            frameCount++;
        }

        internal static void Reset()
        {
            scaledDelta = 0; scale = 1f; time = 0; frameCount = 0; fixedDeltaTime = 0.02f; inFixedStep = false;
        }
    }

    public static class Application
    {
        public static int loadedLevel { get; internal set; } = -1;
        public static string loadedLevelName { get; internal set; } = "";
        /// <summary>The folder for saves; the host sets it.</summary>
        public static string persistentDataPath { get; set; } = ".";
        public static int targetFrameRate { get; set; } = -1;

        public static void LoadLevel(int index) => Engine.RequestLoad(index, false);
        public static void LoadLevel(string name) => Engine.RequestLoad(name, false);
        public static AsyncOperation LoadLevelAsync(int index) => Engine.RequestLoad(index, true);
        public static AsyncOperation LoadLevelAsync(string name) => Engine.RequestLoad(name, true);
        /// <summary>
        /// Only logs the address; Unity opens it in the system browser.
        /// </summary>
        public static void OpenURL(string url) => Debug.Log("OpenURL " + url);
        public static void Quit()
        {
            Debug.Log("Quit");
            Engine.QuitRequested = true;
        }
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow,
        RightShift = 303, LeftShift, RightControl, LeftControl,
        Mouse0 = 323, Mouse1, Mouse2
    }

    public struct Touch
    {
        public Vector2 position;
    }

    /// <summary>Keys, buttons, axes, mouse and touches; the host sets them before a frame.</summary>
    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        static readonly List<Touch> touchList = new List<Touch>();
        public static Vector3 mousePosition { get; set; }

        /// <summary>Host: presses (true) or releases (false) a key; down/up hold for the next frame.</summary>
        public static void SetKey(KeyCode key, bool pressed)
        {
            if (pressed && held.Add(key)) down.Add(key);
            if (!pressed && held.Remove(key)) up.Add(key);
        }
        public static void SetTouches(params Touch[] touches) { touchList.Clear(); touchList.AddRange(touches); }

        internal static void EndFrame() { down.Clear(); up.Clear(); GUI.clicked = null; }
        internal static void Reset() { held.Clear(); down.Clear(); up.Clear(); touchList.Clear(); mousePosition = Vector3.zero; }

        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetKeyUp(KeyCode key) => up.Contains(key);
        public static bool GetMouseButtonDown(int button) => GetKeyDown(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonUp(int button) => GetKeyUp(KeyCode.Mouse0 + button);

        // The engine's default buttons and axes.
        static KeyCode[] ButtonKeys(string name)
        {
            switch (name)
            {
                case "Jump": return new[] { KeyCode.Space };
                case "Fire1": return new[] { KeyCode.LeftControl, KeyCode.Mouse0 };
                case "Submit": return new[] { KeyCode.Return };
                case "Cancel": return new[] { KeyCode.Escape };
                default: return new KeyCode[0];
            }
        }
        public static bool GetButtonDown(string name) => ButtonKeys(name).Any(GetKeyDown);
        /// <summary>
        /// The axis jumps straight to -1, 0 or 1 from the keys; Unity's default axes ease toward
        /// the target by their sensitivity and gravity and also read joysticks.
        /// </summary>
        public static float GetAxis(string name)
        {
            switch (name)
            {
                case "Horizontal": return (GetKey(KeyCode.RightArrow) || GetKey(KeyCode.D) ? 1 : 0) - (GetKey(KeyCode.LeftArrow) || GetKey(KeyCode.A) ? 1 : 0);
                case "Vertical": return (GetKey(KeyCode.UpArrow) || GetKey(KeyCode.W) ? 1 : 0) - (GetKey(KeyCode.DownArrow) || GetKey(KeyCode.S) ? 1 : 0);
                default: return 0;
            }
        }
        public static int touchCount => touchList.Count;
    }

    public static class Debug
    {
        /// <summary>Errors and exceptions logged so far; a host or test may read and clear it.</summary>
        public static readonly List<string> errors = new List<string>();
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message)
        {
            errors.Add(message?.ToString());
            Console.WriteLine("Error: " + message);
        }
        public static void LogException(Exception e) => LogError(e.ToString());
        public static void DrawLine(Vector3 start, Vector3 end) { }
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Values live only in memory for the run; Unity writes PlayerPrefs to disk so they persist
        /// between sessions.
        /// </summary>
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        public static void SetInt(string key, int value) => values[key] = value;
        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        public static void DeleteAll() => values.Clear();
    }

    public static class Screen
    {
        public static int width { get; set; } = 1280;
        public static int height { get; set; } = 720;
    }

    public static class Resources
    {
        public static T[] FindObjectsOfTypeAll<T>() where T : Object => Engine.Find(typeof(T), true).Cast<T>().ToArray();
        public static Object[] FindObjectsOfTypeAll(Type type) => Engine.Find(type, true).ToArray();
    }

    /// <summary>The immediate-mode GUI: nothing is drawn; a button reports a click the host made on its text.</summary>
    public static class GUI
    {
        /// <summary>Host: the text of the GUI button clicked in the next frame.</summary>
        public static string clicked;
        public static bool Button(Rect position, string text) => clicked != null && clicked == text;
        public static void Label(Rect position, string text) { }
    }

    public static class Gizmos
    {
        public static Color color { get; set; }
        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawSphere(Vector3 center, float radius) { }
        public static void DrawWireSphere(Vector3 center, float radius) { }
        public static void DrawWireCube(Vector3 center, Vector3 size) { }
    }

    public enum FullScreenMovieControlMode { Full, Minimal, CancelOnInput, Hidden }

    public static class Handheld
    {
        /// <summary>There is no device: the movie is logged, not played.</summary>
        public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode)
        {
            Debug.Log("PlayFullScreenMovie " + path);
            return true;
        }
    }
}

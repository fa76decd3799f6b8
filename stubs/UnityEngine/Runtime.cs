// Stand-in for the Unity engine: time, input, screen, log, camera, animator, renderers, audio, IMGUI,
// resources, player prefs and the application. Nothing is drawn or played: components hold their state.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Time
    {
        internal const float frameDelta = 1f / 60;
        public static float timeScale = 1;
        public static float deltaTime { get; internal set; }
        public static float fixedDeltaTime = 0.02f;
        public static double timeAsDouble { get; internal set; }
        public static float time => (float)timeAsDouble;
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
    }

    // The host sets the state; Down and Up hold only in the frame after the change.
    public static class Input
    {
        public static Vector3 mousePosition { get; set; }
        static readonly HashSet<string> held = new HashSet<string>(), down = new HashSet<string>(), up = new HashSet<string>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static readonly List<Touch> touches = new List<Touch>();

        public static void SetMouseButton(int button, bool isDown) => SetButton("mouse" + button, isDown);

        public static void SetButton(string name, bool isDown)
        {
            if (isDown == held.Contains(name)) return;
            if (isDown) { held.Add(name); down.Add(name); }
            else { held.Remove(name); up.Add(name); }
        }

        public static void SetAxis(string name, float value) => axes[name] = value;
        public static void BeginTouch(Vector2 position) => touches.Add(new Touch { position = position, phase = TouchPhase.Began });

        public static bool GetMouseButtonDown(int button) => down.Contains("mouse" + button);
        public static bool GetMouseButtonUp(int button) => up.Contains("mouse" + button);
        public static bool GetButton(string name) => held.Contains(name);
        public static bool GetButtonDown(string name) => down.Contains(name);
        public static bool GetButtonUp(string name) => up.Contains(name);
        public static float GetAxis(string name) => axes.TryGetValue(name, out var v) ? v : 0;
        public static int touchCount => touches.Count;
        public static Touch GetTouch(int index) => touches[index];

        internal static void EndFrame()
        {
            down.Clear();
            up.Clear();
            touches.Clear();
        }

        internal static void Reset()
        {
            EndFrame();
            held.Clear();
            axes.Clear();
            mousePosition = Vector3.zero;
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1280 by 720, whereas Unity reports the real window or screen size.
        /// </summary>
        public static int width => 1280;
        public static int height => 720;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine(message);
    }

    public static class Application
    {
        public static void Quit() => Host.QuitRequested = true;

        [Obsolete("Use SceneManager.LoadScene")]
        public static void LoadLevel(string name) => SceneManager.LoadSceneAsync(name);
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;

        public static Camera main => FindObjectsOfType<Camera>().FirstOrDefault(c => c.tag == "MainCamera" && c.enabled);

        // An orthographic camera centred on its position.
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            // Always orthographic and unrotated, unlike Unity, which follows the camera's
            // projection and rotation.
            float unit = orthographicSize * 2 / Screen.height;
            var c = transform.position;
            return new Vector3(c.x + (p.x - Screen.width / 2f) * unit, c.y + (p.y - Screen.height / 2f) * unit, c.z + p.z);
        }
    }

    public class Animator : Behaviour
    {
        public Dictionary<string, object> parameters = new Dictionary<string, object>();

        public void SetBool(string name, bool value) => parameters[name] = value;
        public bool GetBool(string name) => parameters.TryGetValue(name, out var v) && v is bool b && b;
        public void SetFloat(string name, float value) => parameters[name] = value;
        /// <summary>
        /// The trigger stays true, whereas Unity clears a trigger once a transition consumes it.
        /// </summary>
        public void SetTrigger(string name) => parameters[name] = true;
        /// <summary>
        /// Empty here: no state changes, unlike Unity's Animator.Play.
        /// </summary>
        public void Play(int stateNameHash, int layer = -1, float normalizedTime = 0) { }
    }

    public class Sprite : Object { }
    public class AudioClip : Object { }
    public class GUISkin : Object { }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = Color.white;
        public bool enabled = true;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public int playCount;
        public void Play() { playCount++; }
    }

    public class Light : Behaviour { }

    // IMGUI: a button returns true in the OnGUI pass after the host clicks its label; a text field returns
    // what the host typed for the label drawn before it.
    public static class GUI
    {
        public static GUISkin skin;
        static readonly HashSet<string> clicks = new HashSet<string>();
        static readonly Dictionary<string, string> typed = new Dictionary<string, string>();
        internal static string lastLabel;

        public static void HostClick(string label) => clicks.Add(label.Trim());
        public static void HostType(string label, string text) => typed[label.Trim()] = text;

        /// <summary>
        /// The rectangle is ignored and only the label counts, so every button with a clicked label
        /// returns true.
        /// </summary>
        public static bool Button(Rect position, string text) => clicks.Contains(text.Trim());

        internal static string TextFor(string text) =>
            lastLabel != null && typed.TryGetValue(lastLabel, out var t) ? t : text;

        internal static void EndPass()
        {
            clicks.Clear();
            typed.Clear();
            lastLabel = null;
        }

        internal static void Reset() { EndPass(); skin = null; }
    }

    public static class GUILayout
    {
        public static void Space(float pixels) { }
        public static void Label(string text) => GUI.lastLabel = text.Trim();
        public static string TextField(string text) => GUI.TextFor(text);
        public static bool Button(string text) => GUI.Button(default, text);
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> registered = new Dictionary<string, Object>();
        public static void Register(string path, Object obj) => registered[path] = obj;
        /// <summary>
        /// Only objects the host registered are found, not assets in Resources folders as in Unity.
        /// </summary>
        public static Object Load(string path) => registered.TryGetValue(path, out var o) ? o : null;
    }

    // Kept in memory; Save writes them to FilePath, which the next start reads back.
    public static class PlayerPrefs
    {
        static Dictionary<string, string> prefs;
        static string filePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "unity-prefs.txt");

        public static string FilePath
        {
            get => filePath;
            set { filePath = value; prefs = null; }
        }

        static Dictionary<string, string> Prefs
        {
            get
            {
                if (prefs != null) return prefs;
                prefs = new Dictionary<string, string>();
                if (File.Exists(filePath))
                    foreach (var line in File.ReadAllLines(filePath))
                    {
                        var kv = line.Split('\t');
                        if (kv.Length == 2) prefs[Unescape(kv[0])] = Unescape(kv[1]);
                    }
                return prefs;
            }
        }

        static string Escape(string s) => s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n");
        static string Unescape(string s) => s.Replace("\\n", "\n").Replace("\\t", "\t").Replace("\\\\", "\\");

        public static bool HasKey(string key) => Prefs.ContainsKey(key);
        public static void SetString(string key, string value) => Prefs[key] = value;
        public static string GetString(string key, string defaultValue = "") => Prefs.TryGetValue(key, out var v) ? v : defaultValue;
        public static void SetInt(string key, int value) => SetString(key, value.ToString());
        public static int GetInt(string key, int defaultValue = 0) => int.TryParse(GetString(key), out var v) ? v : defaultValue;

        public static void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(filePath)));
            File.WriteAllLines(filePath, Prefs.Select(p => Escape(p.Key) + "\t" + Escape(p.Value)));
        }
    }
}

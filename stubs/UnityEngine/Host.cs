// Stand-in for Unity: Application, Debug, Input, Screen, Camera, PlayerPrefs and Resources. The
// host (example program or tests) presses keys, sets the screen and names the prefs file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Backs the static services that scripts call with plain state the host sets; Engine clears
    /// input at the end of each frame, and prefs are ints kept in a text file with one key per
    /// line.
    /// </summary>
    public static class Application
    {
        public static int loadedLevel { get; internal set; } = -1;
        public static string loadedLevelName { get; internal set; } = "";
        public static string dataPath { get; set; } = Path.Combine(Directory.GetCurrentDirectory(), "Assets");

        /// <summary>Takes effect at the end of the frame.</summary>
        public static void LoadLevel(string name) { Engine.SceneIndex(name); Engine.pendingLoad = name; }
        public static void LoadLevel(int index) { Engine.pendingLoad = index; }
        public static void OpenURL(string url) { Console.WriteLine("[url] " + url); }
        public static void Quit() { Console.WriteLine("[app] quit"); Engine.QuitRequested = true; }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
    }

    public enum KeyCode { None, Escape, Space, Return, LeftArrow, RightArrow, UpArrow, DownArrow, F12 }
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>(), held = new HashSet<KeyCode>();
        static readonly List<Touch> touches = new List<Touch>();
        static bool clicked;

        public static bool GetKeyDown(KeyCode key) { return pressed.Contains(key); }
        public static bool GetKey(KeyCode key) { return pressed.Contains(key) || held.Contains(key); }
        public static bool GetMouseButtonDown(int button) { return button == 0 && clicked; }
        public static int touchCount { get { return touches.Count; } }
        public static Touch GetTouch(int index) { return touches[index]; }

        // host: each lasts for the next frame only, except a held key.
        public static void PressKey(KeyCode key) { pressed.Add(key); }
        public static void HoldKey(KeyCode key) { held.Add(key); }
        public static void ReleaseKey(KeyCode key) { held.Remove(key); }
        public static void Click() { clicked = true; }
        public static void AddTouch(Vector2 position, TouchPhase phase) { touches.Add(new Touch { position = position, phase = phase }); }

        internal static void EndFrame() { pressed.Clear(); touches.Clear(); clicked = false; }
    }

    public static class Screen
    {
        /// <summary>
        /// These are fixed defaults the host may change, where Unity reports the real display.
        /// </summary>
        public static int width { get; set; } = 540;
        public static int height { get; set; } = 960;
        public static float dpi { get; set; } = 160;
    }

    public class Camera : Behaviour
    {
        public bool orthographic = true;
        public float orthographicSize = 5;

        public static Camera main
        {
            get
            {
                GameObject go = Engine.SceneObjects().FirstOrDefault(g => g.tag == "MainCamera" && g.activeInHierarchy && g.GetComponent<Camera>());
                return go ? go.GetComponent<Camera>() : null;
            }
        }

        public float aspect { get { return (float)Screen.width / Screen.height; } }

        /// <summary>Orthographic view: the screen spans 2 x orthographicSize in height around the camera.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x / Screen.width * 2 - 1) * orthographicSize * aspect,
                c.y + (p.y / Screen.height * 2 - 1) * orthographicSize, c.z + p.z);
        }
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, int> values = new Dictionary<string, int>();
        static string _file;

        /// <summary>host: the file the prefs live in; setting it loads what is there.</summary>
        public static string FilePath
        {
            get { return _file; }
            set
            {
                _file = value;
                values.Clear();
                if (File.Exists(value))
                    foreach (string line in File.ReadAllLines(value))
                    {
                        string[] kv = line.Split('=');
                        if (kv.Length == 2) values[kv[0]] = int.Parse(kv[1]);
                    }
            }
        }

        public static bool HasKey(string key) { return values.ContainsKey(key); }
        public static int GetInt(string key) { return values.TryGetValue(key, out int v) ? v : 0; }
        public static void SetInt(string key, int value)
        {
            values[key] = value;
            // Every SetInt rewrites the whole file at once, where Unity writes to disk on Save or
            // quit; only int values exist here.
            if (_file != null) File.WriteAllLines(_file, values.Select(kv => kv.Key + "=" + kv.Value));
        }
    }

    public static class Resources
    {
        /// <summary>Every live object of the type: inactive ones and prefabs too.</summary>
        public static Object[] FindObjectsOfTypeAll(Type type)
        {
            List<Object> found = new List<Object>();
            foreach (GameObject go in Engine.objects.Where(g => !g.destroyed).ToList())
            {
                if (type.IsInstanceOfType(go)) found.Add(go);
                else found.AddRange(go.components.Where(c => !c.destroyed && type.IsInstanceOfType(c)));
            }
            return found.ToArray();
        }
        public static T[] FindObjectsOfTypeAll<T>() where T : Object { return FindObjectsOfTypeAll(typeof(T)).Cast<T>().ToArray(); }
    }
}

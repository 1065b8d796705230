// Stand-in for Unity's engine (UnityEngine), not Unity itself: MonoBehaviour with its coroutines and
// invokes, input, IMGUI, time, levels and PlayerPrefs, and Engine, the frame loop that the host
// (example/ and tests/) runs in place of the player's build.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        /// <summary>
        /// Returns nothing here, whereas Unity returns a Coroutine.
        /// </summary>
        public void StartCoroutine(IEnumerator routine) => Engine.Start(this, routine, null, false);

        public void StartCoroutine(string methodName) => Engine.Start(this, (IEnumerator)Call(methodName), methodName, false);

        public void StopCoroutine(string methodName) => Engine.Stop(this, methodName, false);

        public void InvokeRepeating(string methodName, float time, float repeatRate) => Engine.Start(this, Repeat(methodName, time, repeatRate), methodName, true);

        public void CancelInvoke() => Engine.Stop(this, null, true);

        private IEnumerator Repeat(string methodName, float time, float repeatRate)
        {
            yield return new WaitForSeconds(time);
            while (true)
            {
                Call(methodName);
                yield return new WaitForSeconds(repeatRate);
            }
        }

        // Unity finds its messages by name, private ones too.
        internal object Call(string methodName) => GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes)?.Invoke(this, null);

        internal override Component CopyTo(GameObject owner)
        {
            MonoBehaviour copy = (MonoBehaviour)base.CopyTo(owner);
            copy.started = false;
            return copy;
        }
    }

    // The frame loop and the input of one frame, driven by the host.
    public static class Engine
    {
        public const float step = 0.02f;

        public static List<GameObject> objects = new List<GameObject>();

        // Sounds, animations, screenshots and levels, in the order the game asked for them.
        public static List<string> events = new List<string>();

        // What the IMGUI drew in the last frame.
        public static List<string> gui = new List<string>();

        public static string[] levels = new string[0];

        public static string level;

        public static Action<string> loader;

        public static GameObject pointer;

        public static KeyCode? key;

        public static string button;

        public static string guiPress;

        public static float? slide;

        internal static string pendingLevel;

        private static double time;

        private static List<Routine> routines = new List<Routine>();

        private class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public string name;
            public bool invoke;
            public bool done;
            public double at;
        }

        public static void NewScene(string name)
        {
            objects = new List<GameObject>();
            routines.Clear();
            level = name;
        }

        public static void Add(GameObject gameObject)
        {
            objects.Add(gameObject);
            foreach (Transform child in gameObject.transform.children)
            {
                Add(child.gameObject);
            }
        }

        public static void Run(float seconds)
        {
            for (int i = 0; i < Math.Round(seconds / step); i++)
            {
                Frame();
            }
        }

        public static void Frame()
        {
            Time.deltaTime = step * Time.timeScale;
            time += Time.deltaTime;
            gui.Clear();
            Send(null);
            // Called once per Frame here, whereas Unity can run FixedUpdate zero or several times
            // per rendered frame.
            Send("FixedUpdate");
            Send("Update");
            foreach (Routine routine in routines.ToArray())
            {
                if (time + 1e-6 >= routine.at)
                {
                    Step(routine);
                }
            }
            routines.RemoveAll(r => r.done);
            Send("OnGUI");
            pointer = null;
            key = null;
            button = null;
            guiPress = null;
            slide = null;
            if (pendingLevel != null)
            {
                string name = pendingLevel;
                pendingLevel = null;
                events.Add("level " + name);
                loader(name);
            }
        }

        // Start once before a behaviour's first message, then the message itself.
        private static void Send(string message)
        {
            foreach (GameObject gameObject in objects.ToArray())
            {
                foreach (Component component in gameObject.components.ToArray())
                {
                    if (component is MonoBehaviour behaviour && behaviour.enabled && gameObject.activeInHierarchy)
                    {
                        if (!behaviour.started)
                        {
                            behaviour.started = true;
                            behaviour.Call("Start");
                        }
                        if (message != null)
                        {
                            behaviour.Call(message);
                        }
                    }
                }
            }
        }

        internal static void Start(MonoBehaviour owner, IEnumerator body, string name, bool invoke)
        {
            Routine routine = new Routine { owner = owner, body = body, name = name, invoke = invoke };
            routines.Add(routine);
            Step(routine);
        }

        internal static void Stop(MonoBehaviour owner, string name, bool invoke)
        {
            foreach (Routine routine in routines)
            {
                if (routine.owner == owner && routine.invoke == invoke && (name == null || routine.name == name))
                {
                    routine.done = true;
                }
            }
        }

        private static void Step(Routine routine)
        {
            if (routine.done || !routine.body.MoveNext())
            {
                routine.done = true;
                return;
            }
            routine.at = time + (routine.body.Current is WaitForSeconds wait ? wait.seconds : 0f);
        }
    }

    public enum KeyCode
    {
        Escape = 27
    }

    public static class Input
    {
        /// <summary>
        /// Always zero here, whereas Unity reports the real pointer position.
        /// </summary>
        public static Vector3 mousePosition => Vector3.zero;

        /// <summary>
        /// True only in a frame where that key was sent. Unity reports true for every frame the key
        /// is held.
        /// </summary>
        public static bool GetKey(KeyCode key) => Engine.key == key;

        public static bool GetButtonDown(string buttonName) => Engine.button == buttonName;

        public static bool GetMouseButtonDown(int button) => button == 0 && Engine.pointer != null;
    }

    public static class GUI
    {
        public static void Label(Rect position, string text) => Engine.gui.Add(text);

        public static bool Button(Rect position, string text)
        {
            Engine.gui.Add("[" + text + "]");
            return Engine.guiPress == text;
        }

        public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue)
        {
            value = Math.Clamp(Engine.slide ?? value, leftValue, rightValue);
            Engine.gui.Add("slider " + value);
            return value;
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1280 by 720 here, whereas Unity reports the actual window size.
        /// </summary>
        public static int width = 1280;

        public static int height = 720;
    }

    public static class Time
    {
        public static float deltaTime;

        public static float timeScale = 1f;

        public static float fixedDeltaTime = 0.02f;
    }

    public enum RuntimePlatform
    {
        LinuxPlayer = 13,
        Android = 11
    }

    public static class Application
    {
        public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;

        public static int targetFrameRate;

        public static string persistentDataPath = ".";

        public static int loadedLevel => Array.IndexOf(Engine.levels, Engine.level);

        public static void LoadLevel(string name) => Engine.pendingLevel = name;

        public static void LoadLevel(int index) => LoadLevel(Engine.levels[index]);

        /// <summary>
        /// Records an event instead of writing an image file, as Unity does.
        /// </summary>
        public static void CaptureScreenshot(string filename) => Engine.events.Add("screenshot " + filename);
    }

    public static class QualitySettings
    {
        private static int level = 1;

        public static int GetQualityLevel() => level;

        public static void SetQualityLevel(int index) => level = index;
    }

    // Kept in memory for the run.
    public static class PlayerPrefs
    {
        private static Dictionary<string, object> prefs = new Dictionary<string, object>();

        public static int GetInt(string key) => prefs.TryGetValue(key, out object value) ? (int)value : 0;

        public static void SetInt(string key, int value) => prefs[key] = value;

        public static float GetFloat(string key) => prefs.TryGetValue(key, out object value) ? (float)value : 0f;

        public static void SetFloat(string key, float value) => prefs[key] = value;

        public static string GetString(string key) => prefs.TryGetValue(key, out object value) ? (string)value : "";

        public static void SetString(string key, string value) => prefs[key] = value;

        public static void DeleteAll() => prefs.Clear();
    }
}

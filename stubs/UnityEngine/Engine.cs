/*
 * Stand-in for the Unity engine's API, not the engine itself: the frame loop that the Unity player
 * runs (Engine, which the stand-in player drives), and the static services Time, Input, Screen,
 * Application, Debug, PlayerPrefs, Random and Resources.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// The loop the Unity player runs: the scene's objects, the behaviours' lifecycle by name, and
    /// the coroutines. Not part of Unity's API; the stand-in player calls it.
    /// </summary>
    public static class Engine
    {
        internal static readonly List<GameObject> s_Objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        internal static int s_FrameCount;
        private static float s_FixedTime;
        private static readonly Dictionary<(Type, string), MethodInfo> s_Methods = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>
        /// Every object of the scene, depth first, roots in the order they were made; prefabs that
        /// are registered as assets are not part of it.
        /// </summary>
        public static IEnumerable<GameObject> Hierarchy()
        {
            foreach (GameObject root in s_Objects.ToArray())
            {
                if (root.transform.parent == null && !root.m_IsAsset)
                {
                    foreach (GameObject obj in Walk(root.transform))
                    {
                        yield return obj;
                    }
                }
            }
        }

        private static IEnumerable<GameObject> Walk(Transform transform)
        {
            yield return transform.gameObject;
            for (int i = 0; i < transform.childCount; i++)
            {
                foreach (GameObject obj in Walk(transform.GetChild(i)))
                {
                    yield return obj;
                }
            }
        }

        /// <summary>
        /// Calls Awake on each behaviour of an active object that has not had it.
        /// </summary>
        public static void Awake()
        {
            for (int i = 0; i < s_Behaviours.Count; i++)
            {
                MonoBehaviour behaviour = s_Behaviours[i];
                if (!behaviour.m_Awoken && IsLive(behaviour))
                {
                    behaviour.m_Awoken = true;
                    Call(behaviour, "Awake");
                }
            }
        }

        /// <summary>
        /// Calls Start on each awoken, enabled behaviour that has not had it.
        /// </summary>
        public static void Start()
        {
            for (int i = 0; i < s_Behaviours.Count; i++)
            {
                MonoBehaviour behaviour = s_Behaviours[i];
                if (behaviour.m_Awoken && !behaviour.m_Started && behaviour.enabled && IsLive(behaviour))
                {
                    behaviour.m_Started = true;
                    Call(behaviour, "Start");
                }
            }
        }

        /// <summary>
        /// One frame: Awake and Start where due, FixedUpdate for each fixed step of 0.02 s that the
        /// game time has passed, Update, the coroutines that are due, LateUpdate; then this frame's
        /// input is cleared.
        /// </summary>
        public static void Frame(float deltaTime)
        {
            s_FrameCount++;
            Time.s_DeltaTime = deltaTime;
            Time.s_Time += deltaTime;
            Awake();
            Start();
            Time.s_InFixed = true;
            while (s_FixedTime + Time.fixedDeltaTime <= Time.s_Time + 0.0001f)
            {
                s_FixedTime += Time.fixedDeltaTime;
                CallAll("FixedUpdate");
            }
            Time.s_InFixed = false;
            CallAll("Update");
            foreach (Coroutine coroutine in s_Coroutines.ToArray())
            {
                if (!coroutine.m_Done && IsLive(coroutine.m_Owner) && coroutine.IsReady())
                {
                    coroutine.Step();
                }
            }
            s_Coroutines.RemoveAll(coroutine => coroutine.m_Done);
            CallAll("LateUpdate");
            Input.s_Touch = null;
        }

        /// <summary>
        /// OnDestroy on every behaviour, as when the application quits.
        /// </summary>
        public static void Quit()
        {
            foreach (MonoBehaviour behaviour in s_Behaviours.ToArray())
            {
                if (behaviour.m_Awoken && !behaviour.gameObject.m_IsAsset)
                {
                    Call(behaviour, "OnDestroy");
                }
            }
        }

        /// <summary>
        /// Forgets the scene, the time, the input, the log listeners, the assets and the saved
        /// prefs, as a new start of the player would.
        /// </summary>
        public static void Reset()
        {
            s_Objects.Clear();
            s_Behaviours.Clear();
            s_Coroutines.Clear();
            s_FrameCount = 0;
            s_FixedTime = 0;
            Time.s_Time = 0;
            Input.s_Touch = null;
            Application.ClearListeners();
            Resources.s_Assets.Clear();
            PlayerPrefs.s_Values = null;
        }

        private static bool IsLive(MonoBehaviour behaviour)
        {
            return behaviour.enabled && !behaviour.gameObject.m_IsAsset && behaviour.gameObject.activeInHierarchy;
        }

        private static void CallAll(string method)
        {
            for (int i = 0; i < s_Behaviours.Count; i++)
            {
                MonoBehaviour behaviour = s_Behaviours[i];
                if (behaviour.m_Started && IsLive(behaviour))
                {
                    Call(behaviour, method);
                }
            }
        }

        private static void Call(MonoBehaviour behaviour, string method)
        {
            (Type, string) key = (behaviour.GetType(), method);
            if (!s_Methods.TryGetValue(key, out MethodInfo info))
            {
                info = key.Item1.GetMethod(method, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, Type.EmptyTypes, null);
                s_Methods[key] = info;
            }
            if (info != null)
            {
                Invoke(behaviour, info, null);
            }
        }

        /// <summary>
        /// Calls a behaviour's method; an exception is logged and the frame goes on, as in Unity.
        /// </summary>
        internal static void Invoke(object target, MethodInfo method, object[] args)
        {
            try
            {
                method.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }
    }

    public static class Time
    {
        internal static float s_Time;
        internal static float s_DeltaTime;
        internal static bool s_InFixed;

        public const float fixedDeltaTime = 0.02f;

        public static float time
        {
            get { return s_Time; }
        }

        /// <summary>
        /// The frame's time step; inside FixedUpdate, the fixed step.
        /// </summary>
        public static float deltaTime
        {
            get { return s_InFixed ? fixedDeltaTime : s_DeltaTime; }
        }
    }

    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled,
    }

    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
    }

    /// <summary>
    /// The frame's input, fed by the player: one touch, which is also the left mouse button.
    /// </summary>
    public static class Input
    {
        internal static Touch? s_Touch;

        /// <summary>
        /// A touch that begins at this screen point in the next frame (not Unity's API; the
        /// player's tap).
        /// </summary>
        public static void Tap(Vector2 position)
        {
            s_Touch = new Touch { position = position, phase = TouchPhase.Began };
        }

        public static int touchCount
        {
            get { return s_Touch.HasValue ? 1 : 0; }
        }

        public static Vector3 mousePosition
        {
            get { return s_Touch.HasValue ? s_Touch.Value.position : Vector2.zero; }
        }

        public static Touch GetTouch(int index)
        {
            return s_Touch.Value;
        }

        public static bool GetMouseButtonDown(int button)
        {
            return button == 0 && s_Touch.HasValue;
        }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class Screen
    {
        public static int width = 1080;
        public static int height = 1920;
        public static int sleepTimeout;
    }

    public enum RuntimePlatform
    {
        Android = 11,
    }

    public enum LogType
    {
        Error,
        Assert,
        Warning,
        Log,
        Exception,
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceived;

        public static int targetFrameRate;

        /// <summary>
        /// The stand-in is a device: Android.
        /// </summary>
        public static RuntimePlatform platform
        {
            get { return RuntimePlatform.Android; }
        }

        internal static void Raise(string condition, string stackTrace, LogType type)
        {
            logMessageReceived?.Invoke(condition, stackTrace, type);
        }

        internal static void ClearListeners()
        {
            logMessageReceived = null;
        }
    }

    /// <summary>
    /// Writes each message to standard error and raises Application.logMessageReceived.
    /// </summary>
    public static class Debug
    {
        public static void Log(object message)
        {
            Write(LogType.Log, message + "", "");
        }

        public static void LogError(object message)
        {
            Write(LogType.Error, message + "", new System.Diagnostics.StackTrace(1).ToString());
        }

        public static void LogException(Exception exception)
        {
            Write(LogType.Exception, exception.GetType().Name + ": " + exception.Message, exception.StackTrace ?? "");
        }

        private static void Write(LogType type, string condition, string stackTrace)
        {
            Console.Error.WriteLine(type + ": " + condition);
            Application.Raise(condition, stackTrace, type);
        }
    }

    /// <summary>
    /// Saved ints, kept as key=value lines in the file that FilePath names.
    /// </summary>
    public static class PlayerPrefs
    {
        internal static Dictionary<string, int> s_Values;

        /// <summary>
        /// Where the prefs are kept (not Unity's API; the player sets it).
        /// </summary>
        public static string FilePath = "PlayerPrefs.txt";

        private static Dictionary<string, int> Values
        {
            get
            {
                if (s_Values == null)
                {
                    s_Values = new Dictionary<string, int>();
                    if (File.Exists(FilePath))
                    {
                        foreach (string line in File.ReadAllLines(FilePath))
                        {
                            string[] parts = line.Split('=');
                            if (parts.Length == 2 && int.TryParse(parts[1], NumberStyles.Integer, CultureInfo.InvariantCulture, out int value))
                            {
                                s_Values[parts[0].Trim()] = value;
                            }
                        }
                    }
                }
                return s_Values;
            }
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return Values.TryGetValue(key, out int value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Values[key] = value;
        }

        public static void Save()
        {
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, int> pair in Values)
            {
                lines.Add(pair.Key + "=" + pair.Value.ToString(CultureInfo.InvariantCulture));
            }
            File.WriteAllLines(FilePath, lines);
        }
    }

    public static class Random
    {
        private static System.Random s_Random = new System.Random();

        public static void InitState(int seed)
        {
            s_Random = new System.Random(seed);
        }

        /// <summary>
        /// An int from min up to, not including, max.
        /// </summary>
        public static int Range(int min, int max)
        {
            return s_Random.Next(min, max);
        }
    }

    /// <summary>
    /// The assets the player registers by path, and TextAssets read from Resources/&lt;path&gt;.bytes
    /// beside the program.
    /// </summary>
    public static class Resources
    {
        internal static readonly Dictionary<string, Object> s_Assets = new Dictionary<string, Object>();

        /// <summary>
        /// Makes an asset loadable by path (not Unity's API: the editor's part). A GameObject's
        /// hierarchy becomes a prefab, outside the scene.
        /// </summary>
        public static void Register(string path, Object asset)
        {
            if (asset is GameObject prefab)
            {
                MarkAsset(prefab.transform);
            }
            s_Assets[path] = asset;
        }

        private static void MarkAsset(Transform transform)
        {
            transform.gameObject.m_IsAsset = true;
            for (int i = 0; i < transform.childCount; i++)
            {
                MarkAsset(transform.GetChild(i));
            }
        }

        public static T Load<T>(string path) where T : Object
        {
            if (s_Assets.TryGetValue(path, out Object asset))
            {
                return asset as T;
            }
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".bytes");
            if (typeof(T).IsAssignableFrom(typeof(TextAsset)) && File.Exists(file))
            {
                return new TextAsset(File.ReadAllBytes(file)) { name = Path.GetFileName(path) } as T;
            }
            return null;
        }
    }
}

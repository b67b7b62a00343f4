// A stand-in for the Unity engine: the device's clock, screen, application, input, log and
// movie player. The screen is a fixed 1280x800 landscape, the frame time a fixed 1/60 s, and the
// platform Android; touches and keys are fed by the player program.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime
        {
            get { return 1f / 60f; }
        }

        internal static float time { get; private set; }

        internal static void Advance()
        {
            time += deltaTime;
        }

        internal static void Reset()
        {
            time = 0f;
        }
    }

    public enum ScreenOrientation
    {
        AutoRotation
    }

    public static class Screen
    {
        public static int width
        {
            get { return 1280; }
        }

        public static int height
        {
            get { return 800; }
        }

        public static ScreenOrientation orientation { get; set; }
        public static bool autorotateToPortrait { get; set; }
        public static bool autorotateToPortraitUpsideDown { get; set; }
        public static bool autorotateToLandscapeLeft { get; set; }
        public static bool autorotateToLandscapeRight { get; set; }
    }

    public enum RuntimePlatform
    {
        OSXEditor,
        OSXPlayer,
        WindowsPlayer,
        WindowsEditor,
        IPhonePlayer,
        Android
    }

    public static class Application
    {
        private static string s_persistentDataPath = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "game-data");

        public static RuntimePlatform platform
        {
            get { return RuntimePlatform.Android; }
        }

        /// <summary>The player's package folder (the stand-in of the Android package).</summary>
        public static string dataPath { get; } = AppContext.BaseDirectory.TrimEnd('/') + "/package";

        /// <summary>A writable folder, set by the player and by each test.</summary>
        public static string persistentDataPath
        {
            get
            {
                System.IO.Directory.CreateDirectory(s_persistentDataPath);
                return s_persistentDataPath;
            }
            set { s_persistentDataPath = value; }
        }

        public static string streamingAssetsPath
        {
            get { return "jar:file://" + dataPath + "!/assets"; }
        }

        public static int targetFrameRate { get; set; }

        /// <summary>The device would open a browser; the stand-in prints the address.</summary>
        public static void OpenURL(string url)
        {
            Console.WriteLine("OpenURL " + url);
        }

        public static void Quit()
        {
            EngineLoop.QuitRequested = true;
        }
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier
        {
            get { return Environment.MachineName; }
        }
    }

    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled
    }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public float deltaTime { get; set; }
        public int tapCount { get; set; }
        public TouchPhase phase { get; set; }
    }

    public enum KeyCode
    {
        Escape = 27,
        KeypadMinus = 269,
        KeypadPlus = 270
    }

    /// <summary>Touches and keys come from the player: each queued frame of input is seen for one frame.</summary>
    public static class Input
    {
        private static readonly Queue<Touch[]> s_touchFrames = new Queue<Touch[]>();
        private static readonly Queue<KeyCode> s_keys = new Queue<KeyCode>();
        private static Touch[] s_touches = new Touch[0];
        private static readonly HashSet<KeyCode> s_keysDown = new HashSet<KeyCode>();

        /// <summary>The player's finger: the touches of one coming frame.</summary>
        public static void QueueTouches(params Touch[] touches)
        {
            s_touchFrames.Enqueue(touches);
        }

        /// <summary>The player's key press, seen down for one coming frame.</summary>
        public static void QueueKey(KeyCode key)
        {
            s_keys.Enqueue(key);
        }

        internal static void BeginFrame()
        {
            s_touches = s_touchFrames.Count > 0 ? s_touchFrames.Dequeue() : new Touch[0];
            s_keysDown.Clear();
            if (s_keys.Count > 0)
            {
                s_keysDown.Add(s_keys.Dequeue());
            }
        }

        internal static void Clear()
        {
            s_touchFrames.Clear();
            s_keys.Clear();
            s_touches = new Touch[0];
            s_keysDown.Clear();
        }

        public static int touchCount
        {
            get { return s_touches.Length; }
        }

        public static Touch GetTouch(int index)
        {
            return s_touches[index];
        }

        public static Vector3 mousePosition
        {
            get { return s_touches.Length > 0 ? (Vector3)s_touches[0].position : Vector3.zero; }
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return s_keysDown.Contains(key);
        }

        public static bool GetKey(KeyCode key)
        {
            return s_keysDown.Contains(key);
        }

        /// <summary>A device with no mouse: no button is ever down.</summary>
        public static bool GetMouseButton(int button)
        {
            return false;
        }

        public static bool GetMouseButtonDown(int button)
        {
            return false;
        }

        public static bool GetMouseButtonUp(int button)
        {
            return false;
        }

        public static float GetAxis(string axisName)
        {
            return 0f;
        }
    }

    public static class Debug
    {
        /// <summary>Every error logged since the start, for the player and the tests to read.</summary>
        public static readonly List<string> Errors = new List<string>();

        public static void Log(object message)
        {
            Console.Error.WriteLine(message);
        }

        public static void LogWarning(object message)
        {
            Console.Error.WriteLine("Warning: " + message);
        }

        public static void LogError(object message)
        {
            Errors.Add(Convert.ToString(message));
            Console.Error.WriteLine("Error: " + message);
        }

        internal static void LogException(Exception exception)
        {
            LogError(exception.ToString());
        }
    }

    public enum FullScreenMovieControlMode
    {
        CancelOnInput
    }

    public enum FullScreenMovieScalingMode
    {
        AspectFit
    }

    /// <summary>The device's movie player: the stand-in shows nothing and returns at once.</summary>
    public static class Handheld
    {
        public static void PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode, FullScreenMovieScalingMode scalingMode)
        {
        }
    }
}

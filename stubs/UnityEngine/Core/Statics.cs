// Stand-in for Unity's static services: Time, Screen, Input, Application and Debug, driven by StandIn.Engine and Host.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using StandIn;

namespace UnityEngine
{
    public static class Time
    {
        private static double _time, _fixedTime, _unscaled;
        private static float _delta;
        private static bool _inFixed;

        public static float timeScale { get; set; } = 1f;

        public static float fixedDeltaTime { get; set; } = 0.02f;

        public static float deltaTime => _inFixed ? fixedDeltaTime : _delta;

        public static float time => (float)timeAsDouble;

        /// <summary>
        /// Unity measures real time since startup; this stub only adds up the frame lengths passed
        /// to Advance, so the value does not follow the wall clock.
        /// </summary>
        public static float realtimeSinceStartup => (float)_unscaled;

        public static int frameCount => Engine.FrameCount;

        internal static double timeAsDouble => _inFixed ? _fixedTime : _time;

        internal static void Advance(float frame)
        {
            _delta = frame * timeScale;
            _unscaled += frame;
            _time += _delta;
        }

        internal static bool FixedDue() => _fixedTime + fixedDeltaTime <= _time + 1e-6;

        internal static void StepFixed(bool inside)
        {
            _fixedTime += inside ? fixedDeltaTime : 0;
            _inFixed = inside;
        }

        internal static void Clear()
        {
            _time = _unscaled = _fixedTime = _delta = 0f;
            _inFixed = false;
            timeScale = 1f;
            fixedDeltaTime = 0.02f;
        }
    }

    public static class Screen
    {
        /// <summary>
        /// The screen is fixed at 1080 by 1920 pixels and 400 dpi in this stub, while Unity reports
        /// the real display.
        /// </summary>
        internal static int _width = 1080, _height = 1920;
        internal static float _dpi = 400f;

        public static int width => _width;

        public static int height => _height;

        public static float dpi => _dpi;
    }

    public static class Input
    {
        internal static HashSet<KeyCode> _nextUp = new HashSet<KeyCode>(), _up = new HashSet<KeyCode>();
        internal static Touch[] _nextTouches = new Touch[0], _touches = new Touch[0];
        internal static bool[] _nextMouse = new bool[3], _mouse = new bool[3];

        public static Vector3 mousePosition { get; internal set; }

        public static int touchCount => _touches.Length;

        public static Touch GetTouch(int index) => _touches[index];

        public static bool GetKeyUp(KeyCode key) => _up.Contains(key);

        /// <summary>
        /// Only button 0 is ever reported in this stub; Unity also reports the other mouse buttons,
        /// which here always give false.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && _mouse[0];

        public static bool GetMouseButton(int button) => button == 0 && _mouse[1];

        public static bool GetMouseButtonUp(int button) => button == 0 && _mouse[2];

        internal static void BeginFrame()
        {
            (_up, _touches, _mouse) = (_nextUp, _nextTouches, _nextMouse);
            (_nextUp, _nextTouches, _nextMouse) = (new HashSet<KeyCode>(), new Touch[0], new bool[3]);
        }

        internal static void EndFrame() => (_up, _touches, _mouse) = (new HashSet<KeyCode>(), new Touch[0], new bool[3]);

        internal static void Clear()
        {
            BeginFrame();
            EndFrame();
            mousePosition = Vector3.zero;
        }
    }

    public static class Application
    {
        internal static SystemLanguage _language;
        internal static NetworkReachability _reachability;

        /// <summary>
        /// Always Android in this stub, whatever the real platform is.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.Android;

        public static SystemLanguage systemLanguage => _language;

        public static NetworkReachability internetReachability => _reachability;

        public static string persistentDataPath => Environment.GetEnvironmentVariable("GAME_DATA_DIR") is string dir && dir != ""
            ? dir : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".game-data");

        /// <summary>
        /// No browser opens here; the URL is only recorded and printed.
        /// </summary>
        public static void OpenURL(string url)
        {
            Host.OpenedUrls.Add(url);
            Console.WriteLine("[Application.OpenURL] " + url);
        }

        /// <summary>
        /// The process keeps running; this only sets a flag and prints.
        /// </summary>
        public static void Quit()
        {
            Host.IsQuitting = true;
            Console.WriteLine("[Application.Quit]");
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(Text(message));

        public static void Log(object message, Object context) => Log(message);

        public static void LogWarning(object message) => Console.WriteLine("Warning: " + Text(message));

        public static void LogError(object message)
        {
            Host.Errors.Add(Text(message));
            Console.WriteLine("Error: " + Text(message));
        }

        public static void LogException(Exception exception) => LogError(exception);

        public static void LogFormat(string format, params object[] args) => Log(string.Format(CultureInfo.InvariantCulture, format, args));

        public static void LogWarningFormat(string format, params object[] args) =>
            LogWarning(string.Format(CultureInfo.InvariantCulture, format, args));

        /// <summary>
        /// Empty here, so nothing is drawn, unlike Unity's scene-view line.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir, Color color)
        {
        }

        private static string Text(object message) => message == null ? "Null" : Convert.ToString(message, CultureInfo.InvariantCulture);
    }
}

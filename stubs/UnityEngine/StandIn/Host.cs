// Stand-in for the device side of Unity: scenes in build order, the machine's language, input for the next frame, what blocks a tap, pause, and the screen dump.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace StandIn
{
    public static class Host
    {
        public static readonly List<string> OpenedUrls = new List<string>();
        public static readonly List<string> Errors = new List<string>();
        public static bool IsQuitting;

        public static SystemLanguage SystemLanguage { get => Application._language; set => Application._language = value; }

        public static NetworkReachability InternetReachability { get => Application._reachability; set => Application._reachability = value; }

        public static void SetScreen(int width, int height, float dpi) => (Screen._width, Screen._height, Screen._dpi) = (width, height, dpi);

        public static void RegisterScene(string name, Action build) => SceneManager.Registered.Add(new KeyValuePair<string, Action>(name, build));

        public static void StartGame() => SceneManager.LoadScene(0);

        public static void KeyUp(KeyCode key) => UnityEngine.Input._nextUp.Add(key);

        public static void Touches(params Touch[] touches) => UnityEngine.Input._nextTouches = touches;

        public static void Mouse(Vector3 pos, bool down, bool held, bool up)
        {
            UnityEngine.Input.mousePosition = pos;
            UnityEngine.Input._nextMouse = new[] { down, held, up };
        }

        public static void ApplicationPause(bool paused)
        {
            foreach (GameObject go in Engine.Live())
                go.SendMessage("OnApplicationPause", paused);
        }

        public static GameObject Find(string name) => Engine.Live().FirstOrDefault(go => go.name == name && go.activeInHierarchy);

        /// <summary>What stops a touch on the object, as Unity's UI cameras meet colliders: an enabled collider on or under a camera
        /// covers that camera's view, in front of all but the objects under the camera's root (a popup layer's own popups).</summary>
        public static GameObject Blocker(GameObject target) => Engine.Live().Where(go => go.activeInHierarchy)
            .SelectMany(go => go.GetComponents<Collider>()).Where(c => c.enabled).Select(c => (c, camera: c.GetComponentInParent<Camera>()))
            .FirstOrDefault(p => p.camera != null && !target.transform.IsChildOf(p.camera.transform.root)).c?.gameObject;

        public static string Dump()
        {
            var text = new StringBuilder();
            foreach (GameObject go in Engine.Live().Where(go => go.transform.parent == null))
                Dump(go, 0, text);
            foreach (string label in GUI._drawn)
                text.Append("GUI: ").AppendLine(label);
            return text.ToString();
        }

        private static void Dump(GameObject go, int depth, StringBuilder text)
        {
            if (!go.activeSelf)
                return;
            Vector3 p = go.transform.position;
            text.Append(' ', depth * 2).Append(go.name).Append(FormattableString.Invariant($" @{R(p.x)},{R(p.y)},{R(p.z)}"));
            foreach (Component c in go._components.Where(c => c is IVisible && (!(c is Behaviour b) || b.enabled)))
            {
                string seen = ((IVisible)c).Describe();
                if (seen != null)
                    text.Append(" [").Append(seen).Append(']');
            }
            text.AppendLine();
            foreach (Transform child in go.transform._children)
                Dump(child.gameObject, depth + 1, text);
        }

        // Rounded to a tenth, without "-0".
        private static float R(float v) => (float)Math.Round(v, 1) + 0f;

        internal static void Clear()
        {
            OpenedUrls.Clear();
            Errors.Clear();
            IsQuitting = false;
            // The machine's own language, as Unity reads it on a desktop: the UI culture (LANG on Linux); the scripts
            // parse and print numbers in the invariant culture, as on the Android player.
            SystemLanguage = Enum.TryParse(CultureInfo.CurrentUICulture.EnglishName.Split(" (")[0], out SystemLanguage language) ? language : SystemLanguage.Unknown;
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            InternetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            SetScreen(1080, 1920, 400f);
        }
    }
}

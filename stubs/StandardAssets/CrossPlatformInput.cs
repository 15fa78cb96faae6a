// Stand-in for Standard Assets' CrossPlatformInputManager: virtual buttons pressed by the host, virtual axes set by scripts.
using System.Collections.Generic;
using UnityEngine;

namespace UnityStandardAssets.CrossPlatformInput
{
    public static class CrossPlatformInputManager
    {
        private static readonly Dictionary<string, float> Axes = new Dictionary<string, float>();

        static CrossPlatformInputManager()
        {
            StandIn.Engine.Resetting += Axes.Clear;
        }

        /// <summary>True during the frame after the host pressed the button (StandIn.VirtualInput.Press).</summary>
        public static bool GetButtonUp(string name)
        {
            return StandIn.VirtualInput.ReleasedThisFrame(name);
        }

        public static void SetAxis(string name, float value)
        {
            Axes[name] = value;
        }

        public static float GetAxis(string name)
        {
            float value;
            return Axes.TryGetValue(name, out value) ? value : 0f;
        }

        public static void UnRegisterVirtualAxis(string name)
        {
            Axes.Remove(name);
        }
    }
}

namespace StandIn
{
    /// <summary>Host side of the virtual buttons.</summary>
    public static class VirtualInput
    {
        private static readonly Dictionary<string, int> Pressed = new Dictionary<string, int>();

        static VirtualInput()
        {
            Engine.Resetting += Pressed.Clear;
        }

        /// <summary>Presses and releases a virtual button: GetButtonUp(name) is true during the next frame.</summary>
        public static void Press(string name)
        {
            Pressed[name] = Time.frameCount + 1;
        }

        internal static bool ReleasedThisFrame(string name)
        {
            int frame;
            return Pressed.TryGetValue(name, out frame) && frame == Time.frameCount;
        }
    }
}

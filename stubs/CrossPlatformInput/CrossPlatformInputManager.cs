// Stand-in for Unity Sample Assets' CrossPlatformInputManager: virtual buttons and axes fed by on-screen controls.
using System.Collections.Generic;
using UnityEngine;

namespace UnitySampleAssets.CrossPlatformInput
{
    public static class CrossPlatformInputManager
    {
        class Button { public bool held; public int downFrame = -10, upFrame = -10; }

        static readonly Dictionary<string, Button> buttons = new Dictionary<string, Button>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        static CrossPlatformInputManager()
        {
            Engine.OnReset += () => { buttons.Clear(); axes.Clear(); };
        }

        static Button Get(string name)
        {
            if (!buttons.TryGetValue(name, out var b)) buttons[name] = b = new Button();
            return b;
        }

        public static void SetButtonDown(string name)
        {
            var b = Get(name);
            if (b.held) return;
            b.held = true;
            b.downFrame = Time.frameCount;
        }

        public static void SetButtonUp(string name)
        {
            var b = Get(name);
            if (!b.held) return;
            b.held = false;
            b.upFrame = Time.frameCount;
        }

        public static void SetAxis(string name, float value) { axes[name] = value; }
        public static void SetAxisPositive(string name) { SetAxis(name, 1f); }
        public static void SetAxisNegative(string name) { SetAxis(name, -1f); }
        public static void SetAxisZero(string name) { SetAxis(name, 0f); }

        /// <summary>
        /// Reads come only from values set through this class and never fall back to
        /// UnityEngine.Input, unlike the library's standalone mode, where GetAxis and GetButton
        /// pass through to Input.
        /// </summary>
        public static float GetAxis(string name) => axes.TryGetValue(name, out var v) ? v : 0f;

        public static bool GetButton(string name) => Get(name).held;
        // A press or release made during frame F (or after it, before the next) reads as such in frame F + 1.
        public static bool GetButtonDown(string name) => Get(name).downFrame == Time.frameCount - 1;
        public static bool GetButtonUp(string name) => Get(name).upFrame == Time.frameCount - 1;
    }
}

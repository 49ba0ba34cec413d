// Stand-in for UnityEngine.Input (device input): answers from key, button and axis state that the host
// or a test sets for the current frame through the public Set* stand-in methods.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        private static readonly HashSet<KeyCode> s_KeysDown = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> s_KeysUp = new HashSet<KeyCode>();
        private static readonly HashSet<string> s_ButtonsDown = new HashSet<string>();
        private static readonly Dictionary<string, float> s_Axes = new Dictionary<string, float>();

        public static bool GetKeyDown(KeyCode key)
        {
            return s_KeysDown.Contains(key);
        }

        public static bool GetKeyUp(KeyCode key)
        {
            return s_KeysUp.Contains(key);
        }

        public static bool GetButtonDown(string buttonName)
        {
            return s_ButtonsDown.Contains(buttonName);
        }

        public static float GetAxisRaw(string axisName)
        {
            float value;
            return s_Axes.TryGetValue(axisName, out value) ? value : 0f;
        }

        // Stand-in setters (not engine API): the key or button counts as pressed/released during the current frame.
        public static void SetKeyDown(KeyCode key)
        {
            s_KeysDown.Add(key);
        }

        public static void SetKeyUp(KeyCode key)
        {
            s_KeysUp.Add(key);
        }

        public static void SetButtonDown(string buttonName)
        {
            s_ButtonsDown.Add(buttonName);
        }

        // Stand-in setter (not engine API): the axis keeps this value until it is set again or the state is reset.
        public static void SetAxis(string axisName, float value)
        {
            s_Axes[axisName] = value;
        }

        // Called by the engine loop at the end of every frame: per-frame input and queued GUI clicks are over.
        internal static void EndFrame()
        {
            s_KeysDown.Clear();
            s_KeysUp.Clear();
            s_ButtonsDown.Clear();
            GUI.ClearClicks();
        }

        // Called by Engine.Reset(): forgets all input and puts the device, GUI and render settings back to their defaults.
        internal static void ResetState()
        {
            EndFrame();
            s_Axes.Clear();
            Screen.width = 1280;
            Screen.height = 720;
            SystemInfo.deviceType = DeviceType.Desktop;
            GUI.ResetState();
            RenderTexture.active = null;
            RenderSettings.ambientLight = new Color(0.2f, 0.2f, 0.2f, 1f);
        }
    }
}

// Stand-in for UnityEngine.Input (device input): answers from key, button, mouse and axis state that the
// host or a test sets for the current frame through the public Set* stand-in methods.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        private static readonly HashSet<KeyCode> s_KeysDown = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> s_KeysUp = new HashSet<KeyCode>();
        private static readonly HashSet<string> s_ButtonsDown = new HashSet<string>();
        private static readonly Dictionary<string, bool> s_ButtonsHeld = new Dictionary<string, bool>();
        private static readonly Dictionary<string, float> s_Axes = new Dictionary<string, float>();
        private static readonly HashSet<int> s_MouseButtonsDown = new HashSet<int>();
        private static readonly HashSet<int> s_MouseButtonsHeld = new HashSet<int>();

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

        public static bool GetButton(string buttonName)
        {
            bool held;
            return s_ButtonsHeld.TryGetValue(buttonName, out held) && held;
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

        // Stand-in setter (not engine API): the button stays held or released until it is set again or the state is reset.
        public static void SetButton(string buttonName, bool held)
        {
            s_ButtonsHeld[buttonName] = held;
        }

        // Stand-in setter (not engine API): the axis keeps this value until it is set again or the state is reset.
        public static void SetAxis(string axisName, float value)
        {
            s_Axes[axisName] = value;
        }

        public static Vector3 mousePosition { get; private set; }

        public static bool GetMouseButtonDown(int button)
        {
            return s_MouseButtonsDown.Contains(button);
        }

        public static bool GetMouseButton(int button)
        {
            return s_MouseButtonsHeld.Contains(button);
        }

        // Stand-in setters (not engine API): the pointer stays where it is set; a mouse button goes down
        // during the current frame and is held until it is released.
        public static void SetMousePosition(Vector3 position)
        {
            mousePosition = position;
        }

        public static void SetMouseButtonDown(int button)
        {
            s_MouseButtonsDown.Add(button);
            s_MouseButtonsHeld.Add(button);
        }

        public static void SetMouseButtonUp(int button)
        {
            s_MouseButtonsHeld.Remove(button);
        }

        // Called by the engine loop at the end of every frame: per-frame input and queued GUI clicks are over.
        internal static void EndFrame()
        {
            s_KeysDown.Clear();
            s_KeysUp.Clear();
            s_ButtonsDown.Clear();
            GUI.ClearClicks();
            s_MouseButtonsDown.Clear();
        }

        // Called by Engine.Reset(): forgets all input and puts the device, GUI and render settings back to their defaults.
        internal static void ResetState()
        {
            EndFrame();
            s_Axes.Clear();
            s_ButtonsHeld.Clear();
            Screen.width = 1280;
            Screen.height = 720;
            SystemInfo.deviceType = DeviceType.Desktop;
            GUI.ResetState();
            RenderTexture.active = null;
            RenderSettings.ambientLight = new Color(0.2f, 0.2f, 0.2f, 1f);
            s_MouseButtonsHeld.Clear();
            mousePosition = Vector3.zero;
        }
    }
}

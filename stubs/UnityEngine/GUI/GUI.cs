// Stand-in for UnityEngine.GUI (immediate-mode GUI drawn in OnGUI): labels and boxes draw nothing; Button and
// Toolbar answer from clicks that the host or a test queued with GUI.QueueClick before the frame's OnGUI pass.
using System.Collections.Generic;

namespace UnityEngine
{
    public class GUI
    {
        // Clicks not yet taken by a control; Input.EndFrame() drops those left at the end of the frame.
        private static readonly List<object> s_Clicks = new List<object>();

        public static int depth { get; set; }

        public static Color backgroundColor { get; set; } = Color.white;

        // Stand-in (not engine API): a click on the button or toolbar tab showing this text, taken by the first
        // control that shows it during the next OnGUI pass.
        public static void QueueClick(string text)
        {
            s_Clicks.Add(text);
        }

        // Stand-in (not engine API): a click on the button showing this image.
        public static void QueueClick(Texture image)
        {
            s_Clicks.Add(image);
        }

        internal static void ClearClicks()
        {
            s_Clicks.Clear();
        }

        private static bool TakeClick(object content)
        {
            for (int i = 0; i < s_Clicks.Count; i++)
            {
                if (Equals(s_Clicks[i], content))
                {
                    s_Clicks.RemoveAt(i);
                    return true;
                }
            }
            return false;
        }

        public static void Label(Rect position, string text, GUIStyle style)
        {
        }

        public static void Label(Rect position, Texture image)
        {
        }

        public static void Box(Rect position, string text)
        {
        }

        public static bool Button(Rect position, string text)
        {
            return TakeClick(text);
        }

        public static bool Button(Rect position, string text, GUIStyle style)
        {
            return TakeClick(text);
        }

        public static bool Button(Rect position, Texture image)
        {
            return TakeClick(image);
        }

        public static int Toolbar(Rect position, int selected, string[] texts)
        {
            for (int i = 0; i < texts.Length; i++)
            {
                if (TakeClick(texts[i]))
                {
                    return i;
                }
            }
            return selected;
        }

        public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect)
        {
            return scrollPosition;
        }

        public static void EndScrollView()
        {
        }

        internal static void ResetState()
        {
            s_Clicks.Clear();
            depth = 0;
            backgroundColor = Color.white;
        }
    }
}

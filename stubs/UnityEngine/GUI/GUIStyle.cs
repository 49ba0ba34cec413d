// Stand-in for UnityEngine.GUIStyle and GUIStyleState (IMGUI text style): keeps the values the scripts set.
namespace UnityEngine
{
    [System.Serializable]
    public class GUIStyleState
    {
        public Color textColor { get; set; } = Color.black;
    }

    [System.Serializable]
    public class GUIStyle
    {
        public GUIStyleState normal { get; set; } = new GUIStyleState();

        public int fontSize { get; set; }

        public Font font { get; set; }

        public TextAnchor alignment { get; set; }

        public bool wordWrap { get; set; }
    }

    public enum TextAnchor
    {
        UpperLeft = 0
    }
}

// Stand-in for UnityEngine.UI.Outline (UI outline effect): keeps its effect color.
namespace UnityEngine.UI
{
    public class Outline : MonoBehaviour
    {
        public Color effectColor { get; set; } = new Color(0f, 0f, 0f, 0.5f);
    }
}

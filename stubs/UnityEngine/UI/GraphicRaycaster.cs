// Stand-in for UnityEngine.UI.GraphicRaycaster (UI hit testing): a component that scripts enable and disable.
namespace UnityEngine.UI
{
    public class GraphicRaycaster : MonoBehaviour
    {
    }
}

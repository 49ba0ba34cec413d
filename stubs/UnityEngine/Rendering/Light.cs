// Stand-in for UnityEngine.Light (light component): keeps its color and culling mask; lights nothing.
namespace UnityEngine
{
    public class Light : Behaviour
    {
        public Color color { get; set; } = Color.white;

        public int cullingMask { get; set; } = -1;
    }
}

// Stand-in for UnityEngine.Gizmos (editor scene-view drawing): keeps the color; draws nothing.
namespace UnityEngine
{
    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;

        public static void DrawWireSphere(Vector3 center, float radius)
        {
        }
    }
}

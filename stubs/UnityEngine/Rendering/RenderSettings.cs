// Stand-in for UnityEngine.RenderSettings (scene lighting settings): keeps the ambient light color.
namespace UnityEngine
{
    public static class RenderSettings
    {
        public static Color ambientLight { get; set; } = new Color(0.2f, 0.2f, 0.2f, 1f);
    }
}

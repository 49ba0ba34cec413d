// Stand-in for UnityEngine.Screen (display size): width and height in pixels, settable by the host or a test.
namespace UnityEngine
{
    public static class Screen
    {
        public static int width { get; set; } = 1280;

        public static int height { get; set; } = 720;
    }
}

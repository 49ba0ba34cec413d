// Stand-in for UnityEngine.SystemInfo and DeviceType (device description): a headless run is a desktop;
// the host or a test may set another device type.
namespace UnityEngine
{
    public enum DeviceType
    {
        Handheld = 1,
        Desktop = 3
    }

    public static class SystemInfo
    {
        public static DeviceType deviceType { get; set; } = DeviceType.Desktop;
    }
}

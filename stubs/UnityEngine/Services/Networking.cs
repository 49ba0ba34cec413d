// Stand-in for the UnityEngine.Networking namespace: the game's scripts only name it in `using`s (their web
// requests go through WWW).
namespace UnityEngine.Networking
{
    public static class NetworkTransport
    {
    }
}

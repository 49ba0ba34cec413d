// Stand-in for UnityEngine.Advertisements (the engine's ads service): the game's scripts only name the namespace
// in `using`s; no ad is shown and none pays.
namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
    }
}

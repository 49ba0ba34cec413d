// Stand-in for UnityEngine.Purchasing (the engine's in-app purchase service): the game's scripts only name the
// namespace in a `using`; nothing can be bought.
namespace UnityEngine.Purchasing
{
    public static class UnityPurchasing
    {
    }
}

// Stand-in for the `UI` namespace of an outside asset that src/Stats.cs names in a `using`; nothing in it is called.
namespace UI
{
    internal static class UINamespace
    {
    }
}

// Stand-in for UnityEngine.KeyCode (keyboard keys): the keys that the game's scripts test.
namespace UnityEngine
{
    public enum KeyCode
    {
        Escape = 27,
        L = 108,
        U = 117
    }
}

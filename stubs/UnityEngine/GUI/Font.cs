// Stand-in for UnityEngine.Font (font asset): a named asset with no glyphs.
namespace UnityEngine
{
    public class Font : Object
    {
    }
}

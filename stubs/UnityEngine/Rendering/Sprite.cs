// Stand-in for UnityEngine.Sprite (2D image asset): a named asset that images and sprite renderers refer to.
namespace UnityEngine
{
    public class Sprite : Object
    {
    }
}

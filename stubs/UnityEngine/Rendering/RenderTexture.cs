// Stand-in for UnityEngine.RenderTexture (render target): a texture whose pixels, allocated on first use, are
// written by Graphics.Blit; RenderTexture.active is the one Texture2D.ReadPixels reads.
namespace UnityEngine
{
    public class RenderTexture : Texture
    {
        public static RenderTexture active { get; set; }

        public RenderTexture(int width, int height, int depth)
        {
            m_Width = width;
            m_Height = height;
        }
    }
}

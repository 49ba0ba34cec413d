// Stand-in for UnityEngine.Graphics (drawing): Blit copies the source pixels to the destination, scaled by
// nearest pixel; material shaders are not run. A null destination is the screen, which keeps nothing.
namespace UnityEngine
{
    public static class Graphics
    {
        public static void Blit(Texture source, RenderTexture dest, Material mat)
        {
            if (source == null || dest == null || dest.width == 0 || dest.height == 0)
            {
                return;
            }
            if (!source.hasPixels)
            {
                // Pixels never written are all clear, so the destination only needs clearing.
                if (dest.hasPixels)
                {
                    System.Array.Clear(dest.pixels);
                }
                return;
            }
            Color[] to = dest.pixels;
            if (source.width == dest.width && source.height == dest.height)
            {
                System.Array.Copy(source.pixels, to, to.Length);
                return;
            }
            for (int y = 0; y < dest.height; y++)
            {
                int sy = y * source.height / dest.height;
                for (int x = 0; x < dest.width; x++)
                {
                    int sx = x * source.width / dest.width;
                    to[y * dest.width + x] = source.PixelAt(sx, sy);
                }
            }
        }
    }
}

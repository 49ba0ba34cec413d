// Stand-in for UnityEngine.Texture, Texture2D and TextureFormat (image assets): a texture keeps real pixels,
// allocated on first use, bottom row first as in the engine; Texture2D reads them back, copies from the active
// RenderTexture and encodes them as a real PNG file (RGB, 8 bits a channel).
using System;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    public enum TextureFormat
    {
        RGB24 = 3
    }

    public class Texture : Object
    {
        protected int m_Width;
        protected int m_Height;
        private Color[] m_Pixels;

        public int width
        {
            get { return m_Width; }
        }

        public int height
        {
            get { return m_Height; }
        }

        internal bool hasPixels
        {
            get { return m_Pixels != null; }
        }

        internal Color[] pixels
        {
            get
            {
                if (m_Pixels == null)
                {
                    m_Pixels = new Color[m_Width * m_Height];
                }
                return m_Pixels;
            }
        }

        // Reads a pixel with repeat wrapping, the engine's default wrap mode.
        internal Color PixelAt(int x, int y)
        {
            if (m_Width == 0 || m_Height == 0)
            {
                return new Color(0f, 0f, 0f, 0f);
            }
            x %= m_Width;
            y %= m_Height;
            if (x < 0)
            {
                x += m_Width;
            }
            if (y < 0)
            {
                y += m_Height;
            }
            return pixels[y * m_Width + x];
        }
    }

    public class Texture2D : Texture
    {
        private static readonly uint[] s_CrcTable = MakeCrcTable();

        /// <summary>
        /// The format and mipChain arguments are ignored. Pixels are always kept as Color values
        /// with a single level, whereas Unity allocates the smaller mip levels when mipChain is
        /// true.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            m_Width = width;
            m_Height = height;
        }

        public Color GetPixel(int x, int y)
        {
            return PixelAt(x, y);
        }

        public void SetPixel(int x, int y, Color color)
        {
            if (x >= 0 && y >= 0 && x < m_Width && y < m_Height)
            {
                pixels[y * m_Width + x] = color;
            }
        }

        // Copies the rectangle of RenderTexture.active (the screen, which draws nothing, when none is active) to
        // (destX, destY); pixels outside either texture are skipped.
        public void ReadPixels(Rect source, int destX, int destY)
        {
            RenderTexture from = RenderTexture.active;
            int x0 = (int)source.x;
            int y0 = (int)source.y;
            int w = (int)source.width;
            int h = (int)source.height;
            for (int y = 0; y < h; y++)
            {
                for (int x = 0; x < w; x++)
                {
                    int sx = x0 + x;
                    int sy = y0 + y;
                    Color c = new Color(0f, 0f, 0f, 1f);
                    if (from != null)
                    {
                        if (sx < 0 || sy < 0 || sx >= from.width || sy >= from.height)
                        {
                            continue;
                        }
                        c = from.pixels[sy * from.width + sx];
                    }
                    SetPixel(destX + x, destY + y, c);
                }
            }
        }

        // Pixels are used as they are set, so there is nothing to upload.
        public void Apply()
        {
        }

        public byte[] EncodeToPNG()
        {
            byte[] raw = new byte[(m_Width * 3 + 1) * m_Height];
            int i = 0;
            for (int row = 0; row < m_Height; row++)
            {
                // PNG rows run top to bottom; texture rows bottom to top.
                int y = m_Height - 1 - row;
                raw[i++] = 0;
                for (int x = 0; x < m_Width; x++)
                {
                    Color c = pixels[y * m_Width + x];
                    raw[i++] = ToByte(c.r);
                    raw[i++] = ToByte(c.g);
                    raw[i++] = ToByte(c.b);
                }
            }
            MemoryStream compressed = new MemoryStream();
            using (ZLibStream z = new ZLibStream(compressed, CompressionLevel.Fastest, true))
            {
                z.Write(raw, 0, raw.Length);
            }

            MemoryStream png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
            byte[] header = new byte[13];
            WriteBigEndian(header, 0, (uint)m_Width);
            WriteBigEndian(header, 4, (uint)m_Height);
            header[8] = 8;
            header[9] = 2;
            WriteChunk(png, "IHDR", header);
            WriteChunk(png, "IDAT", compressed.ToArray());
            WriteChunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        private static byte ToByte(float value)
        {
            return (byte)Math.Round(Math.Clamp(value, 0f, 1f) * 255f);
        }

        private static void WriteBigEndian(byte[] buffer, int offset, uint value)
        {
            buffer[offset] = (byte)(value >> 24);
            buffer[offset + 1] = (byte)(value >> 16);
            buffer[offset + 2] = (byte)(value >> 8);
            buffer[offset + 3] = (byte)value;
        }

        private static void WriteChunk(Stream stream, string type, byte[] data)
        {
            byte[] length = new byte[4];
            WriteBigEndian(length, 0, (uint)data.Length);
            stream.Write(length, 0, 4);
            byte[] typeBytes = System.Text.Encoding.ASCII.GetBytes(type);
            stream.Write(typeBytes, 0, 4);
            stream.Write(data, 0, data.Length);
            uint crc = 0xFFFFFFFFu;
            crc = UpdateCrc(crc, typeBytes);
            crc = UpdateCrc(crc, data);
            byte[] crcBytes = new byte[4];
            WriteBigEndian(crcBytes, 0, crc ^ 0xFFFFFFFFu);
            stream.Write(crcBytes, 0, 4);
        }

        private static uint UpdateCrc(uint crc, byte[] data)
        {
            for (int i = 0; i < data.Length; i++)
            {
                crc = s_CrcTable[(crc ^ data[i]) & 0xFF] ^ (crc >> 8);
            }
            return crc;
        }

        private static uint[] MakeCrcTable()
        {
            uint[] table = new uint[256];
            for (uint n = 0; n < 256; n++)
            {
                uint c = n;
                for (int k = 0; k < 8; k++)
                {
                    c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
                }
                table[n] = c;
            }
            return table;
        }
    }
}

// Stand-in for the Unity engine (UnityEngine): Texture, Texture2D (pixels kept in memory), TextureFormat and ImageConversion.EncodeToPNG.
using System;
using BigGustave;

namespace UnityEngine
{
    public enum TextureFormat { RGBA32 = 4, ARGB32 = 5 }

    public abstract class Texture : Object
    {
        protected int m_Width, m_Height;
        public int width => m_Width;
        public int height => m_Height;
    }

    public class Texture2D : Texture
    {
        Color[] m_Pixels;

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            m_Width = Math.Max(1, width);
            m_Height = Math.Max(1, height);
            m_Pixels = new Color[m_Width * m_Height];
        }

        public Color GetPixel(int x, int y) => m_Pixels[Math.Clamp(y, 0, height - 1) * width + Math.Clamp(x, 0, width - 1)];

        public void SetPixel(int x, int y, Color color)
        {
            if (x >= 0 && y >= 0 && x < width && y < height) m_Pixels[y * width + x] = color;
        }

        // Copies the rectangle of the last rendered screen (Camera.ScreenBuffer, rows from the bottom) to (destX, destY).
        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps = true)
        {
            Color[] tScreen = Camera.ScreenBuffer;
            int tW = Screen.width, tH = Screen.height;
            for (int y = 0; y < (int)source.height; y++)
                for (int x = 0; x < (int)source.width; x++)
                {
                    int sx = (int)source.x + x, sy = (int)source.y + y;
                    bool tInside = tScreen != null && sx >= 0 && sy >= 0 && sx < tW && sy < tH && sy * tW + sx < tScreen.Length;
                    SetPixel(destX + x, destY + y, tInside ? tScreen[sy * tW + sx] : new Color(0, 0, 0, 0));
                }
        }

        public void Apply(bool updateMipmaps = true, bool makeNoLongerReadable = false) { }
    }

    public static class ImageConversion
    {
        // A real RGBA PNG of the texture (top row first, as image files store it).
        public static byte[] EncodeToPNG(this Texture2D tex)
        {
            int tW = tex.width, tH = tex.height;
            // BigGustave's FromBgra32Pixels reads each pixel's bytes in R, G, B, A order.
            var tBytes = new byte[tW * tH * 4];
            for (int y = 0; y < tH; y++)
                for (int x = 0; x < tW; x++)
                {
                    Color c = tex.GetPixel(x, tH - 1 - y);
                    int i = (y * tW + x) * 4;
                    tBytes[i] = Byte(c.r); tBytes[i + 1] = Byte(c.g); tBytes[i + 2] = Byte(c.b); tBytes[i + 3] = Byte(c.a);
                }
            return PngBuilder.FromBgra32Pixels(tBytes, tW, tH, true).Save();
        }

        static byte Byte(float v) => (byte)Math.Round(Math.Clamp(v, 0f, 1f) * 255f);
    }
}

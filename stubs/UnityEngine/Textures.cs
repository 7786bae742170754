// Stand-in for the Unity engine (UnityEngine): textures kept as pixel arrays, PNG read and written
// through the NuGet package BigGustave. Unity itself is not rebuilt here; nothing is rasterised.
using System;
using BigGustave;

namespace UnityEngine
{
    public class Texture : Object
    {
        /// <summary>Pixels row by row, the bottom row first, as Unity keeps them.</summary>
        internal Color[] pixels;

        public int width { get; protected set; }
        public int height { get; protected set; }

        internal Texture(int width, int height)
        {
            this.width = width;
            this.height = height;
            pixels = new Color[width * height];
        }
    }

    public class RenderTexture : Texture
    {
        public static RenderTexture active;

        public RenderTexture(int width, int height, int depth) : base(width, height) { }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) : base(width, height) { }

        public Texture2D(int width, int height, TextureFormat format, bool mipmap) : base(width, height) { }

        public Color[] GetPixels() { return (Color[])pixels.Clone(); }

        public void SetPixels(Color[] colors) { Array.Copy(colors, pixels, pixels.Length); }

        /// <summary>Like Unity's, this reallocates the texture and leaves its pixels undefined.</summary>
        public bool Resize(int width, int height)
        {
            this.width = width;
            this.height = height;
            pixels = new Color[width * height];
            return true;
        }

        public void Apply() { }

        /// <summary>
        /// Copies a rect of the active render texture, or else of the screen, which stays blank.
        /// </summary>
        public void ReadPixels(Rect source, int destX, int destY)
        {
            Texture from = RenderTexture.active;
            if (from == null)
                from = new Texture2D(Screen.width, Screen.height);
            for (int y = 0; y < (int)source.height; y++)
                for (int x = 0; x < (int)source.width; x++)
                {
                    int sx = (int)source.x + x, sy = (int)source.y + y, dx = destX + x, dy = destY + y;
                    if (sx < from.width && sy < from.height && dx < width && dy < height)
                        pixels[dy * width + dx] = from.pixels[sy * from.width + sx];
                }
        }

        public byte[] EncodeToPNG()
        {
            byte[] bgra = new byte[width * height * 4];
            for (int y = 0; y < height; y++)
                for (int x = 0; x < width; x++)
                {
                    Color c = pixels[(height - 1 - y) * width + x];
                    int i = (y * width + x) * 4;
                    bgra[i] = ToByte(c.b);
                    bgra[i + 1] = ToByte(c.g);
                    bgra[i + 2] = ToByte(c.r);
                    bgra[i + 3] = ToByte(c.a);
                }
            return PngBuilder.FromBgra32Pixels(bgra, width, height, true).Save();
        }

        internal static Texture2D FromPNG(byte[] bytes, string name)
        {
            Png png = Png.Open(bytes);
            Texture2D tex = new Texture2D(png.Width, png.Height) { name = name };
            for (int y = 0; y < png.Height; y++)
                for (int x = 0; x < png.Width; x++)
                {
                    Pixel p = png.GetPixel(x, y);
                    tex.pixels[(png.Height - 1 - y) * png.Width + x] = new Color(p.R / 255f, p.G / 255f, p.B / 255f, p.A / 255f);
                }
            return tex;
        }

        private static byte ToByte(float f) { return (byte)Math.Round(Math.Clamp(f, 0f, 1f) * 255f); }
    }
}

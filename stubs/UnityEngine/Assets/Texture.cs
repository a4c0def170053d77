// Stand-in for UnityEngine (not Unity's code): plain data and real maths for what SeltaVel.Core calls.
using System;
using System.IO;
using System.Linq;
using StbImageSharp;

namespace UnityEngine
{
    /// <summary>Unity's numbering for the formats in use.</summary>
    public enum TextureFormat
    {
        RGB24 = 3,
        RGBA32 = 4,
        ARGB32 = 5,
        DXT1 = 10,
        DXT5 = 12,
        RGBAHalf = 17,
        RGBAFloat = 20
    }

    public partial class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    /// <summary>
    /// Pixels kept in memory, rows bottom-up as in Unity. 8-bit formats store each channel as a
    /// byte (so values round to n/255); formats without alpha read back alpha 1.
    /// </summary>
    public partial class Texture2D : Texture
    {
        private Color[] _pixels;

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true)
        {
        }

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            Reinitialize(width, height, textureFormat);
            mipmapCount = mipChain ? 1 + (int)Math.Floor(Math.Log(Math.Max(1, Math.Max(width, height)), 2)) : 1;
        }

        public TextureFormat format { get; private set; }
        public int mipmapCount { get; private set; }
        public override int width { get => base.width; set => throw new NotSupportedException("Texture2D width cannot be set"); }
        public override int height { get => base.height; set => throw new NotSupportedException("Texture2D height cannot be set"); }

        private void Reinitialize(int w, int h, TextureFormat textureFormat)
        {
            base.width = w;
            base.height = h;
            format = textureFormat;
            _pixels = Enumerable.Repeat(Store(Color.clear), w * h).ToArray();
        }

        private Color Store(Color c)
        {
            switch (format)
            {
                case TextureFormat.RGBAHalf:
                case TextureFormat.RGBAFloat:
                    return c;
                case TextureFormat.RGB24:
                case TextureFormat.DXT1:
                    c.a = 1f;
                    return (Color32)c;
                default:
                    return (Color32)c;
            }
        }

        /// <summary>Out-of-range coordinates repeat (Unity's default wrap).</summary>
        public Color GetPixel(int x, int y)
        {
            if (_pixels.Length == 0) return Color.clear;
            x = ((x % width) + width) % width;
            y = ((y % height) + height) % height;
            return _pixels[y * width + x];
        }

        public void SetPixel(int x, int y, Color color)
        {
            if (x < 0 || y < 0 || x >= width || y >= height) return;
            _pixels[y * width + x] = Store(color);
        }

        public Color[] GetPixels() => (Color[])_pixels.Clone();

        public void SetPixels(Color[] colors)
        {
            if (colors.Length != _pixels.Length)
                throw new ArgumentException("Texture2D.SetPixels: size of data to be filled was larger than the array size.");
            for (int i = 0; i < colors.Length; i++) _pixels[i] = Store(colors[i]);
        }

        public Color32[] GetPixels32() => _pixels.Select(c => (Color32)c).ToArray();

        public void SetPixels32(Color32[] colors) { SetPixels(colors.Select(c => (Color)c).ToArray()); }

        /// <summary>Nothing to upload: the pixels are already in place.</summary>
        public void Apply(bool updateMipmaps = true, bool makeNoLongerReadable = false)
        {
        }

        /// <summary>Stands for block compression: the format changes (DXT1 without alpha, DXT5 with), the pixels stay.</summary>
        public void Compress(bool highQuality)
        {
            format = format == TextureFormat.RGB24 ? TextureFormat.DXT1 : TextureFormat.DXT5;
        }

        /// <summary>
        /// Decodes PNG or JPG data and resizes to fit it, as Unity does (RGBA32 for PNG, RGB24 for
        /// JPG). Data that does not decode returns false and leaves the texture as it was.
        /// </summary>
        public bool LoadImage(byte[] data, bool markNonReadable = false)
        {
            ImageResult image;
            try
            {
                image = ImageResult.FromMemory(data, ColorComponents.RedGreenBlueAlpha);
            }
            catch (Exception)
            {
                return false;
            }
            if (image == null) return false;

            bool isPng = data.Length > 4 && data[0] == 0x89 && data[1] == (byte)'P' && data[2] == (byte)'N' && data[3] == (byte)'G';
            Reinitialize(image.Width, image.Height, isPng ? TextureFormat.RGBA32 : TextureFormat.RGB24);
            // The decoder gives rows top-down; Unity's row 0 is the bottom.
            for (int y = 0; y < height; y++)
            {
                int src = (height - 1 - y) * width * 4;
                for (int x = 0; x < width; x++, src += 4)
                    _pixels[y * width + x] = Store(new Color32(image.Data[src], image.Data[src + 1], image.Data[src + 2], image.Data[src + 3]));
            }
            return true;
        }

        /// <summary>
        /// Copies the source rectangle of the active render target to (destX, destY). Nothing is
        /// rendered here, so the copied pixels are opaque black.
        /// </summary>
        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps = true)
        {
            int w = Mathf.RoundToInt(source.width), h = Mathf.RoundToInt(source.height);
            for (int y = 0; y < h; y++)
                for (int x = 0; x < w; x++)
                    SetPixel(destX + x, destY + y, Color.black);
        }
    }

    /// <summary>An off-screen render target, kept as its size only.</summary>
    public partial class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth)
        {
            this.width = width;
            this.height = height;
            this.depth = depth;
        }

        public static RenderTexture active { get; set; }

        public int depth { get; set; }

        private bool _created;
        public bool Create() { _created = true; return true; }
        public bool IsCreated() => _created;
        public void Release() { _created = false; }
    }

    public static partial class ScreenCapture
    {
        /// <summary>Nothing is rendered: an opaque black RGB24 texture of the screen size times superSize.</summary>
        public static Texture2D CaptureScreenshotAsTexture(int superSize = 1)
        {
            var t = new Texture2D(Screen.width * superSize, Screen.height * superSize, TextureFormat.RGB24, false);
            t.SetPixels(Enumerable.Repeat(Color.black, t.width * t.height).ToArray());
            return t;
        }
    }
}

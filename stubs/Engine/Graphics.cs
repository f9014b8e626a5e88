// Stand-in for the Unity engine (not Unity): value types, attributes and textures with real pixels
// (decoded and encoded through StbImageSharp and StbImageWriteSharp).
using System;
using System.IO;
using StbImageSharp;
using StbImageWriteSharp;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class HeaderAttribute : Attribute
    {
        /// <summary>
        /// This stub throws the heading away, while Unity's HeaderAttribute keeps it in its header
        /// field and draws it in the Inspector.
        /// </summary>
        public HeaderAttribute(string header) { }
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 one => new Vector3(1, 1, 1);
    }

    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
    }

    public static class Mathf
    {
        public static float Floor(float f) => (float)Math.Floor(f);
    }

    public enum TextureFormat
    {
        RGBA32 = 4,
    }

    public class Font : Object
    {
        public Font(string name) { this.name = name; }
    }

    public class Texture2D : Object
    {
        Color[] pixels;
        public int width { get; private set; }
        public int height { get; private set; }
        public TextureFormat format { get; }

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, false) { }

        /// <summary>
        /// mipChain is ignored, so no mip levels are made.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat format, bool mipChain)
        {
            this.width = width;
            this.height = height;
            this.format = format;
            pixels = new Color[width * height];
        }

        public Color[] GetPixels(int miplevel = 0) => (Color[])pixels.Clone();

        public void SetPixels(Color[] colors, int miplevel = 0) => pixels = (Color[])colors.Clone();

        /// <summary>
        /// Coordinates past an edge always clamp to the border pixel here, whereas Unity wraps or
        /// clamps by the texture's wrapMode, which is Repeat by default.
        /// </summary>
        Color At(int x, int y) => pixels[Math.Clamp(y, 0, height - 1) * width + Math.Clamp(x, 0, width - 1)];

        /// <summary>Samples at normalised coordinates, blending the four nearest pixels.</summary>
        public Color GetPixelBilinear(float u, float v)
        {
            float fx = u * width - 0.5f, fy = v * height - 0.5f;
            int x = (int)Math.Floor(fx), y = (int)Math.Floor(fy);
            float tx = fx - x, ty = fy - y;
            Color Mix(Color a, Color b, float t) => new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
            return Mix(Mix(At(x, y), At(x + 1, y), tx), Mix(At(x, y + 1), At(x + 1, y + 1), tx), ty);
        }

        /// <summary>
        /// Empty here because the pixel array is all there is, while in Unity this call uploads
        /// SetPixels changes to the GPU.
        /// </summary>
        public void Apply() { }

        /// <summary>Decodes PNG or JPEG data; the texture takes the image's size.</summary>
        public bool LoadImage(byte[] data)
        {
            ImageResult image;
            try { image = ImageResult.FromMemory(data, StbImageSharp.ColorComponents.RedGreenBlueAlpha); }
            catch (Exception) { return false; }
            width = image.Width;
            height = image.Height;
            pixels = new Color[width * height];
            for (int i = 0; i < pixels.Length; i++)
                pixels[i] = new Color(image.Data[i * 4] / 255f, image.Data[i * 4 + 1] / 255f, image.Data[i * 4 + 2] / 255f, image.Data[i * 4 + 3] / 255f);
            return true;
        }

        public byte[] EncodeToPNG()
        {
            var data = new byte[width * height * 4];
            for (int i = 0; i < pixels.Length; i++)
            {
                data[i * 4] = (byte)Math.Round(Math.Clamp(pixels[i].r, 0, 1) * 255);
                data[i * 4 + 1] = (byte)Math.Round(Math.Clamp(pixels[i].g, 0, 1) * 255);
                data[i * 4 + 2] = (byte)Math.Round(Math.Clamp(pixels[i].b, 0, 1) * 255);
                data[i * 4 + 3] = (byte)Math.Round(Math.Clamp(pixels[i].a, 0, 1) * 255);
            }
            using var stream = new MemoryStream();
            new ImageWriter().WritePng(data, width, height, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, stream);
            return stream.ToArray();
        }
    }

    /// <summary>Nothing is drawn, so a sprite keeps only its name: its size, or the placeholder's name.</summary>
    public class Sprite : Object
    {
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) =>
            new Sprite { name = (int)rect.width + "x" + (int)rect.height };

        /// <summary>A named blank sprite, the placeholder for the scene's art.</summary>
        public static Sprite Blank(string name) => new Sprite { name = name };
    }
}

// Stand-in for Android.Graphics (Xamarin.Android): a bitmap keeps its bytes and the size read from the
// PNG or JPEG header; nothing is drawn.
using System;
using System.IO;

namespace Android.Graphics
{
    public struct Color
    {
        public byte R, G, B, A;
        public Color(int r, int g, int b, int a) { R = (byte)r; G = (byte)g; B = (byte)b; A = (byte)a; }
        public Color(int r, int g, int b) : this(r, g, b, 255) { }
        public override string ToString() { return string.Format("#{0:X2}{1:X2}{2:X2}{3:X2}", A, R, G, B); }
    }

    public class Bitmap
    {
        public byte[] Bytes { get; private set; }
        public int Width { get; private set; }
        public int Height { get; private set; }
        /// <summary>Where the image came from (a file or URL), shown on the device's screen.</summary>
        public string Source { get; set; }

        internal Bitmap(byte[] bytes, int width, int height) { Bytes = bytes; Width = width; Height = height; }

        /// <summary>Reads the size from a PNG or JPEG header; null when the bytes are neither.</summary>
        internal static Bitmap FromBytes(byte[] b)
        {
            if (b == null) return null;
            if (b.Length >= 24 && b[0] == 0x89 && b[1] == 'P' && b[2] == 'N' && b[3] == 'G')
                return new Bitmap(b, BigEndian(b, 16), BigEndian(b, 20));
            if (b.Length >= 4 && b[0] == 0xFF && b[1] == 0xD8)
            {
                int i = 2;
                while (i + 9 < b.Length && b[i] == 0xFF)
                {
                    int marker = b[i + 1], length = (b[i + 2] << 8) | b[i + 3];
                    if (marker >= 0xC0 && marker <= 0xC3)
                        return new Bitmap(b, (b[i + 7] << 8) | b[i + 8], (b[i + 5] << 8) | b[i + 6]);
                    i += 2 + length;
                }
                return new Bitmap(b, 0, 0);
            }
            return null;
        }

        static int BigEndian(byte[] b, int at) { return (b[at] << 24) | (b[at + 1] << 16) | (b[at + 2] << 8) | b[at + 3]; }
    }

    public static class BitmapFactory
    {
        public static Bitmap DecodeByteArray(byte[] data, int offset, int length)
        {
            if (data == null) return null;
            var copy = new byte[length];
            Array.Copy(data, offset, copy, 0, length);
            return Bitmap.FromBytes(copy);
        }

        public static Bitmap DecodeFile(string pathName)
        {
            if (!File.Exists(pathName)) return null;
            var bitmap = Bitmap.FromBytes(File.ReadAllBytes(pathName));
            if (bitmap != null) bitmap.Source = System.IO.Path.GetFileName(pathName);
            return bitmap;
        }
    }
}

namespace Android.Graphics.Drawables
{
    public class Drawable { }

    public class BitmapDrawable : Drawable
    {
        public Bitmap Bitmap { get; private set; }
        public BitmapDrawable(Bitmap bitmap) { Bitmap = bitmap; }
    }
}

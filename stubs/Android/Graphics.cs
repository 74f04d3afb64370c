// Stand-in for Android.Graphics and Android.Graphics.Drawables (Xamarin.Android): a bitmap keeps its
// bytes and the size read from the PNG or JPEG header, a typeface only its name, a canvas only the
// scale it draws at; nothing is drawn.
using System;
using System.IO;
using Android.Content.Res;
using Android.Runtime;

namespace Android.Graphics
{
    public struct Color
    {
        public byte R, G, B, A;
        public Color(int r, int g, int b, int a) { R = (byte)r; G = (byte)g; B = (byte)b; A = (byte)a; }
        public Color(int r, int g, int b) : this(r, g, b, 255) { }

        public static Color Transparent { get { return new Color(0, 0, 0, 0); } }
        public static Color Black { get { return new Color(0, 0, 0); } }

        /// <summary>"#RRGGBB" or "#AARRGGBB".</summary>
        public static Color ParseColor(string colorString)
        {
            // Only hex forms are read here; Android's ParseColor also takes color names such as
            // "red".
            uint v = Convert.ToUInt32(colorString.Substring(1), 16);
            if (colorString.Length == 7) v |= 0xFF000000;
            return new Color((int)(v >> 16) & 0xFF, (int)(v >> 8) & 0xFF, (int)v & 0xFF, (int)(v >> 24));
        }
    }

    public class Bitmap : Java.Lang.Object
    {
        public byte[] Bytes { get; private set; }
        public int Width { get; private set; }
        public int Height { get; private set; }
        /// <summary>Where the image came from (a file), shown on the device's screen; an image made from
        /// bytes shows its size.</summary>
        public string Source { get; set; }

        internal Bitmap(byte[] bytes, int width, int height) { Bytes = bytes; Width = width; Height = height; Source = width + "x" + height; }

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

        public static Bitmap CreateScaledBitmap(Bitmap src, int dstWidth, int dstHeight, bool filter)
        {
            // The new bitmap shares the source's bytes and only records the new size, whereas
            // Android resamples the pixels into a new bitmap.
            return new Bitmap(src.Bytes, dstWidth, dstHeight) { Source = src.Source };
        }

        /// <summary>
        /// Does nothing here; Android frees the bitmap's pixel memory.
        /// </summary>
        public void Recycle() { }
    }

    public static class BitmapFactory
    {
        public static Bitmap DecodeByteArray(byte[] data, int offset, int length)
        {
            if (data == null) return null;
            var copy = new byte[length];
            Array.Copy(data, offset, copy, 0, length);
            // Only PNG and JPEG are read, so GIF, WebP or BMP data gives null here, where Android
            // would decode it.
            return Bitmap.FromBytes(copy);
        }

        public static Bitmap DecodeFile(string pathName)
        {
            if (!File.Exists(pathName)) return null;
            var bitmap = Bitmap.FromBytes(File.ReadAllBytes(pathName));
            if (bitmap != null) bitmap.Source = System.IO.Path.GetFileName(pathName);
            return bitmap;
        }

        /// <summary>Reads drawable/NAME.png, NAME being the id's name in the app's Resource.Drawable.</summary>
        public static Bitmap DecodeResource(Resources res, int id)
        {
            return DecodeFile(System.IO.Path.Combine(AndroidHost.ResourceDir, "drawable", Android.Views.ViewResources.Name("Drawable", id) + ".png"));
        }
    }

    public enum TypefaceStyle { Normal = 0, Bold = 1 }

    public class Typeface
    {
        public string Name { get; private set; }
        Typeface(string name) { Name = name; }

        /// <summary>
        /// The asset is never opened, so a missing font file still gives a typeface here, where
        /// Android throws.
        /// </summary>
        public static Typeface CreateFromAsset(AssetManager mgr, string path) { return new Typeface(path); }
        public static Typeface Create(string familyName, TypefaceStyle style) { return new Typeface(familyName); }
    }

    /// <summary>Keeps only the scale it draws at; Restore brings back the one of the last Save.</summary>
    public class Canvas
    {
        readonly System.Collections.Generic.Stack<float> saved = new System.Collections.Generic.Stack<float>();
        internal float DrawScale = 1;
        /// <summary>
        /// Width and Height stay 0 in this stub; Android gives the size of what the canvas draws
        /// on.
        /// </summary>
        public int Width { get; }
        public int Height { get; }
        public int Save() { saved.Push(DrawScale); return saved.Count; }
        public void Restore() { DrawScale = saved.Pop(); }
        /// <summary>
        /// Translate changes nothing here, and Scale keeps only sx, ignoring sy and the pivot,
        /// unlike Android, which changes the whole matrix.
        /// </summary>
        public void Translate(float dx, float dy) { }
        public void Scale(float sx, float sy, float px, float py) { DrawScale *= sx; }
    }

    public class PorterDuff
    {
        public enum Mode { Multiply }
    }

    public class ColorFilter { }

    public class PorterDuffColorFilter : ColorFilter
    {
        public Color Color { get; private set; }
        public PorterDuff.Mode Mode { get; private set; }
        public PorterDuffColorFilter(Color color, PorterDuff.Mode mode) { Color = color; Mode = mode; }
    }
}

namespace Android.Graphics.Drawables
{
    public class Drawable : Java.Lang.Object
    {
        public ColorFilter ColorFilter { get; private set; }
        public void SetColorFilter(ColorFilter cf) { ColorFilter = cf; }
        public virtual int IntrinsicWidth { get { return -1; } }
        public virtual int IntrinsicHeight { get { return -1; } }
        /// <summary>Where the shown image came from, for the device's screen; null for none.</summary>
        internal virtual string Source { get { return null; } }
    }

    public class BitmapDrawable : Drawable
    {
        public Bitmap Bitmap { get; private set; }
        public BitmapDrawable(Bitmap bitmap) { Bitmap = bitmap; }
        public BitmapDrawable(Resources res, Bitmap bitmap) : this(bitmap) { }
        public override int IntrinsicWidth { get { return Bitmap == null ? -1 : Bitmap.Width; } }
        public override int IntrinsicHeight { get { return Bitmap == null ? -1 : Bitmap.Height; } }
        internal override string Source { get { return Bitmap == null ? null : Bitmap.Source; } }
    }

    public class ColorDrawable : Drawable
    {
        public Color Color { get; private set; }
        public ColorDrawable(Color color) { Color = color; }
    }

    /// <summary>Its transition ends at once: it shows, and measures as, its last layer.</summary>
    public class TransitionDrawable : Drawable
    {
        readonly Drawable[] layers;
        public TransitionDrawable(Drawable[] layers) { this.layers = layers; }
        public void StartTransition(int durationMillis) { }
        public override int IntrinsicWidth { get { return layers[layers.Length - 1].IntrinsicWidth; } }
        public override int IntrinsicHeight { get { return layers[layers.Length - 1].IntrinsicHeight; } }
        internal override string Source { get { return layers[layers.Length - 1].Source; } }
    }
}

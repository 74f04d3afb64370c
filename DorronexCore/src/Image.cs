/*
 * A bitmap drawable built by decoding an in-memory image byte array.
 */
using Android.Graphics;
using Android.Graphics.Drawables;

namespace Dorronex.Core
{
    public class Image : BitmapDrawable
    {
        public Image(byte[] bytes) : base(BitmapFactory.DecodeByteArray(bytes, 0, bytes.Length))
        {
        }
    }
}

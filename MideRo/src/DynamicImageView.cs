/*
 * An image view whose measured height follows its drawable's aspect ratio at whatever width the
 * parent allows.
 */
using Android.Content;
using Android.Graphics.Drawables;
using Android.Util;
using Android.Views;
using Android.Widget;
using System;


namespace MideRo
{
    public class DynamicImageView : ImageView
    {
        public DynamicImageView(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {

        }

        protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
        {
            Drawable drawable = Drawable;

            if (drawable != null)
            {
                int width = MeasureSpec.GetSize(widthMeasureSpec);
                // Height scales the drawable to the available width, rounded up: a width of 720
                // with a 400×300 drawable gives 720·300/400 = 540.
                int height = (int)System.Math.Ceiling((float)width *
                    (float)drawable.IntrinsicHeight / drawable.IntrinsicWidth);
                SetMeasuredDimension(width, height);
            }
            else
            {
                // Without a drawable the usual ImageView measuring applies.
                base.OnMeasure(widthMeasureSpec, heightMeasureSpec);
            }
        }
    }
}

/*
 * A TextView that switches to a Roboto font from the app's assets when it is built from layout
 * XML. Only the two constructors that receive attributes call Initialize, so views created in code
 * or from a Java handle keep the default typeface.
 */
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Util;
using Android.Widget;

namespace MideRo
{
    /// <summary>
    /// A TextView that renders text using the Roboto typeface
    /// </summary>
    public class RobotoTextView : TextView
    {
        /// <summary>
        /// Sized for sixteen entries, one per style constant below, 0 through 15.
        /// </summary>
        private static readonly Dictionary<int, Typeface> Typefaces = new Dictionary<int, Typeface>(16);
        private TypefaceStyle m_Style;

        private const int RobotoThin = 0;
        private const int RobotoThinItalic = 1;
        private const int RobotoLight = 2;
        private const int RobotoLightItalic = 3;
        private const int RobotoRegular = 4;
        private const int RobotoItalic = 5;
		private const int RobotoMedium = 6;
		private const int RobotoMediumItalic = 7; 
		private const int RobotoBold = 8;
		private const int RobotoBoldItalic = 9;
		private const int RobotoBlack = 10;
		private const int RobotoBlackItalic = 11;
		private const int RobotoCondensed = 12;
		private const int RobotoCondensedItalic = 13;
		private const int RobotoCondensedBold = 14;
		private const int RobotoCondensedBoldItalic = 15;

        public RobotoTextView(Context context)
            : base(context)
        { }

        /// <summary>
        /// Used when the runtime wraps an existing Java object; no font is applied.
        /// </summary>
        protected RobotoTextView(System.IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        { }

        public RobotoTextView(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
            Initialize(context, attrs);
        }

        public RobotoTextView(Context context, IAttributeSet attrs, int defStyle)
            : base(context, attrs, defStyle)
        {
            Initialize(context, attrs);
        }

        private void Initialize(Context context, IAttributeSet attrs)
        {
            // If loading the asset throws, for example because the file is not packaged, the error
            // is printed and the view keeps its default typeface instead of failing to inflate.
            try
            {
                SetTypeface(Android.Graphics.Typeface.CreateFromAsset(context.Assets, "Roboto-ThinItalic.ttf"), TypefaceStyle.Normal);
            }
            catch (System.Exception e)
            {
                System.Console.WriteLine("Error! {0}", e.StackTrace);
            }
        }
    }
}

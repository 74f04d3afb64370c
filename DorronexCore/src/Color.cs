using System;
using System.Runtime.Serialization;

namespace Dorronex.Core
{
	[Serializable]
	public class Color : ISerializable
	{
		public byte R { get; private set; }
		public byte G { get; private set; }
		public byte B { get; private set; }
		public float A { get; private set; }
		
		public Color(byte r, byte g , byte b, float a)
		{
			R = r;
			G = g;
			B = b;
			A = a;
		}

		public Android.Graphics.Color AsNativeColor
		{
			get
			{
                var alpha = (int)(A * 255);
				if (alpha > 255)
					alpha = 255;
				return new Android.Graphics.Color(R, G, B, alpha);

			}
		}
		
		public static Color FromColorString(string colorString)
		{
			var colorItems = colorString == null ? null : colorString.Split(new [] {','});
			if(colorItems == null || colorItems.Length != 4)
				return null;

            byte r = 0;
            byte b = 0;
            byte g = 0;
            float a = 1.0f;

			byte.TryParse(colorItems[0], out r);
			byte.TryParse(colorItems[1], out g);
			byte.TryParse(colorItems[2], out b);
			float.TryParse (colorItems [3], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out a);
			
			return new Color(r, g, b, a);
		}
		
		public override string ToString()
		{
			return string.Format("[Color: {0}, {1}, {2}, {3}]", R, G, B, A);
		}

#if __ANDROID__

        public Color(SerializationInfo info, StreamingContext ctx)
        {
            // need this constructor because it's expected by BinaryFormatter
            R = info.GetByte("R");
            G = info.GetByte("G");
            B = info.GetByte("B");
            A = (float)info.GetValue("A", typeof(float));
        }
        public void GetObjectData(SerializationInfo info, StreamingContext ctx)
        {
            info.AddValue("R", R);
            info.AddValue("G", G);
            info.AddValue("B", B);
            info.AddValue("A", A);
        }
#endif

    }
}

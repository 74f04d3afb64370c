// Stand-in for Android.Util (Xamarin.Android): the attributes a layout gives a view, display metrics
// with fixed values (a 720 pixel wide screen at density 2), text size units and the log, which goes
// to standard error.
using System;

namespace Android.Util
{
    public interface IAttributeSet
    {
        string GetAttributeValue(string namespaceURI, string name);
    }

    public class DisplayMetrics : Java.Lang.Object
    {
        public int WidthPixels { get { return 720; } }
        public float Density { get { return 2f; } }
    }

    public enum ComplexUnitType { Dip = 1, Sp = 2 }

    public static class Log
    {
        static int Write(string level, string tag, string msg)
        {
            Console.Error.WriteLine("{0}/{1}: {2}", level, tag, msg);
            return 0;
        }

        public static int Verbose(string tag, string msg) { return Write("V", tag, msg); }
        public static int Info(string tag, string msg) { return Write("I", tag, msg); }
        public static int Warn(string tag, string msg) { return Write("W", tag, msg); }
        public static int Error(string tag, string msg) { return Write("E", tag, msg); }
    }
}

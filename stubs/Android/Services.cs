// Stand-in for the small Android namespaces the app reads the device through: Android.Preferences
// (kept in a file in the Personal folder), Android.Provider and Android.Telephony (the device's
// made-up ids: a GSM phone), Android.Net (Uri; Wi-Fi locks that hold nothing), Android.Locations
// (a geocoder that finds nothing), Android.Hardware, and the framework's own Android.Resource ids.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Android.Content;

namespace Android
{
    public sealed class Resource
    {
        public sealed class Id
        {
            public const int List = 16908298;
            public const int Text1 = 16908308;
        }

        public sealed class Animation
        {
            public const int FadeIn = 17432576;
            public const int FadeOut = 17432577;
            public const int SlideInLeft = 17432578;
            public const int SlideOutRight = 17432579;
        }
    }
}

namespace Android.Preferences
{
    public static class PreferenceManager
    {
        /// <summary>
        /// Context is ignored and each call reads the file anew into a new object; Android returns
        /// one cached instance per file.
        /// </summary>
        public static ISharedPreferences GetDefaultSharedPreferences(Context context) { return new SharedPreferences(); }
    }

    /// <summary>One "key=value" a line in the file shared_prefs of the Personal folder.</summary>
    class SharedPreferences : ISharedPreferences, ISharedPreferencesEditor
    {
        static string FilePath { get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "shared_prefs"); } }

        readonly Dictionary<string, string> values = File.Exists(FilePath)
            ? File.ReadAllLines(FilePath).Select(l => l.Split(new[] { '=' }, 2)).ToDictionary(p => p[0], p => p[1])
            : new Dictionary<string, string>();

        /// <summary>
        /// The editor is this object, so a Put is read back at once; Android shows an editor's
        /// changes only after Commit or Apply.
        /// </summary>
        public ISharedPreferencesEditor Edit() { return this; }
        public int GetInt(string key, int defValue) { string v; return values.TryGetValue(key, out v) ? int.Parse(v) : defValue; }
        public ISharedPreferencesEditor PutInt(string key, int value) { values[key] = value.ToString(); return this; }

        public bool Commit()
        {
            File.WriteAllLines(FilePath, values.Select(p => p.Key + "=" + p.Value));
            return true;
        }
    }
}

namespace Android.Provider
{
    public static class Settings
    {
        public static class Secure
        {
            public const string AndroidId = "android_id";
            public static string GetString(ContentResolver resolver, string name) { return name == AndroidId ? "9774d56d682e549c" : null; }
        }
    }
}

namespace Android.Telephony
{
    public enum PhoneType { None = 0, Gsm = 1, Cdma = 2 }

    public class TelephonyManager
    {
        internal static readonly TelephonyManager Shared = new TelephonyManager();
        public string DeviceId { get { return "356938035643809"; } }
        public string SimSerialNumber { get { return "89310410106543789301"; } }
        public PhoneType PhoneType { get { return PhoneType.Gsm; } }
    }
}

namespace Android.Net
{
    public class Uri
    {
        readonly string text;
        Uri(string text) { this.text = text; }
        public static Uri Parse(string uriString) { return new Uri(uriString); }
        public override string ToString() { return text; }
    }
}

namespace Android.Net.Wifi
{
    public enum WifiMode { Full = 1 }

    public class WifiManager
    {
        internal static readonly WifiManager Shared = new WifiManager();

        public WifiLock CreateWifiLock(WifiMode lockType, string tag) { return new WifiLock(); }

        public class WifiLock
        {
            /// <summary>
            /// Both do nothing here; Android's lock keeps Wi-Fi on while held.
            /// </summary>
            public void Acquire() { }
            public void Release() { }
        }
    }
}

namespace Android.Locations
{
    public class Address
    {
        public double Latitude { get; set; }
        public double Longitude { get; set; }
    }

    public class Geocoder
    {
        public Geocoder(Context context) { }

        public Task<IList<Address>> GetFromLocationNameAsync(string locationName, int maxResults)
        {
            // Always empty here, unlike Android's, which asks a geocoding service.
            return Task.FromResult<IList<Address>>(new List<Address>());
        }
    }
}

namespace Android.Hardware
{
    // The app imports this namespace and uses none of its types.
    internal static class Namespace { }
}

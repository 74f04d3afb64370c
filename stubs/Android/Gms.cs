// Stand-in for Google Play services' Android.Gms.Maps.Model (Xamarin binding): a map position.
namespace Android.Gms.Maps.Model
{
    public class LatLng : Java.Lang.Object
    {
        public readonly double Latitude, Longitude;
        public LatLng(double latitude, double longitude) { Latitude = latitude; Longitude = longitude; }
    }
}

// Stand-in for Android.App (Xamarin.Android).
using System;

namespace Android.App
{
    public class Activity
    {
    }
}

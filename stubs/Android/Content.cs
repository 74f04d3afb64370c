// Stand-in for Android.Content (Xamarin.Android): contexts, intents, broadcast receivers and shared
// preferences, and Android.Content.Res (the app's strings and drawables read from its Resources
// folder) and Android.Content.PM. What a context asks of the system goes to AndroidHost.
using System;
using System.Linq;
using Android.OS;
using Android.Runtime;

namespace Android.Content
{
    public abstract class Context : Java.Lang.Object
    {
        public const string LayoutInflaterService = "layout_inflater";
        public const string TelephonyService = "phone";
        public const string WifiService = "wifi";
        public const string NotificationService = "notification";
        public const string AudioService = "audio";

        protected Context() { }
        protected Context(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }

        public Android.Content.Res.Resources Resources { get { return Android.Content.Res.Resources.Shared; } }
        public Android.Content.Res.AssetManager Assets { get { return Android.Content.Res.AssetManager.Shared; } }
        public Context ApplicationContext { get { return Android.App.Application.Context; } }
        public ContentResolver ContentResolver { get { return ContentResolver.Shared; } }

        public object GetSystemService(string name)
        {
            switch (name)
            {
                case LayoutInflaterService: return Android.Views.LayoutInflater.From(this);
                case TelephonyService: return Android.Telephony.TelephonyManager.Shared;
                case WifiService: return Android.Net.Wifi.WifiManager.Shared;
                case NotificationService: return Android.App.NotificationManager.Shared;
                // AudioService is declared above but falls to this null, as does any other name.
                // On Android it gives an AudioManager.
                default: return null;
            }
        }

        public void StartActivity(Intent intent) { AndroidHost.StartActivity(intent); }
        public void StartService(Intent intent) { AndroidHost.StartService(intent); }
        public void RegisterReceiver(BroadcastReceiver receiver, IntentFilter filter) { AndroidHost.Register(this, receiver, filter); }
        public void UnregisterReceiver(BroadcastReceiver receiver) { AndroidHost.Unregister(receiver); }
        public void SendBroadcast(Intent intent) { AndroidHost.Broadcast(intent, false); }
        /// <summary>
        /// The receiver permission is ignored here, so every registered receiver can get the
        /// broadcast.
        /// </summary>
        public void SendOrderedBroadcast(Intent intent, string receiverPermission) { AndroidHost.Broadcast(intent, true); }
    }

    public class ContextWrapper : Context
    {
        public ContextWrapper() { }
        public ContextWrapper(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }
    }

    public class ContentResolver
    {
        internal static readonly ContentResolver Shared = new ContentResolver();
    }

    [Flags]
    public enum ActivityFlags { NewTask = 0x10000000 }

    public class Intent
    {
        public const string ActionView = "android.intent.action.VIEW";
        public const string ActionDial = "android.intent.action.DIAL";
        public const string ActionBootCompleted = "android.intent.action.BOOT_COMPLETED";

        /// <summary>The app's class the intent names; null for an implicit intent.</summary>
        internal Type Component;
        Android.Net.Uri data;
        string className;
        public string Action { get; private set; }
        public Bundle Extras { get; private set; }

        public Intent() { }
        public Intent(string action) { Action = action; }
        public Intent(string action, Android.Net.Uri uri) { Action = action; data = uri; }
        public Intent(Context packageContext, Type type) { Component = type; }

        public Intent SetAction(string action) { Action = action; return this; }
        public Intent SetData(Android.Net.Uri data) { this.data = data; return this; }
        public Intent SetClass(Context packageContext, Type type) { Component = type; return this; }
        public Intent SetClassName(string packageName, string className) { this.className = packageName + "/" + className; return this; }
        /// <summary>
        /// The flags are ignored, so NewTask has no effect here.
        /// </summary>
        public Intent AddFlags(ActivityFlags flags) { return this; }

        Intent Put(string name, object value)
        {
            if (Extras == null) Extras = new Bundle();
            Extras.Put(name, value);
            return this;
        }
        public Intent PutExtra(string name, int value) { return Put(name, value); }
        public Intent PutExtra(string name, string value) { return Put(name, value); }
        public int GetIntExtra(string name, int defaultValue) { return Extras == null ? defaultValue : Extras.GetInt(name, defaultValue); }
        public string GetStringExtra(string name) { return Extras == null ? null : Extras.GetString(name); }

        /// <summary>
        /// Joins the action, data and class name with spaces, unlike Android's "Intent { act=... }"
        /// form.
        /// </summary>
        public override string ToString() { return string.Join(" ", new object[] { Action, data, className }.Where(p => p != null)); }
    }

    public class IntentFilter
    {
        internal readonly string Action;
        public int Priority { get; set; }
        public IntentFilter(string action) { Action = action; }
    }

    public abstract class BroadcastReceiver : Java.Lang.Object
    {
        internal bool Aborted;
        public abstract void OnReceive(Context context, Intent intent);
        public void InvokeAbortBroadcast() { Aborted = true; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class BroadcastReceiverAttribute : Attribute
    {
        public string Permission { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class IntentFilterAttribute : Attribute
    {
        public string[] Actions { get; private set; }
        public string[] Categories { get; set; }
        public IntentFilterAttribute(string[] actions) { Actions = actions; }
    }

    public class ActivityNotFoundException : Exception { }

    public class DialogClickEventArgs : EventArgs
    {
        public int Which { get; private set; }
        internal DialogClickEventArgs(int which) { Which = which; }
    }

    public interface ISharedPreferences
    {
        ISharedPreferencesEditor Edit();
        int GetInt(string key, int defValue);
    }

    public interface ISharedPreferencesEditor
    {
        ISharedPreferencesEditor PutInt(string key, int value);
        bool Commit();
    }
}

namespace Android.Content.Res
{
    public class AssetManager
    {
        internal static readonly AssetManager Shared = new AssetManager();
    }

    /// <summary>Strings come from Resources/values/Strings.xml, named through the app's Resource class.</summary>
    public class Resources
    {
        internal static readonly Resources Shared = new Resources();

        /// <summary>
        /// Each call returns a new default object rather than the device's screen metrics, as
        /// Android does.
        /// </summary>
        public Android.Util.DisplayMetrics DisplayMetrics { get { return new Android.Util.DisplayMetrics(); } }

        public string GetString(int id) { return Android.Views.ViewResources.Text("@string/" + Android.Views.ViewResources.Name("String", id)); }

        public Android.Graphics.Drawables.Drawable GetDrawable(int id)
        {
            return new Android.Graphics.Drawables.BitmapDrawable(this, Android.Graphics.BitmapFactory.DecodeResource(this, id));
        }
    }
}

namespace Android.Content.PM
{
    // The app imports this namespace and uses none of its types.
    internal static class Namespace { }
}

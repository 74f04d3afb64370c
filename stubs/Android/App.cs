// Stand-in for Android.App (Xamarin.Android): activities, the application, services, the manifest
// attributes, alert dialogs and notifications. AndroidHost creates and drives them; dialogs and
// notifications are kept on AndroidHost for the screen.
using System;
using System.Collections.Generic;
using System.Threading;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public bool MainLauncher { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ServiceAttribute : Attribute
    {
        public bool Exported { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ApplicationAttribute : Attribute { }

    public class Application : ContextWrapper
    {
        public Application(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }

        public static Context Context { get; internal set; }
        public static SynchronizationContext SynchronizationContext { get { return Looper.Context; } }

        public virtual void OnCreate() { }
    }

    /// <summary>State goes 0 (new or destroyed), 1 created, 2 started, 3 resumed; the host moves it,
    /// and the fragments follow.</summary>
    public class Activity : ContextWrapper
    {
        internal int State;
        internal Android.Support.V4.App.FragmentManager Fragments;
        internal View ContentView;

        public Intent Intent { get; set; }
        public Application Application { get { return (Application)Application.Context; } }
        public LayoutInflater LayoutInflater { get { return LayoutInflater.From(this); } }

        internal void MoveTo(int target)
        {
            while (State != target)
            {
                if (State < target)
                {
                    State++;
                    // Always passes a null bundle here, which Android does only on a first
                    // creation, not when it rebuilds an activity from saved state.
                    if (State == 1) OnCreate(null);
                    else if (State == 2) OnStart();
                    else OnResume();
                }
                else if (--State == 1) OnStop();
                if (Fragments != null) Fragments.Dispatch();
            }
        }

        protected virtual void OnCreate(Bundle savedInstanceState) { }
        protected virtual void OnStart() { }
        protected virtual void OnResume() { }
        protected virtual void OnStop() { }

        public virtual bool OnKeyDown(Keycode keyCode, KeyEvent e)
        {
            if (keyCode != Keycode.Back) return false;
            OnBackPressed();
            return true;
        }

        public virtual void OnBackPressed() { Finish(); }

        public void Finish() { new Handler().Post(() => AndroidHost.Finish(this)); }

        public void SetContentView(int layoutResId) { ContentView = LayoutInflater.Inflate(layoutResId, null, false); }
        public View FindViewById(int id) { return ContentView == null ? null : ContentView.FindViewById(id); }
        public T FindViewById<T>(int id) where T : View { return ContentView == null ? null : ContentView.FindViewById<T>(id); }

        public void RunOnUiThread(Action action)
        {
            if (Thread.CurrentThread == Looper.MainLooper.thread) action();
            else new Handler().Post(action);
        }

        /// <summary>
        /// The request code is ignored and the activity is simply started, so no result comes back
        /// as it would on Android.
        /// </summary>
        public void StartActivityForResult(Intent intent, int requestCode) { StartActivity(intent); }
    }

    public enum StartCommandResult { Sticky = 1 }

    [Flags]
    public enum StartCommandFlags { }

    public abstract class Service : ContextWrapper
    {
        public virtual void OnCreate() { }
        public abstract IBinder OnBind(Intent intent);
        public virtual StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId) { return StartCommandResult.Sticky; }
        public virtual void OnDestroy() { }
    }

    /// <summary>Shown on the device's screen until a button is tapped or it is dismissed.</summary>
    public class AlertDialog
    {
        internal string Title, Message;
        internal bool Cancelable = true;
        internal readonly List<Tuple<int, string, EventHandler<DialogClickEventArgs>>> Buttons = new List<Tuple<int, string, EventHandler<DialogClickEventArgs>>>();

        public void SetTitle(string title) { Title = title; }
        public void SetMessage(string message) { Message = message; }
        public void SetButton(string text, EventHandler<DialogClickEventArgs> handler) { SetButton(-1, text, handler); }
        public void SetButton2(string text, EventHandler<DialogClickEventArgs> handler) { SetButton(-2, text, handler); }

        internal void SetButton(int which, string text, EventHandler<DialogClickEventArgs> handler)
        {
            Buttons.RemoveAll(b => b.Item1 == which);
            Buttons.Add(Tuple.Create(which, text, handler));
        }

        public void Show() { lock (AndroidHost.Dialogs) if (!AndroidHost.Dialogs.Contains(this)) AndroidHost.Dialogs.Add(this); }
        public void Dismiss() { lock (AndroidHost.Dialogs) AndroidHost.Dialogs.Remove(this); }

        public class Builder
        {
            readonly AlertDialog dialog = new AlertDialog();

            public Builder(Context context) { }
            public Builder SetTitle(string title) { dialog.SetTitle(title); return this; }
            public Builder SetMessage(string message) { dialog.SetMessage(message); return this; }
            public Builder SetCancelable(bool cancelable) { dialog.Cancelable = cancelable; return this; }
            public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler) { dialog.SetButton(-1, text, handler); return this; }
            public Builder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler) { dialog.SetButton(-2, text, handler); return this; }
            public AlertDialog Create() { return dialog; }
            public AlertDialog Show() { dialog.Show(); return dialog; }
        }
    }

    [Flags]
    public enum NotificationFlags { AutoCancel = 16 }

    [Flags]
    public enum PendingIntentFlags { UpdateCurrent = 134217728 }

    public class PendingIntent
    {
        internal Intent Intent;

        /// <summary>
        /// The request code and flags are ignored and every call makes a new object. On Android,
        /// UpdateCurrent updates a matching existing pending intent.
        /// </summary>
        public static PendingIntent GetActivity(Context context, int requestCode, Intent intent, PendingIntentFlags flags)
        {
            return new PendingIntent { Intent = intent };
        }
    }

    public class Notification
    {
        internal string Title, Text;
        internal PendingIntent ContentIntent;
        public Java.Lang.String TickerText { get; set; }
        public NotificationFlags Flags { get; set; }

        public void SetLatestEventInfo(Context context, string contentTitle, string contentText, PendingIntent contentIntent)
        {
            Title = contentTitle;
            Text = contentText;
            ContentIntent = contentIntent;
        }

        public class Style { }

        public class BigTextStyle : Style
        {
            /// <summary>
            /// The text is dropped here, whereas on Android the expanded notification shows it.
            /// </summary>
            public BigTextStyle BigText(string text) { return this; }
        }

        public class Builder
        {
            readonly Notification notification = new Notification();

            public Builder(Context context) { }
            public Builder SetContentTitle(string title) { notification.Title = title; return this; }
            public Builder SetContentText(string text) { notification.Text = text; return this; }
            /// <summary>
            /// The icon and style setters below ignore their arguments and only return the builder.
            /// </summary>
            public Builder SetSmallIcon(int icon) { return this; }
            public Builder SetLargeIcon(Android.Graphics.Bitmap icon) { return this; }
            public Builder SetStyle(Style style) { return this; }
            public Notification Build() { return notification; }
        }
    }

    /// <summary>Notifications go to AndroidHost.Notifications, one per id.</summary>
    public class NotificationManager
    {
        internal static readonly NotificationManager Shared = new NotificationManager();

        public void Notify(int id, Notification notification)
        {
            lock (AndroidHost.Notifications) AndroidHost.Notifications[id] = notification;
        }
    }
}

// Stand-in for the Gcm.Client library (Google Cloud Messaging for Xamarin.Android). Registration
// gives an id made on the device (a GUID kept in the Personal folder); GcmClient.Push plays a pushed
// message. Both are broadcast to the app's GcmBroadcastReceiverBase<T> receiver, which starts its
// GcmServiceBase service as the library does.
using System;
using System.IO;
using Android.App;
using Android.Content;
using Android.OS;

namespace Gcm.Client
{
    public static class Constants
    {
        public const string PERMISSION_GCM_INTENTS = "com.google.android.c2dm.permission.SEND";
        internal const string INTENT_FROM_GCM_REGISTRATION_CALLBACK = "com.google.android.c2dm.intent.REGISTRATION";
        internal const string INTENT_FROM_GCM_MESSAGE = "com.google.android.c2dm.intent.RECEIVE";
        internal const string EXTRA_REGISTRATION_ID = "registration_id";
    }

    public class Resource
    {
        public class String
        {
            public static int library_name;
        }
    }

    public static class GcmClient
    {
        static string IdFile { get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "gcm_registration_id"); } }

        /// <summary>
        /// Checks nothing here; the library's CheckDevice and CheckManifest throw when the device
        /// or manifest lacks what GCM needs.
        /// </summary>
        public static void CheckDevice(Context context) { }
        public static void CheckManifest(Context context) { }

        /// <summary>
        /// Sender ids are ignored, and the file keeps the id, so each call gives the same id.
        /// </summary>
        public static void Register(Context context, params string[] senderIds)
        {
            if (!File.Exists(IdFile)) File.WriteAllText(IdFile, Guid.NewGuid().ToString("N"));
            var intent = new Intent(Constants.INTENT_FROM_GCM_REGISTRATION_CALLBACK);
            intent.PutExtra(Constants.EXTRA_REGISTRATION_ID, File.ReadAllText(IdFile));
            context.SendBroadcast(intent);
        }

        /// <summary>The id Register made, or "" before registration.</summary>
        public static string GetRegistrationId(Context context)
        {
            return File.Exists(IdFile) ? File.ReadAllText(IdFile) : "";
        }

        /// <summary>A message pushed to the device: its text is the "message" extra.</summary>
        public static void Push(string text)
        {
            var intent = new Intent(Constants.INTENT_FROM_GCM_MESSAGE);
            intent.PutExtra("message", text);
            Application.Context.SendBroadcast(intent);
        }
    }

    public abstract class GcmBroadcastReceiverBase<TService> : BroadcastReceiver where TService : GcmServiceBase
    {
        public override void OnReceive(Context context, Intent intent)
        {
            intent.SetClass(context, typeof(TService));
            context.StartService(intent);
        }
    }

    public abstract class GcmServiceBase : Service
    {
        protected GcmServiceBase(params string[] senderIds) { }

        public override IBinder OnBind(Intent intent) { return null; }

        public override StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId)
        {
            // A registration intent always goes to OnRegistered; the library sends error or
            // unregistered results to OnError or OnUnRegistered.
            if (intent.Action == Constants.INTENT_FROM_GCM_REGISTRATION_CALLBACK)
                OnRegistered(this, intent.GetStringExtra(Constants.EXTRA_REGISTRATION_ID));
            else if (intent.Action == Constants.INTENT_FROM_GCM_MESSAGE)
                OnMessage(this, intent);
            return base.OnStartCommand(intent, flags, startId);
        }

        protected abstract void OnRegistered(Context context, string registrationId);
        protected abstract void OnUnRegistered(Context context, string registrationId);
        protected abstract void OnMessage(Context context, Intent intent);
        protected abstract void OnError(Context context, string errorId);
        protected virtual bool OnRecoverableError(Context context, string errorId) { return true; }
    }
}

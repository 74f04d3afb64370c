/*
 * Declares a broadcast receiver for GCM receive, retry and registration intents and for boot
 * completion. The work is handed to PushHandlerService through the generic Gcm.Client base class,
 * and SENDER_IDS supplies the sender id.
 */
using System;
using Android;
using Android.App;
using Android.Content;

namespace MideRo
{
	[IntentFilter (new[] { "com.google.android.c2dm.intent.RECEIVE" }, Categories = new[] { "@PACKAGE_NAME@" })]
    [IntentFilter (new[] { "com.google.android.gcm.intent.RETRY" }, Categories = new[] { "@PACKAGE_NAME@" })]
    [IntentFilter (new[] { "com.google.android.c2dm.intent.REGISTRATION" }, Categories = new[] { "@PACKAGE_NAME@" })]
    [Android.Content.BroadcastReceiver (Permission = Gcm.Client.Constants.PERMISSION_GCM_INTENTS)]
    [IntentFilter (new[] { Intent.ActionBootCompleted }) ]
    public class GcmBroadcastReceiver : Gcm.Client.GcmBroadcastReceiverBase<PushHandlerService>
    {
        public const string TAG = "PushSharp-GCM";
        // Runs once, when the class is first used. It reads the gcm_sender string through the
        // application context, so that context must already exist by then.
        public static string[] SENDER_IDS = new string[] {Android.App.Application.Context.Resources.GetString (Resource.String.gcm_sender) };
       
    }
}

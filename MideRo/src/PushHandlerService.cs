/*
 * Runs as an Android service that receives Google Cloud Messaging callbacks. On registration it
 * sends the device's Android ID, the appID string resource and the GCM registration ID to a web
 * service as a form-encoded POST. For each incoming message it logs every extra and, when a
 * "message" extra is present, shows a notification that opens SplashActivity. registerToken is
 * static and reads everything through Application.Context, so it can run outside the service. It
 * reads the registration ID back from GcmClient rather than using the one passed to OnRegistered.
 * Errors are only logged.
 */
using System;
using System.Text;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Util;
using Gcm.Client;
using System.Net;
using Android.Provider;
using Android.Telephony;
using Android.Preferences;
using Java.Net;
using Android.Media;
using Android.Graphics;


namespace MideRo
{

	[Service] // Must use the service tag
		public class PushHandlerService : GcmServiceBase
		{
			const string TAG = "GCM-SAMPLE";
			/// <summary>
			/// The base class is handed the sender IDs that GcmBroadcastReceiver holds, so the
			/// service and receiver share one source of those IDs.
			/// </summary>
			public PushHandlerService () : base (GcmBroadcastReceiver.SENDER_IDS)
			{
			}

			protected override	void OnRegistered (Context context, string registrationId)
			{
				Log.Verbose (TAG, "GCM Registered: " + registrationId);
				// Posting happens only after a successful registration, so GcmClient can return
				// the new ID inside registerToken.
				registerToken ();
			}

			protected override void OnUnRegistered (Context context, string registrationId)
			{
				Log.Verbose (TAG, "GCM Unregistered: " + registrationId);
			}

			protected override void OnMessage (Context context, Intent intent)
			{
				Log.Info (TAG, "GCM Message Received!");

				var msg = new StringBuilder ();


				if (intent != null && intent.Extras != null) {
					// Only a push that carries a "message" extra shows a notification.
					var message = intent.Extras.Get ("message");
					if (message != null)
						createNotification (message.ToString ());
					// Each extra becomes one "key=value" line, so a push with extras message and
					// title yields two lines.
					foreach (string key in intent.Extras.KeySet()) {
						msg.AppendLine (key + "=" + intent.Extras.Get (key).ToString ());
					}}

				Console.WriteLine ("Total message is {0}", msg.ToString ());
			}

			protected override bool OnRecoverableError (Context context, string errorId)
			{
				Log.Warn (TAG, "Recoverable Error: " + errorId);

				// The retry decision is left to the base implementation; this override only adds a
				// warning log.
				return base.OnRecoverableError (context, errorId);
			}

			protected override void OnError (Context context, string errorId)
			{
				Log.Error (TAG, "GCM Error: " + errorId);
			}


			void createNotification(string desc)
			{


				NotificationManager notificationManager = GetSystemService (Context.NotificationService) as NotificationManager;

				var uiIntent = new Intent(this, typeof(SplashActivity));

				Bitmap originalIcon = BitmapFactory.DecodeResource (this.Resources, Resource.Drawable.Icon); 
				// The icon is stretched to exactly 125x125 whatever its original aspect ratio,
				// with filtering turned off.
				Bitmap icon = Bitmap.CreateScaledBitmap (originalIcon, 125, 125, false);

				Notification.Builder builder = new Notification.Builder(this)
					.SetContentTitle(this.Resources.GetString(Resource.String.app_name))
					.SetContentText(desc)
					.SetSmallIcon (Resource.Drawable.Icon)
					.SetLargeIcon(icon);

				Notification.BigTextStyle style = new Notification.BigTextStyle();
				style.BigText (desc);
				// BigTextStyle lets long message text expand in the shade instead of being cut to
				// one line.
				builder.SetStyle (style);

				Notification notification =builder. Build ();
				notification.TickerText = new Java.Lang.String(desc);
				// AutoCancel removes the notification once the user taps it.
				notification.Flags = NotificationFlags.AutoCancel;
				// Called after Build, this sets the title, text and tap action on the built
				// notification, and the tap opens SplashActivity.
				notification.SetLatestEventInfo(Application.Context, this.Resources.GetString(Resource.String.app_name), desc, PendingIntent.GetActivity(Application.Context, 0, uiIntent, 0));


				// The fixed id 1 means each new push replaces the previous notification instead of
				// stacking.
				notificationManager.Notify (1, notification);

			}


			public static string registerToken()
			{
				//Obtain the shared Preferences object
				ISharedPreferences prefs = PreferenceManager
					.GetDefaultSharedPreferences(Application.Context);


				//Get the current values
				string networkId = string.Empty;
				string simId     = string.Empty;

				// "phone" is the telephony service name, and the cast fails if another type comes
				// back.
				TelephonyManager TelephonyMgr =(TelephonyManager) Application.Context.GetSystemService("phone");

				if (TelephonyMgr != null)
				{
					// Each value stays an empty string when the device reports null or empty.
					if (string.IsNullOrEmpty(TelephonyMgr.DeviceId) == false)
						networkId = TelephonyMgr.DeviceId;
					if (string.IsNullOrEmpty(TelephonyMgr.SimSerialNumber) == false)
						simId = TelephonyMgr.SimSerialNumber;
				}

				// :( we return SSAID (Android Id) which can be different from publically advertised Google Advertising Id (GAID).
				var android_id = Settings.Secure.GetString(Application.Context.ContentResolver, Settings.Secure.AndroidId);

				String apiId = Application.Context.Resources.GetString(Resource.String.appID);

				// Builds a URL that is only logged; the actual request goes to updateTokenUrl below.
				string url = DebugUrls.RegisterTokenUrl(apiId, android_id,GcmClient.GetRegistrationId(Application.Context)).ToString();

				WebClient webClient = new WebClient ();

				Console.WriteLine ("Url voor comment is {0}", url);


				// The body takes the form "UDID=a&AppID=b&Token=c", and the registration ID is
				// fetched a second time here.
				string param =  String.Format("UDID={0}&AppID={1}&Token={2}",android_id,apiId,GcmClient.GetRegistrationId(Application.Context));

				HttpURLConnection httpURLConnection = null;

				URL updateTokenUrl = new URL ("https://dorronex.com/service/app.asmx/UpdateToken");

				// Obtain post param bytes
				byte[] bytes = Encoding.UTF8.GetBytes (param);

				try{
					// Open a HTTP connection to the URL
					httpURLConnection = (HttpURLConnection) updateTokenUrl.OpenConnection();
					// Allow Outputs
					httpURLConnection.DoOutput = true;
					// Don't use a cached copy.
					httpURLConnection.UseCaches = false;
					// Set the fixed length stream
					httpURLConnection.SetFixedLengthStreamingMode (bytes.Length);
					// Set HTTP method to POST
					httpURLConnection.RequestMethod = "POST";
					// Context type
					httpURLConnection.SetRequestProperty ("Content-Type", "application/x-www-form-urlencoded;charset=UTF-8");

					// Write parameters to post request
					httpURLConnection.OutputStream.Write (bytes, 0, bytes.Length);

					// Get response code
					HttpStatus responseCode = httpURLConnection.ResponseCode;
					// Only 200 counts as success, so 201 or 204 would also be logged as a failure.
					if (responseCode != HttpStatus.Ok) {
						Console.WriteLine ("Post failed with error code " + responseCode);
					} else {
						Console.WriteLine ("Got response " + httpURLConnection.ResponseMessage);
					}} catch (Exception e) {
						// No network or no server: logged like a post the server refused.
						Console.WriteLine ("Post failed: " + e.Message);
					} finally {
						// The connection stays null when opening it threw, so disconnect runs only
						// on a connection that was opened. The method always returns an empty
						// string.
						if (httpURLConnection != null) {
							httpURLConnection.Disconnect ();
						}}  return "";
				}


			}}

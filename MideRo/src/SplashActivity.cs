/*
 * Launcher activity that shows the splash image, derives a client id from device identifiers, then
 * chains requests through RequestManager: app defaults, then theme, then theme images. Each step
 * starts only from the finished handler of the one before, and a null entity ends the chain there,
 * leaving the splash on screen. Defaults and theme go to their singleton managers, the user id to
 * shared preferences, and images to the template directory. Once every image request has answered,
 * or at once if there are none, MainActivity starts with the app id.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Graphics;
using Android.Telephony;
using Android.Provider;
using Android.Webkit;
using Android.Preferences;
using Java.Util;
using System.IO;
using Android.Support.V4.App;
using Android.Widget;
using Dorronex.Core;
using System;
using System.Linq;
using System.Runtime.Serialization.Json;
using System.Text;
using Android.Runtime;

namespace MideRo
{
	[Activity (Label = "HomeActivity", MainLauncher = true)]
	public class SplashActivity : Activity
	{
		protected override void OnCreate (Bundle bundle)
		{		
			base.OnCreate (bundle);
			SetContentView (Resource.Layout.Splash);
			var splashView = FindViewById<ImageView> (Resource.Id.imageViewSplash);
			DorronexApplication.Current.retrievedOnce = false;
			var image = BitmapFactory.DecodeResource (this.Resources, Resource.Drawable.splash);
			splashView.SetImageBitmap (image);
			// The app id comes from a string resource and is later parsed with Int32.Parse, which
			// throws on a non-numeric value.
			String appIDvar  = this.Resources.GetString(Resource.String.appID).ToString();
			String deviceId_string = string.Empty;
			String serialNumber_sim = string.Empty;
			// Telephony Manager
			TelephonyManager _telephonyManager = (TelephonyManager)ApplicationContext.GetSystemService(Context.TelephonyService);
			//Device ID
			if(_telephonyManager !=null){
				// A missing or empty identifier stays an empty string, and its hash code still
				// feeds the id below.
				if (!string.IsNullOrEmpty(_telephonyManager.DeviceId))
					deviceId_string = _telephonyManager.DeviceId;

				// SIM card serial number
				if (!string.IsNullOrEmpty(_telephonyManager.SimSerialNumber))
					serialNumber_sim = _telephonyManager.SimSerialNumber;
			}
			// android id
			String android_id = Settings.Secure.GetString(this.ApplicationContext.ContentResolver, Settings.Secure.AndroidId);
			//combining deviceID + SIM number+ android ID
			UUID deviceId = new UUID(android_id.GetHashCode(), ((long)deviceId_string.GetHashCode() << 32) | serialNumber_sim.GetHashCode());
			// The UUID's high 64 bits are the android id hash; the low 64 are the device id hash
			// shifted left 32, ORed with the SIM serial hash. That int is sign-extended, so a SIM
			// hash of -1 sets all low bits whatever the device hash is.
			string clientID = deviceId.ToString();
			LoadDefaults (Int32.Parse (appIDvar), clientID);
		}

		void LoadDefaults (int appId, String clientId)
		{
			RequestManager reqManager = RequestManager.Instance;	
			Uri defaultsUri = DebugUrls.AppDefaultsUrl (appId, clientId);
			Console.WriteLine ("URL is {0}", defaultsUri);
			EntityRequest<AppDefaultsEntity> reqDefaults =new EntityRequest<AppDefaultsEntity>(defaultsUri);
		
			var isValidRequest = reqDefaults != null;
			Console.WriteLine ("There is a valid request: {0}", isValidRequest);
			
			reqDefaults.RequestFinishedEventHandler += (sender, e) => 
			{			
				if (e.Entity == null) {
					Console.WriteLine ("There is no entity " + e.Exception);
					return;
				}
				Console.WriteLine ("There is an entity, moving on");
				AppDefaultsManager defaultManager = AppDefaultsManager.Instance;
				defaultManager.AppDefaults = e.Entity;
				ISharedPreferences myPrefs = PreferenceManager.GetDefaultSharedPreferences(this);
				ISharedPreferencesEditor prefEditor = myPrefs.Edit ();
				// Stored under "userID" in the default shared preferences; Commit writes it
				// synchronously.
				prefEditor.PutInt ("userID", defaultManager.AppDefaults.UserId);
				Console.WriteLine (" User id is " +defaultManager.AppDefaults.UserId);
				prefEditor.Commit ();
				LoadTheme (appId, e.Entity);
			};
			reqManager.AddRequest (reqDefaults);
		}
	 
		void LoadTheme (int appId, AppDefaultsEntity defaults)
		{	
			var reqManager = RequestManager.Instance;	
			var themeUri = DebugUrls.ThemeUrl (appId, defaults.ThemeId);
			var reqTheme = new EntityRequest<ThemeEntity>(themeUri);
		
			reqTheme.RequestFinishedEventHandler += (sender, e) => {
				
				if (e.Entity == null) {
					Console.WriteLine ("There is no entity " + e.Exception);
					return;
				}

				ThemeManager.Instance.Theme = e.Entity;
				LoadThemeImages (appId, e.Entity);

				Console.WriteLine("Er is iets opgeslagen, zou verder moeten gaan");

			};
			reqManager.AddRequest (reqTheme);
		}

		void LoadThemeImages (int appId, ThemeEntity theme)
		{
			Console.WriteLine ("Downloading images....");
			
			var reqManager = Dorronex.Core.RequestManager.Instance;
			// Counts down once per answered image, saved or not; the home screen opens when it
			// reaches zero, or at once for a theme without images.
			int imagesToLoad = theme.ImageUrls.Length;
			foreach (Uri imageUri in theme.ImageUrls) {
				// Declared inside the loop and captured by one request only, so it counts at most
				// that image's single failure.
				var missingImageCount = 0;
				var path = imageUri.AbsolutePath;
				
				var reqImage = new Dorronex.Core.DataRequest (imageUri);
	
				reqImage.RequestFinishedEventHandler += (sender, e) => {				
					if (e.Stream != null) {
						var filename = System.IO.Path.GetFileName(path);	
						filename = filename.Replace(".png", "@2x.png");
						Dorronex.Core.FileManager.WriteFile (Dorronex.Core.FileManager.TemplateDirPath, filename, e.Stream);
						Console.WriteLine ("Saved image {0}", filename);
					} 
					else {
						missingImageCount++;
						
						var msgError = String.Format ("Failed to load image from URL: {0}", path);
						Console.WriteLine ("{0} - {1}", msgError, e);
						
					}
										
					if (missingImageCount > 0) {
						var msgError = String.Format ("Could not retrieve {0} template image(s) from service.", missingImageCount);
						Console.WriteLine ("{0}", msgError);
					} 
					// Every handler decrements the shared counter, and the one that brings it to
					// zero starts MainActivity on the UI thread.
					if(--imagesToLoad == 0){
						RunOnUiThread(() => SetupHomeActivity(appId, theme));
					}
				};
				reqManager.AddRequest (reqImage);
			} //endforeach
			// With no URLs no handlers exist, so this is the only path onward.
			if (theme.ImageUrls.Length == 0)
				SetupHomeActivity (appId, theme);
		}

		/// <summary>
		/// Finish removes the splash, so Back from MainActivity does not return to it.
		/// </summary>
		void SetupHomeActivity(int appId, ThemeEntity theme){
			
				Intent mainActivity = new Intent (this, typeof(MainActivity));
				mainActivity.PutExtra ("appId", appId);
				StartActivity (mainActivity);
				Finish ();			
		}
		void ConfigureBackgroundView(){

		}
	}
}

/*
 * Main screen hosting fragments. It reads the app id from its start intent, shows the template
 * wallpaper, adds the home-screen fragment and, when the app defaults enable audio, a music player
 * fragment tagged "MusicPlayer", then registers with GCM. While the activity is started, a
 * priority-1000 receiver catches song-start broadcasts, forwards them through GetMusic to that
 * tagged fragment, and aborts an ordered broadcast so lower-priority receivers miss it. OnResume
 * records this activity as the application's current activity.
 */
using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Provider;
using Android.Telephony;
using Android.Graphics.Drawables;
using Android.Graphics;
using System.Json;
using Dorronex.Core;
using Android.Webkit;
using Android.Media;

using Android.Content.Res;
using Android.Support.V7.App;
using Android.Support.V4.Widget;
using Android.Support.V4.App;
using Android.Support.V4.View;

using Android.Support.V7.Widget;
using Gcm.Client;


namespace MideRo
{	
	[Activity]
	public class MainActivity : FragmentActivity
	{
		
		public int AppId{get; private set;}
		public int header_index{get;set;}

		MusicReceiver receiver;
		
		/// <summary>
		/// The cast relies on the receiver being registered by MainActivity itself, which OnStart
		/// does.
		/// </summary>
		class MusicReceiver : BroadcastReceiver{
			public override void OnReceive(Context context, Intent intent){
				((MainActivity)context).GetMusic(intent);
				this.InvokeAbortBroadcast ();
			}
		}
		
		protected override void OnCreate (Bundle savedInstanceState)
		{	
			base.OnCreate (savedInstanceState);
			receiver = new MusicReceiver ();
			header_index = 0;
			// Falls back to 68 when the intent has no "appId" extra; SplashActivity puts one in.
			var appID = Intent.GetIntExtra("appId", 68);
			AppId = appID;

			Console.WriteLine("[{0}] App ID is {1}", "MainActivity", appID);
			SetContentView(Resource.Layout.MainActivity);

			RunOnUiThread (() => {
				var image = FindViewById<ImageView>(Resource.Id.mainActivityWall);
				Bitmap bitmap = Dorronex.Core.FileManager.GetTemplateBitmap("wallpaper");
				image.SetImageBitmap(bitmap);
			});
			
			// Running pending transactions right after the commit makes the home fragment exist
			// before the music fragment is added.
			HomeScreenFragment fragment = HomeScreenFragment.newInstance(AppId);
			Android.Support.V4.App.FragmentTransaction transaction = SupportFragmentManager.BeginTransaction();
			transaction.Add(Resource.Id.mainView,fragment);
			transaction.Commit();
			SupportFragmentManager.ExecutePendingTransactions ();

			
			GcmClient.CheckDevice (this);
			GcmClient.CheckManifest (this);
			GcmClient.Register (this, GcmBroadcastReceiver.SENDER_IDS);

			// Add Music Fragment
			Dorronex.Core.AppDefaultsManager manager = Dorronex.Core.AppDefaultsManager.Instance;
			// These defaults are filled by SplashActivity before it starts this activity.
			if (manager.AppDefaults.AudioPlayerEnabled == true) {
		
				MusicPlayer musicfrag = new MusicPlayer();		
				transaction = SupportFragmentManager.BeginTransaction();
				transaction.Add(Resource.Id.music_player_fragment,musicfrag, "MusicPlayer");
				transaction.Commit();
			}

			SupportFragmentManager.ExecutePendingTransactions ();
		}
		
		protected override void OnStart ()
		{
			
			base.OnStart ();
			var filter = new IntentFilter ("com.xamarin.action.STARTINGSONG") { Priority = 1000 };
			// The receiver is registered on every start and unregistered on every stop.
			RegisterReceiver (receiver, filter);
		}

		protected override void OnStop ()
		{
			UnregisterReceiver (receiver);
			base.OnStop ();
		}
		
		protected override void OnResume ()
		{
			base.OnResume ();
			DorronexApplication app = (DorronexApplication)Application;
			app.currentActivity = this;
		}
		

		
		/// <summary>
		/// Back first walks the web view's history when one is on screen and can go back; otherwise
		/// normal handling applies, which may close the activity.
		/// </summary>
		public override bool OnKeyDown(Android.Views.Keycode keyCode, KeyEvent e){
			WebView webView = (WebView)FindViewById(Resource.Id.webview);
			if ((webView != null) && (keyCode == Keycode.Back) && webView.CanGoBack()) {
				webView.GoBack();
				return true;
			}
			return base.OnKeyDown(keyCode, e);
		}

		public void GetMusic(Intent extras){
			var frag = (SupportFragmentManager.FindFragmentByTag("MusicPlayer") as MusicPlayer);
			// With the audio player disabled there is no frag, and the radio's progress is not shown.
			if (frag != null)
				frag.GetMusic (extras);
		}
	}
}

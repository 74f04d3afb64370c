/*
 * Provides an unexported service that streams audio through a single MediaPlayer, driven by action
 * intents from the store and player screens. OnStartCommand dispatches each action. Play sets the
 * source, prepares the player asynchronously and starts playback once Prepared fires. It also
 * takes a Wi-Fi lock and starts a 250 ms loop that broadcasts the position and duration as ordered
 * ActionNewSong broadcasts. When a track completes, NewSong asks the application for the next song
 * and plays it. Stop resets the player and releases the lock, and OnDestroy ends the loop and
 * releases the player. The paused flag and the progress delegate are shared across these calls.
 */
using System;
using Android.Content;
using Android.Media;
using Android.Net.Wifi;

using Android.App;
using Android.OS;
using Android.Util;
using Android.Net;

namespace MideRo {
    [Service (Exported = false)]
    [IntentFilter (new String[]{ActionPlay,
        ActionPause, ActionStop,
        ActionResume, ActionNewSong,
        ActionSeekTo}
        )]
    public class StreamingBackgroundService : Service  {
        
        // These strings serve both as command actions sent to this service and, for ActionNewSong,
        // as the broadcast action that carries progress.
        public const string ActionPlay = "com.xamarin.action.PLAY";
        public const string ActionPause = "com.xamarin.action.PAUSE";
        public const string ActionStop = "com.xamarin.action.STOP";
        public const string ActionResume = "com.xamarin.action.RESUME";
        public const string ActionNewSong = "com.xamarin.action.STARTINGSONG";
        public const string ActionSeekTo = "com.xamarin.action.SEEKTO";
        private const string Mp3 = "http://media.example/sample.mp3";
        
        private const int NotificationId = 1;
        
        // Stays null until the first Play. NewSong and OnDestroy release it and set it back to
        // null, so the next Play builds a fresh one.
        MediaPlayer player;
        AudioManager audioManager;
        WifiManager wifiManager;
        WifiManager.WifiLock wifiLock;
        // Set by Pause and cleared by Resume, Stop and Play's resume path. Play checks it to
        // decide whether to restart without loading a new source.
        bool paused;
        string title;
        // Set when the player is prepared and 0 until then. While it is 0, progress broadcasts
        // leave out the duration extra.
        int duration;
        // Holds the progress loop that is currently allowed to run. Replacing it or setting it to
        // null stops the older loop.
        Action progress;
        
        public override void OnCreate ()
        {
            base.OnCreate ();
            audioManager = (AudioManager)GetSystemService (AudioService);
            wifiManager = (WifiManager)GetSystemService (Context.WifiService);
        }
        
        public override IBinder OnBind (Intent intent)
        {
            // Returning null means the service cannot be bound; clients reach it only through
            // StartService intents.
            return null;
        }
        
        // Returning Sticky means the system may recreate the service after it is killed and call
        // this again with a null intent, which has no action and so runs no command.
        public override StartCommandResult OnStartCommand (Intent intent, StartCommandFlags flags, int startId)
        {
            Console.WriteLine("Command received: {0}", intent?.Action );
            string url;
            // A null intent or an unknown action falls through to default and does nothing.
            switch (intent?.Action) {
            case ActionPlay:
                // The URL always comes from the "url" extra of the intent, never from the Mp3
                // constant.
                url = intent.GetStringExtra("url");
                Play (url);
                break;
            case ActionStop:
                Stop ();
                break;
            case ActionPause:
                Console.WriteLine("Calling pause");
                Pause ();
                break;
            case ActionResume:
                Resume ();
                break;
            case ActionNewSong:
                NewSong ();
                break;
            case ActionSeekTo:
                // A missing position extra gives 0, which seeks to the start.
                int position = intent.GetIntExtra ("position", 0);
                seekTo (position);
                break;
            default: break;
            }
            return StartCommandResult.Sticky;
        }
        
        void IntializePlayer ()
        {
            player = new MediaPlayer ();
            player.SetAudioStreamType (Android.Media.Stream.Music);
            // The partial wake lock keeps the CPU running during playback with the screen off,
            // which needs the WAKE_LOCK permission.
            player.SetWakeMode (ApplicationContext, global::Android.OS.WakeLockFlags.Partial);
            
            // Each new player gets this handler once. Playback begins only here, after the
            // asynchronous prepare finishes, and the duration is known only from this point.
            player.Prepared += (sender, args) => {
                player.Start();
                duration = player.Duration;
            };
            // Completion moves straight to the next track, so tracks play one after another
            // without a new command.
            player.Completion += (sender, args) => { 
                Console.WriteLine ("Called Completion");
                NewSong();
            };
            // A playback error resets the player through Stop and does not move on to a next song.
            player.Error += (sender, args) => {
                Console.WriteLine ("Error in playback resetting: " + args.What);
                Stop ();
                
            };
        }
        
        // As an async void method, its caller does not wait for it. Errors thrown after the await
        // are caught by the try block below, not by OnStartCommand.
        async void Play (string mp3)
        {
            // Resumes a paused player without loading the source again. In that case the mp3
            // argument is only stored as title.
            if (paused && player != null) {
                paused = false;

                player.Start ();
                
                StartForeground(mp3);
                
                title = mp3;
                
                return;
            }

            if (player == null) {
                IntializePlayer ();
            }
            
            // While the player is already playing, a new URL is ignored. This is why StoreFragment
            // sends Stop before Play.
            if (player.IsPlaying)
                return;

            try {                
                // Setting a data source needs an idle player. Both a new player and one reset by
                // Stop are idle.
                await player.SetDataSourceAsync (ApplicationContext, Android.Net.Uri.Parse(mp3));
                player.PrepareAsync();

                player.Prepared += delegate {
                    Console.WriteLine("Player prepared!");
                };

                AquireWifiLock ();
                StartForeground(mp3);
                
                var newSongIntent = new Intent (ActionNewSong);
                // This first broadcast has no extras, so a receiver reading "time" gets 0.
                SendOrderedBroadcast (newSongIntent, null);
                                
                Handler handler = new Handler();
                Action act = () => {};
                // The lambda is assigned twice so it can post itself again; the captured variable
                // act refers to the final delegate when it runs. Only the latest Play's loop goes
                // on: a newer Play or OnDestroy replaces progress, which ends this one.
                act = () => {
                    if (progress != act)
                        return;
                    int ms = player.CurrentPosition;
                    
                    var broadCastIntent = new Intent (ActionNewSong);
                    broadCastIntent.PutExtra ("time", ms);
                    // Leaves out the duration until Prepared has set it, so the player fragment's
                    // seek bar keeps its old maximum.
                    if (duration > 0) {
                        broadCastIntent.PutExtra ("duration", duration);
                    }
                    
                    SendOrderedBroadcast (broadCastIntent, null);
                    // Reposts itself every 250 ms, which gives four position updates per second
                    // until progress changes.
                    handler.PostDelayed(act, 250);
                };
                progress = act;
                handler.PostDelayed(act, 250);
                                
            } catch (Exception ex) {
                Console.WriteLine ("Unable to start playback: " + ex);
            }
        }
        
        // Takes milliseconds, matching the seek bar, whose maximum is set to the duration in
        // milliseconds.
        void seekTo (int ms)
        {
            if (player == null)
                return;
            player.SeekTo (ms);
        }
        
        // Stop resets the player, and releasing it and clearing the reference makes Play build a
        // new MediaPlayer for the next track.
        void NewSong ()
        {
            Stop ();
            if (player != null)
                player.Release ();
            player = null;
            
            // Asks the application for the next track and plays its SourceUrl on a fresh player.
            var nextSong = DorronexApplication.Current.getNewSong ();
            
            Play (nextSong.SourceUrl.ToString());
            
        }

        void StartForeground(string text)
        {
            PendingIntent pendingIntent = PendingIntent.GetActivity (ApplicationContext, 0,
                                                                     new Intent (ApplicationContext, typeof (MainActivity)),
                                                                     PendingIntentFlags.UpdateCurrent);
        }
        
        // Pausing keeps the source and the Wi-Fi lock, so Play or Resume can continue from the
        // same position.
        void Pause ()
        {
            Console.WriteLine ("Called Pause");
            if (player == null)
                return;
            
            if (player.IsPlaying)
                player.Pause ();
            
            paused = true;
        }
        
        // Does not look at paused; any existing player that is not playing is started.
        void Resume ()
        {
            if (player == null)
                return;
            
            if (!player.IsPlaying) {
                player.Start ();
                paused = false;
            }
            
            
        }
        
        void Stop ()
        {
            Console.WriteLine ("Called Stop");
            if (player == null)
                return;
            if (player.IsPlaying)
                player.Stop ();
            // Reset returns the player to idle so it can take a new data source, even when it was
            // not playing.
            player.Reset ();
            paused = false;
            
            ReleaseWifiLock ();
        }
        
        void AquireWifiLock()
        {
            // The lock is created lazily in Full mode, which keeps the Wi-Fi radio fully active
            // while streaming.
            if (wifiLock == null){
                wifiLock = wifiManager.CreateWifiLock (WifiMode.Full, "xamarin_wifi_lock");
            }
            wifiLock.Acquire ();
        }
        
        void ReleaseWifiLock()
        {
            if (wifiLock == null)
                return; 
            
            wifiLock.Release ();
            // Dropping the reference means the next AquireWifiLock creates a new lock.
            wifiLock = null;
        }

        public override void OnDestroy ()
        {
            base.OnDestroy ();
            Console.WriteLine ("Called onDestroy");
            // Clearing progress ends the progress loop at its next tick, before the player is
            // released.
            progress = null;
            ReleaseWifiLock ();
            if (player != null) {
                player.Release ();
                player = null;
            }
            
        }
    }
}

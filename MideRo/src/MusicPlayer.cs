/*
 * Provides a fragment with a foldable music player panel, skinned with template bitmaps from
 * FileManager. Its controls send pause, resume, next-song and seek commands to
 * StreamingBackgroundService as started-service intents. It holds no reference to the service.
 * Instead, the host passes progress intents to GetMusic, which updates the time, seek bar and
 * title, and calls SetPlaying and SetStartedOnce to keep the local flags matching real playback.
 * The playing flag alone decides whether a tap on the play button sends pause or resume.
 */
using System;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Support.V4.App;
using Dorronex.Core;

namespace MideRo {
    /// <summary>
    /// Implements the seek bar listener itself, so the user's drags on the progress bar become seek
    /// commands to the service.
    /// </summary>
    public class MusicPlayer : Android.Support.V4.App.Fragment, SeekBar.IOnSeekBarChangeListener {
        private TextView time;
        private TextView title;
        private LinearLayout playerOpen;
        private RelativeLayout playerClosed;
        /// <summary>
        /// Set by the play button's handler and by SetPlaying. While true, a tap sends pause; while
        /// false, a tap sends resume.
        /// </summary>
        private bool playing = false;
        private ImageView playButton;
        private ImageView nextSongButton;
        /// <summary>
        /// Only SetStartedOnce sets this and only startedOnce reads it. Nothing in this class
        /// clears it again.
        /// </summary>
        private bool startedonce = false;
        private SeekBar songProgress;
        private Drawable playDraw;
        private Drawable pauseDraw;
        
        private Drawable thumbDrawable;
        private Drawable progressBackDraw;
        private Drawable progressFrontDraw;
        
        
        public override void OnCreate (Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState); 
        }
        
        public override View OnCreateView (LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // Passes false for attachToRoot because the fragment returns the view and the
            // framework attaches it to the container.
            View v = inflater.Inflate (Resource.Layout.musicplayer, container, false);
            
            // Looks the view up by the framework's Text1 id, so the layout must use that id. The
            // as cast yields null for a non-TextView, and GetMusic checks for null.
            time = v.FindViewById(Android.Resource.Id.Text1) as TextView;
            
            Bitmap backbitmap = FileManager.GetTemplateBitmap("musicplayer_body");
            Drawable backdrawable = new BitmapDrawable(Resources, backbitmap);
            
            playerOpen = v.FindViewById<LinearLayout>(Resource.Id.playerOpen);
            playerOpen.SetBackgroundDrawable(backdrawable);
            
            songProgress = v.FindViewById <SeekBar>(Resource.Id.seekBar1);
            songProgress.SetOnSeekBarChangeListener(this);
            
            Bitmap thumbBitmap = FileManager.GetTemplateBitmap("musicplayer_button_scrobble");
            thumbDrawable = new BitmapDrawable(Resources, thumbBitmap);
            
            Bitmap progressBackBitmap = FileManager.GetTemplateBitmap("musicplayer_status_empty");
            Bitmap progressFrontBitmap = FileManager.GetTemplateBitmap("musicplayer_status_full");
            
            progressBackDraw = new BitmapDrawable(Resources, progressBackBitmap);
            progressFrontDraw = new BitmapDrawable(Resources, progressFrontBitmap);
            
            songProgress.SetThumb(thumbDrawable);
            songProgress.ProgressDrawable = progressBackDraw;
            // The thumb offset is in pixels and shifts the thumb so it is not cut off at either
            // end of the bar.
            songProgress.ThumbOffset = 10;
            
            title = v.FindViewById<TextView>(Resource.Id.title);
            playerClosed = v.FindViewById<RelativeLayout>(Resource.Id.playerClosed);
            
            Button closeButton = v.FindViewById<Button> (Resource.Id.closePlayer);
            // Folding hides the open panel and shows the closed bar. A new folded background
            // bitmap is loaded each time this button is clicked.
            closeButton.Click  += (sender, e) => {
                playerClosed.Visibility = ViewStates.Visible;
                playerOpen.Visibility = ViewStates.Gone;
                
                Bitmap backBitmapFolded = FileManager.GetTemplateBitmap("musicplayer_folded");
                Drawable backDrawableFolded = new BitmapDrawable(Resources, backBitmapFolded);
                playerClosed.SetBackgroundDrawable(backDrawableFolded);
            };
            
            Button openButton = v.FindViewById<Button>(Resource.Id.openPlayer);
            // Unfolding only swaps visibility, because the open panel keeps the background it got
            // in OnCreateView.
            openButton.Click += (sender, e) => {
                playerClosed.Visibility = ViewStates.Gone;
                playerOpen.Visibility = ViewStates.Visible;
            };
            
            playButton = v.FindViewById<ImageView> (Resource.Id.playButton);
            
            Bitmap playBitmap = FileManager.GetTemplateBitmap("button_play");
            playDraw = new BitmapDrawable(Resources, playBitmap);
            
            Bitmap pauseBitmap = FileManager.GetTemplateBitmap("button_pause");
            pauseDraw = new BitmapDrawable(Resources, pauseBitmap);
            
            // Starts with the pause image while playing is still false. Unless SetPlaying(true) is
            // called first, the first tap sends resume.
            playButton.SetImageDrawable (pauseDraw);
            playButton.Click += (sender, e) => {
                if (playing == true)
                {
                    Intent intent = new Intent (global::MideRo.StreamingBackgroundService.ActionPause);
                    Activity.StartService (intent);
                    playing = false;
                    playButton.SetImageDrawable(playDraw);
                }
                else
                {
                    Console.WriteLine("Click Resume");
                    Intent intent = new Intent(global::MideRo.StreamingBackgroundService.ActionResume);
                    var app = DorronexApplication.Current;
                    Activity.StartService (intent);
                    playing = true;
                    playButton.SetImageDrawable(pauseDraw);
                }
            };

            nextSongButton = v.FindViewById<ImageView> (Resource.Id.nextSongButton);
            Bitmap nextBitmap = FileManager.GetTemplateBitmap("button_next");
            Drawable nextDrawable = new BitmapDrawable(Resources, nextBitmap);
            nextSongButton.SetImageDrawable (nextDrawable);
            nextSongButton.Click += (sender, e) => {
                // Asks the service to skip ahead. The service stops and releases the current
                // player, then plays the application's next song.
                Intent intent = new Intent (global::MideRo.StreamingBackgroundService.ActionNewSong);
                Activity.StartService (intent);
            };
            
            return v;
        }

        /// <summary>
        /// Shows the raw string after a fixed label and touches neither the seek bar nor the title.
        /// </summary>
        public void GetMusic (string times)
        {
            if (this.time != null)
                this.time.Text = "Time is : " + times;
        }
        
        /// <summary>
        /// Reads the time and duration extras in milliseconds, with 0 when absent. For example,
        /// time=83000 and duration=200000 show "1:23" and put the bar at 83000 of 200000. Because
        /// the bar works in milliseconds, a user drag sends a millisecond position to the service.
        /// </summary>
        public void GetMusic (Intent extras)
        {
            if (this.time != null)
                time.Text = getTimeFromInt(extras.GetIntExtra ("time", 0));
            
            if (this.songProgress != null) {
                songProgress.Max = extras.GetIntExtra ("duration", 0);
                songProgress.Progress = extras.GetIntExtra ("time", 0);
            }
            
            if (this.title != null) {
                this.title.Text = DorronexApplication.Current.getCurrentSong ().TrackName;
                // Counts title updates and logs only every tenth one, then resets the count to 0.
                // This keeps the console quiet at the service's four updates per second.
                titleUpdateCount++;
                
                if (titleUpdateCount % 10 == 0) {
                    Console.WriteLine ("Title is {0}", this.title.Text);
                    titleUpdateCount = 0;    
                }
            }
        }
        
        private int titleUpdateCount;
        
        /// <summary>
        /// Uses only the Minutes and Seconds components, so hours are dropped: 3725000 ms (1 h 2
        /// min 5 s) shows "2:05". D1 leaves minutes unpadded, while D2 pads seconds, as in "0:07".
        /// </summary>
        private string getTimeFromInt(int ms)
        {
            TimeSpan span = TimeSpan.FromMilliseconds(ms);
            var timeText = string.Format("{0:D1}:{1:D2}",span.Minutes, span.Seconds);            
            return timeText;
        }
        
        public void SetPlaying (bool playing)
        {
            this.playing = playing;
        }
        
        public bool isPlaying ()
        {
            return this.playing;
        }
        
        public bool startedOnce ()    
        {
            return startedonce;
        }
        
        public void SetStartedOnce ()
        {
            startedonce = true;
        }
        
        
        /// <summary>
        /// The fromUser check skips the changes GetMusic makes in code, so only a drag sends a
        /// seek. Each step of a drag sends its own intent.
        /// </summary>
        public void OnProgressChanged (SeekBar seekBar, int progress, bool fromUser)
        {
            if (fromUser) {
                Console.WriteLine ("Position is {0}", progress);
                var intent = new Intent(global::MideRo.StreamingBackgroundService.ActionSeekTo);
                intent.PutExtra("position", progress);
                Activity.StartService(intent);
            }
        }
        
        
        public void OnStartTrackingTouch (SeekBar seekBar)
        {
            
        }

        public void OnStopTrackingTouch (SeekBar seekBar)
        {
            
        }
        
    }
}

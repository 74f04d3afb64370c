/*
 * Application object for the app. It exposes itself through the static Current, turns unhandled
 * Android exceptions into a log line and a toast, and holds shared data such as banners, news
 * items and the audio playlist with its current position.
 */
using System;
using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Widget;
using Dorronex.Core;
using Android.Media;


namespace MideRo
{
    [Application]
    public class DorronexApplication : Application
    {
    	
        public Activity currentActivity;
        
        
        public BannerItem[] Banners;
        public NewsInfoItem[] NewsInfoItems;

        //Audio Player
        public AudioPlayerItem[] AudioItems;
        public int AudioPosition;
        public bool retrievedOnce= false;

        public DorronexApplication(IntPtr handle, JniHandleOwnership transfer)
            : base(handle, transfer)
        {
            Current = this;
        }


        public override void OnCreate()
        {
            base.OnCreate();
            Console.WriteLine("STARTING APPLICATION");
            // Registered once at startup, so any exception that reaches AndroidEnvironment shows
            // the restart toast.
            AndroidEnvironment.UnhandledExceptionRaiser += (sender, args) => {
                LogException(args.Exception);
            };

        }

        public static void LogException(Exception exception)
        {
            Guid errorId = Guid.NewGuid();
            Console.WriteLine("-------------------ERROR OCCURED-------------");
            Toast.MakeText(Current, string.Format("An error occurred. Please restart the application."), ToastLength.Short).Show();
        }


        //Audio Player
        public AudioPlayerItem getNewSong(){
			
			Console.WriteLine ("Called new song");
			// Advances first, so AudioPosition stays on the track that plays (getCurrentSong).
			this.AudioPosition++;
			// Wraps past the last track: with 3 items, position 2 becomes 3 and then 0. An empty
			// AudioItems array also resets to 0, and the lookup after it then throws.
			if (this.AudioPosition > this.AudioItems.Length - 1) {
				this.AudioPosition = 0; //when the end of the playlist is reached, restart
			}
			
			AudioPlayerItem currentSong = this.AudioItems [this.AudioPosition];

			return currentSong;

		}
		
		/// <summary>
		/// Returns the item at AudioPosition without moving it. AudioItems must be set and the
		/// position must be in range.
		/// </summary>
		public AudioPlayerItem getCurrentSong(){
			AudioPlayerItem currentSong = this.AudioItems [this.AudioPosition];
			return currentSong;
		}

    public static DorronexApplication Current { get; private set; }
}}

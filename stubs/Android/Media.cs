// Stand-in for Android.Media (Xamarin.Android). MediaPlayer fetches its data source over HTTP when it
// is prepared (HttpWebRequest, so through http_proxy) and then plays by the clock; nothing is heard.
// Duration rule: one second per 1000 bytes fetched, i.e. Duration in milliseconds = the byte count.
using System;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using Android.Content;
using Android.OS;

namespace Android.Media
{
    public enum Stream { Music = 3 }

    public enum MediaError { Unknown = 1 }

    public class AudioManager : Java.Lang.Object { }

    public class MediaPlayer
    {
        public class ErrorEventArgs : EventArgs
        {
            public MediaError What { get; set; }
        }

        public event EventHandler Prepared;
        public event EventHandler Completion;
        public event EventHandler<ErrorEventArgs> Error;

        readonly Handler handler = new Handler(Looper.MainLooper);
        string source;
        int position;          // at startedAt, in ms
        DateTime startedAt;
        int run;               // bumped on each start and pause, so a stale Completion is dropped

        public int Duration { get; private set; }
        public bool IsPlaying { get; private set; }

        public int CurrentPosition
        {
            get { return IsPlaying ? Math.Min(Duration, position + (int)(DateTime.UtcNow - startedAt).TotalMilliseconds) : position; }
        }

        public void SetAudioStreamType(Stream streamType) { }
        public void SetWakeMode(Context context, WakeLockFlags mode) { }

        public Task SetDataSourceAsync(Context context, Android.Net.Uri uri)
        {
            source = uri.ToString();
            return Task.FromResult(0);
        }

        /// <summary>Fetches the source on a pool thread (counted in Looper.Pending), then raises
        /// Prepared, or Error, on the main loop.</summary>
        public void PrepareAsync()
        {
            var url = source;
            int call = run;
            Interlocked.Increment(ref Looper.Pending);
            ThreadPool.QueueUserWorkItem(_ =>
            {
                try
                {
                    var bytes = new WebClient().DownloadData(url);
                    handler.Post(() =>
                    {
                        if (call != run) return;   // reset meanwhile
                        Duration = bytes.Length;
                        if (Prepared != null) Prepared(this, EventArgs.Empty);
                    });
                }
                catch (Exception e)
                {
                    Console.WriteLine("MediaPlayer: {0}: {1}", url, e.Message);
                    handler.Post(() => { if (call == run && Error != null) Error(this, new ErrorEventArgs { What = MediaError.Unknown }); });
                }
                finally { Interlocked.Decrement(ref Looper.Pending); }
            });
        }

        public void Start()
        {
            if (IsPlaying) return;
            IsPlaying = true;
            startedAt = DateTime.UtcNow;
            int started = ++run;
            handler.PostDelayed(() =>
            {
                if (started != run) return;
                position = Duration;
                IsPlaying = false;
                if (Completion != null) Completion(this, EventArgs.Empty);
            }, Duration - position);
        }

        public void Pause()
        {
            position = CurrentPosition;
            IsPlaying = false;
            run++;
        }

        public void Stop() { Pause(); }

        public void SeekTo(int msec)
        {
            bool playing = IsPlaying;
            Pause();
            position = Math.Max(0, Math.Min(Duration, msec));
            if (playing) Start();
        }

        public void Reset()
        {
            Pause();
            source = null;
            position = Duration = 0;
        }

        public void Release() { Reset(); }
    }
}

// Stand-in for Android.OS (Xamarin.Android): the main thread's message loop, which the device or a
// test runs, and the handlers that post to it; bundles.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace Android.OS
{
    /// <summary>The main loop: a queue of timed messages that <see cref="RunUntilIdle"/> runs.</summary>
    public class Looper
    {
        static readonly Looper main = new Looper();
        public static Looper MainLooper { get { return main; } }

        readonly object gate = new object();
        readonly List<KeyValuePair<DateTime, Action>> queue = new List<KeyValuePair<DateTime, Action>>();
        // Messages that posted themselves again (timers such as a player's progress ticks), and what
        // they post in turn: they do not keep the loop from being idle.
        readonly HashSet<Action> recurring = new HashSet<Action>();
        Action running;
        bool runningTimer;

        internal void Enqueue(Action action, long delayMillis)
        {
            lock (gate)
            {
                var due = DateTime.UtcNow.AddMilliseconds(Math.Max(0, delayMillis));
                int i = queue.Count;
                while (i > 0 && queue[i - 1].Key > due) i--;
                queue.Insert(i, new KeyValuePair<DateTime, Action>(due, action));
                if (runningTimer || action.Equals(running)) recurring.Add(action);
                Monitor.PulseAll(gate);
            }
        }

        /// <summary>The thread that runs the loop: the main thread, where awaits come back to.</summary>
        internal Thread thread;
        internal static readonly SynchronizationContext Context = new LooperContext();

        internal void Attach()
        {
            thread = Thread.CurrentThread;
            SynchronizationContext.SetSynchronizationContext(Context);
        }

        class LooperContext : SynchronizationContext
        {
            public override void Post(SendOrPostCallback d, object state) { main.Enqueue(() => d(state), 0); }
            public override SynchronizationContext CreateCopy() { return this; }
        }

        /// <summary>Work on other threads (requests, players) that the loop waits for before it is idle.</summary>
        public static int Pending;
        /// <summary>Says whether the phone's network still waits for an answer to the app.</summary>
        public static Func<bool> Busy = () => false;

        /// <summary>Runs one due message; waits up to <paramref name="waitMillis"/> for one to fall due.</summary>
        public bool RunOne(int waitMillis)
        {
            bool timer;
            return RunOne(waitMillis, out timer);
        }

        bool RunOne(int waitMillis, out bool timer)
        {
            Action action = null;
            timer = false;
            Attach();
            lock (gate)
            {
                var end = DateTime.UtcNow.AddMilliseconds(waitMillis);
                while (true)
                {
                    var now = DateTime.UtcNow;
                    if (queue.Count > 0 && queue[0].Key <= now)
                    {
                        action = running = queue[0].Value;
                        timer = runningTimer = recurring.Remove(action);
                        queue.RemoveAt(0);
                        break;
                    }
                    if (now >= end) return false;
                    var next = queue.Count > 0 && queue[0].Key < end ? queue[0].Key : end;
                    Monitor.Wait(gate, Math.Max(1, (int)(next - now).TotalMilliseconds));
                }
            }
            try { action(); }
            catch (Exception e) when (Android.Runtime.AndroidEnvironment.Raise(e)) { }
            finally { running = null; runningTimer = false; }
            return true;
        }

        /// <summary>Runs messages until no message but a timer's has run for <paramref name="quietMillis"/>
        /// and no request is pending, or until <paramref name="maxMillis"/> have passed.</summary>
        public void RunUntilIdle(int quietMillis = 600, int maxMillis = 15000)
        {
            var end = DateTime.UtcNow.AddMilliseconds(maxMillis);
            var quiet = DateTime.UtcNow.AddMilliseconds(quietMillis);
            while (DateTime.UtcNow < end)
            {
                bool timer;
                var wait = (quiet < end ? quiet : end) - DateTime.UtcNow;
                if (RunOne(Math.Max(0, (int)wait.TotalMilliseconds), out timer))
                {
                    if (!timer) quiet = DateTime.UtcNow.AddMilliseconds(quietMillis);
                    continue;
                }
                if (DateTime.UtcNow < quiet) continue;
                if (Volatile.Read(ref Pending) <= 0 && !Busy()) return;
                quiet = DateTime.UtcNow.AddMilliseconds(quietMillis);
            }
        }

        /// <summary>Runs every message that falls due in the next <paramref name="millis"/>.</summary>
        public void RunFor(int millis)
        {
            var end = DateTime.UtcNow.AddMilliseconds(millis);
            while (DateTime.UtcNow < end)
                RunOne(Math.Max(1, (int)(end - DateTime.UtcNow).TotalMilliseconds));
        }
    }

    public class Handler
    {
        public Handler() { }
        public Handler(Looper looper) { }

        public bool Post(Action action) { Looper.MainLooper.Enqueue(action, 0); return true; }
        public bool PostDelayed(Action action, long delayMillis) { Looper.MainLooper.Enqueue(action, delayMillis); return true; }
        public bool PostDelayed(Java.Lang.IRunnable runnable, long delayMillis) { return PostDelayed(runnable.Run, delayMillis); }
    }

    public interface IBinder { }

    public enum WakeLockFlags { Partial = 1 }

    public class Bundle
    {
        readonly Dictionary<string, object> values = new Dictionary<string, object>();

        internal void Put(string key, object value) { values[key] = value; }
        public void PutInt(string key, int value) { Put(key, value); }
        public void PutString(string key, string value) { Put(key, value); }
        public void PutBoolean(string key, bool value) { Put(key, value); }

        public object Get(string key) { object v; return values.TryGetValue(key, out v) ? v : null; }
        public int GetInt(string key, int defaultValue = 0) { return Get(key) is int i ? i : defaultValue; }
        public string GetString(string key) { return Get(key) as string; }
        public bool GetBoolean(string key, bool defaultValue = false) { return Get(key) is bool b ? b : defaultValue; }
        public ICollection<string> KeySet() { return values.Keys.ToList(); }
    }
}

// Stand-in for Android.OS (Xamarin.Android): the main thread's message loop, which the device or a
// test runs, and the handlers that post to it.
using System;
using System.Collections.Generic;
using System.Threading;

namespace Android.OS
{
    /// <summary>The main loop: a queue of timed messages that <see cref="RunUntilIdle"/> runs.</summary>
    public class Looper
    {
        static readonly Looper main = new Looper();
        public static Looper MainLooper { get { return main; } }
        public static Looper MyLooper() { return main; }

        readonly object gate = new object();
        readonly List<KeyValuePair<DateTime, Action>> queue = new List<KeyValuePair<DateTime, Action>>();
        long seq;

        internal void Enqueue(Action action, long delayMillis)
        {
            lock (gate)
            {
                var due = DateTime.UtcNow.AddMilliseconds(Math.Max(0, delayMillis)).AddTicks(Interlocked.Increment(ref seq) % 10);
                int i = queue.Count;
                while (i > 0 && queue[i - 1].Key > due) i--;
                queue.Insert(i, new KeyValuePair<DateTime, Action>(due, action));
                Monitor.PulseAll(gate);
            }
        }

        internal void Remove(Action action)
        {
            lock (gate) queue.RemoveAll(m => m.Value == action);
        }

        /// <summary>Work on other threads (requests, players) that the loop waits for before it is idle.</summary>
        public static int Pending;

        /// <summary>Runs one due message; waits up to <paramref name="waitMillis"/> for one to fall due.</summary>
        public bool RunOne(int waitMillis)
        {
            Action action = null;
            lock (gate)
            {
                var end = DateTime.UtcNow.AddMilliseconds(waitMillis);
                while (true)
                {
                    var now = DateTime.UtcNow;
                    if (queue.Count > 0 && queue[0].Key <= now)
                    {
                        action = queue[0].Value;
                        queue.RemoveAt(0);
                        break;
                    }
                    if (now >= end) return false;
                    var next = queue.Count > 0 && queue[0].Key < end ? queue[0].Key : end;
                    Monitor.Wait(gate, Math.Max(1, (int)(next - now).TotalMilliseconds));
                }
            }
            action();
            return true;
        }

        /// <summary>Runs messages until nothing falls due within <paramref name="quietMillis"/> and no
        /// request is pending, or until <paramref name="maxMillis"/> have passed.</summary>
        public void RunUntilIdle(int quietMillis = 300, int maxMillis = 15000)
        {
            var end = DateTime.UtcNow.AddMilliseconds(maxMillis);
            while (DateTime.UtcNow < end)
            {
                if (RunOne(quietMillis)) continue;
                if (Volatile.Read(ref Pending) <= 0) return;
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
        public void RemoveCallbacks(Action action) { Looper.MainLooper.Remove(action); }
    }
}

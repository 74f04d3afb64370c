// Stand-in for the phone: starts the app on the stand-in Android, takes a user's commands on standard
// input, one a line, runs the main loop until the app is idle after each and prints the screen.
// Commands: screen, tap TEXT (or tap #id), type #id TEXT, back, push TEXT, pinch #id FACTOR,
// seek #id PERCENT, swipe #id, link #id URL, wait MS, quit.
// HOME (the phone's storage) is set by the start command: a fresh folder per run unless told to keep one.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Threading;
using Android.OS;
using Android.Runtime;

namespace Device
{
    static class Program
    {
        // The phone's network: https travels as plain http to the same proxy; the requests still
        // waiting for an answer keep the phone busy.
        class Network : IWebRequestCreate
        {
            readonly List<KeyValuePair<DateTime, HttpWebRequest>> sent = new List<KeyValuePair<DateTime, HttpWebRequest>>();

            public WebRequest Create(Uri uri)
            {
                if (uri.Scheme == "https")
                    uri = new UriBuilder(uri) { Scheme = "http", Port = uri.IsDefaultPort ? 80 : uri.Port }.Uri;
                var request = (HttpWebRequest)WebRequest.CreateDefault(uri);
                lock (sent) sent.Add(new KeyValuePair<DateTime, HttpWebRequest>(DateTime.UtcNow, request));
                return request;
            }

            public bool Busy()
            {
                var old = DateTime.UtcNow.AddSeconds(-10);
                lock (sent)
                {
                    sent.RemoveAll(r => r.Value.HaveResponse || r.Key < old);
                    return sent.Count > 0;
                }
            }
        }

        // Work running on pool threads, such as an answer being read and handed to the app, keeps
        // the phone busy too.
        static bool PoolBusy()
        {
            int idle, max, io;
            ThreadPool.GetAvailableThreads(out idle, out io);
            ThreadPool.GetMaxThreads(out max, out io);
            return idle < max;
        }

        // The screen goes to standard output; what the app logs goes to standard error, as to a log.
        static readonly TextWriter screen = Console.Out;

        static void Main()
        {
            Console.SetOut(Console.Error);
            var network = new Network();
            WebRequest.RegisterPrefix("http", network);
            WebRequest.RegisterPrefix("https", network);
            Looper.Busy = () => PoolBusy() || network.Busy();
            AndroidHost.AppAssembly = typeof(MideRo.Resource).Assembly;
            AndroidHost.ResourceDir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Resources");
            Run("start", AndroidHost.Start);
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                line = line.Trim();
                if (line == "" || line.StartsWith("//")) continue;
                if (line == "quit") break;
                Run(line, () => Do(line));
            }
        }

        static void Run(string command, Action action)
        {
            screen.WriteLine("> " + command);
            try { action(); }
            catch (Exception e) { screen.WriteLine("! " + e.Message); }
            try { Looper.MainLooper.RunUntilIdle(); }
            catch (Exception e) { screen.WriteLine("! the app stopped: " + e); }
            screen.WriteLine(AndroidHost.Screen());
            screen.Flush();
        }

        static void Do(string line)
        {
            var parts = line.Split(new[] { ' ' }, 2);
            var rest = parts.Length > 1 ? parts[1] : "";
            var args = rest.Split(new[] { ' ' }, 2);
            switch (parts[0])
            {
                case "screen": break;
                case "back": AndroidHost.Back(); break;
                case "wait": Looper.MainLooper.RunFor(int.Parse(rest)); break;
                case "push": Gcm.Client.GcmClient.Push(rest); break;
                case "tap":
                    // A dialog showing keeps taps from the views behind it.
                    if (!AndroidHost.TapDialogButton(rest) && (AndroidHost.Dialogs.Count > 0 || !AndroidHost.Tap(AndroidHost.CurrentView, rest))
                        && !AndroidHost.TapNotification(rest))
                        screen.WriteLine("! nothing shows " + rest);
                    break;
                case "type":
                    if (!AndroidHost.Type(AndroidHost.CurrentView, args[0], args.Length > 1 ? args[1] : ""))
                        screen.WriteLine("! no text field " + args[0]);
                    break;
                case "pinch":
                    if (!AndroidHost.Pinch(AndroidHost.CurrentView, args[0], float.Parse(args[1], System.Globalization.CultureInfo.InvariantCulture)))
                        screen.WriteLine("! nothing to pinch " + args[0]);
                    break;
                case "seek":
                    if (!AndroidHost.Seek(AndroidHost.CurrentView, args[0], int.Parse(args[1])))
                        screen.WriteLine("! no seek bar " + args[0]);
                    break;
                case "swipe":
                    if (!AndroidHost.Swipe(AndroidHost.CurrentView, args[0]))
                        screen.WriteLine("! nothing to swipe " + args[0]);
                    break;
                case "link":
                    if (!AndroidHost.Link(AndroidHost.CurrentView, args[0], args.Length > 1 ? args[1] : ""))
                        screen.WriteLine("! no web page " + args[0]);
                    break;
                default: screen.WriteLine("! unknown command " + parts[0]); break;
            }
        }
    }
}

// Stand-in for the phone: starts the app on the stand-in Android, takes a user's commands on standard
// input, one a line, runs the main loop until the app is idle after each and prints the screen.
// Commands: screen, tap TEXT (or tap #id), type #id TEXT, back, push TEXT, pinch #id FACTOR, wait MS, quit.
// HOME (the phone's storage) is set by the start command: a fresh folder per run unless told to keep one.
using System;
using System.IO;
using System.Net;
using Android.OS;
using Android.Runtime;

namespace Device
{
    static class Program
    {
        // The phone's network carries https as plain http to the same proxy.
        class PlainHttp : IWebRequestCreate
        {
            public WebRequest Create(Uri uri)
            {
                return WebRequest.CreateDefault(new UriBuilder(uri) { Scheme = "http", Port = uri.IsDefaultPort ? 80 : uri.Port }.Uri);
            }
        }

        // The screen goes to standard output; what the app logs goes to standard error, as to a log.
        static readonly TextWriter screen = Console.Out;

        static void Main()
        {
            Console.SetOut(Console.Error);
            WebRequest.RegisterPrefix("https", new PlainHttp());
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
                    if (!AndroidHost.TapDialogButton(rest) && !AndroidHost.Tap(AndroidHost.CurrentView, rest)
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
                default: screen.WriteLine("! unknown command " + parts[0]); break;
            }
        }
    }
}

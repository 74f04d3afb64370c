// Stand-in for Android.Runtime (Xamarin.Android), and the host that plays the Android system for the
// device program and the tests: it holds the app's assembly and resources, creates the app's
// application, activities, services and receivers from their attributes, and keeps what Android
// shows outside the app's own views (dialogs, notifications, toasts, intents sent to other apps).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;

namespace Android.Runtime
{
    public enum JniHandleOwnership { DoNotTransfer = 0 }

    public class RaiseThrowableEventArgs : EventArgs
    {
        public Exception Exception { get; private set; }
        public bool Handled { get; set; }
        internal RaiseThrowableEventArgs(Exception e) { Exception = e; }
    }

    public static class AndroidEnvironment
    {
        /// <summary>Raised for an exception the main loop's message did not catch; unless a handler
        /// marks it handled, it goes on and ends the app.</summary>
        public static event EventHandler<RaiseThrowableEventArgs> UnhandledExceptionRaiser;

        internal static bool Raise(Exception e)
        {
            var args = new RaiseThrowableEventArgs(e);
            if (UnhandledExceptionRaiser != null) UnhandledExceptionRaiser(null, args);
            return args.Handled;
        }
    }

    public static class ResourceIdManager
    {
        public static void UpdateIdValues() { }
    }

    /// <summary>The system side of the stand-in: what the device program and the tests drive.</summary>
    public static partial class AndroidHost
    {
        /// <summary>The app's assembly: its Resource class and its [Activity]/[Service]/... types.</summary>
        public static Assembly AppAssembly;
        /// <summary>The folder holding the app's Resources (layout/, values/, drawable/).</summary>
        public static string ResourceDir;
        /// <summary>What Android showed outside the app's views since the last screen, one line each
        /// ("toast: ...", "intent: ..."); the screen prints them after the views and dialogs.</summary>
        public static readonly List<string> Shown = new List<string>();
        /// <summary>The dialogs showing, oldest first.</summary>
        public static readonly List<AlertDialog> Dialogs = new List<AlertDialog>();
        /// <summary>The notifications in the status bar, by id.</summary>
        public static readonly SortedDictionary<int, Notification> Notifications = new SortedDictionary<int, Notification>();

        static readonly List<Activity> activities = new List<Activity>();
        static readonly Dictionary<Type, Service> services = new Dictionary<Type, Service>();
        static readonly List<Tuple<Context, BroadcastReceiver, IntentFilter>> receivers = new List<Tuple<Context, BroadcastReceiver, IntentFilter>>();
        static int startId;

        public static void Show(string kind, string text)
        {
            lock (Shown) Shown.Add(kind + ": " + text);
        }

        /// <summary>The activity on top, the one the screen shows; null once the last one finished.</summary>
        public static Activity CurrentActivity { get { return activities.LastOrDefault(); } }

        /// <summary>The root of the views of the activity on top (for Tap, Type, Pinch).</summary>
        public static View CurrentView { get { var a = CurrentActivity; return a == null ? null : a.ContentView; } }

        /// <summary>Starts the app as the launcher does, on the calling thread, which is the main
        /// thread from then on: creates the [Application] class, calls its OnCreate and starts
        /// the activity marked MainLauncher (on the main loop).</summary>
        public static void Start()
        {
            Looper.MainLooper.Attach();
            activities.Clear();
            services.Clear();
            receivers.Clear();
            Dialogs.Clear();
            Notifications.Clear();
            Shown.Clear();
            var app = (Application)Activator.CreateInstance(AppTypes<ApplicationAttribute>().First(), IntPtr.Zero, JniHandleOwnership.DoNotTransfer);
            Application.Context = app;
            app.OnCreate();
            StartActivity(new Intent(app, AppTypes<ActivityAttribute>().First(t => t.GetCustomAttribute<ActivityAttribute>().MainLauncher)));
        }

        static IEnumerable<Type> AppTypes<TAttribute>() where TAttribute : Attribute
        {
            return AppAssembly.GetTypes().Where(t => t.IsDefined(typeof(TAttribute), false));
        }

        /// <summary>The app's class the action is for, by its [IntentFilter] attributes.</summary>
        static IEnumerable<Type> Filtering<TBase>(string action)
        {
            return AppAssembly.GetTypes().Where(t => typeof(TBase).IsAssignableFrom(t)
                && t.GetCustomAttributes<IntentFilterAttribute>().Any(f => f.Actions.Contains(action)));
        }

        /// <summary>An intent naming an activity class starts it on top; any other goes to an
        /// outside app, which the screen shows.</summary>
        internal static void StartActivity(Intent intent)
        {
            if (intent.Component == null) Show("intent", intent.ToString());
            else new Handler().Post(() => Launch(intent));
        }

        static void Launch(Intent intent)
        {
            var activity = (Activity)Activator.CreateInstance(intent.Component);
            activity.Intent = intent;
            var previous = CurrentActivity;
            if (previous != null) previous.MoveTo(2);
            activities.Add(activity);
            activity.MoveTo(3);
            if (previous != null && activities.Contains(previous)) previous.MoveTo(1);
        }

        /// <summary>Takes the activity off the stack and destroys it; Android drops the receivers
        /// it registered.</summary>
        internal static void Finish(Activity activity)
        {
            bool top = activity == CurrentActivity;
            if (!activities.Remove(activity)) return;
            if (top)
            {
                activity.MoveTo(2);
                if (CurrentActivity != null) CurrentActivity.MoveTo(3);
            }
            activity.MoveTo(0);
            receivers.RemoveAll(r => r.Item1 == activity);
        }

        /// <summary>The Back key, as Android delivers it: a dialog showing takes it (and closes if
        /// it is cancelable), else the activity on top.</summary>
        public static void Back()
        {
            AlertDialog dialog;
            lock (Dialogs) dialog = Dialogs.LastOrDefault();
            if (dialog != null)
            {
                if (dialog.Cancelable) dialog.Dismiss();
                return;
            }
            var activity = CurrentActivity;
            if (activity != null) activity.OnKeyDown(Keycode.Back, new KeyEvent(KeyEventActions.Down, Keycode.Back));
        }

        /// <summary>Starts the service the intent names, or the one whose [IntentFilter] has its
        /// action: created once, then given each command on the main loop.</summary>
        internal static void StartService(Intent intent)
        {
            var type = intent.Component ?? Filtering<Service>(intent.Action).First();
            new Handler().Post(() =>
            {
                Service service;
                if (!services.TryGetValue(type, out service))
                {
                    services[type] = service = (Service)Activator.CreateInstance(type);
                    service.OnCreate();
                }
                service.OnStartCommand(intent, 0, ++startId);
            });
        }

        internal static void Register(Context context, BroadcastReceiver receiver, IntentFilter filter)
        {
            receivers.Add(Tuple.Create(context, receiver, filter));
        }

        internal static void Unregister(BroadcastReceiver receiver)
        {
            receivers.RemoveAll(r => r.Item2 == receiver);
        }

        /// <summary>Delivers on the main loop to the registered receivers and to the app's
        /// [BroadcastReceiver] classes whose filters have the action, by priority; an ordered
        /// broadcast stops at a receiver that aborts it.</summary>
        internal static void Broadcast(Intent intent, bool ordered)
        {
            new Handler().Post(() =>
            {
                var targets = receivers.Where(r => r.Item3.Action == intent.Action)
                    .OrderByDescending(r => r.Item3.Priority).Select(r => Tuple.Create(r.Item1, r.Item2))
                    .Concat(Filtering<BroadcastReceiver>(intent.Action).Where(t => t.IsDefined(typeof(BroadcastReceiverAttribute), false))
                        .Select(t => Tuple.Create(Application.Context, (BroadcastReceiver)Activator.CreateInstance(t))))
                    .ToList();
                foreach (var target in targets)
                {
                    target.Item2.Aborted = false;
                    target.Item2.OnReceive(target.Item1, intent);
                    if (ordered && target.Item2.Aborted) break;
                }
            });
        }

        /// <summary>Taps the button showing text on the newest dialog that has one: its handler
        /// runs and the dialog closes. False when no dialog shows such a button.</summary>
        public static bool TapDialogButton(string text)
        {
            AlertDialog dialog;
            lock (Dialogs) dialog = Dialogs.LastOrDefault(d => d.Buttons.Any(b => b.Item2 == text));
            if (dialog == null) return false;
            var button = dialog.Buttons.First(b => b.Item2 == text);
            dialog.Dismiss();
            button.Item3(dialog, new DialogClickEventArgs(button.Item1));
            return true;
        }

        /// <summary>Taps the notification whose title or text holds text: its intent is sent, and
        /// an auto-cancel notification goes. False when there is none.</summary>
        public static bool TapNotification(string text)
        {
            KeyValuePair<int, Notification> entry;
            lock (Notifications)
            {
                entry = Notifications.FirstOrDefault(n => (n.Value.Title + "\n" + n.Value.Text).Contains(text));
                if (entry.Value == null) return false;
                if (entry.Value.Flags.HasFlag(NotificationFlags.AutoCancel)) Notifications.Remove(entry.Key);
            }
            if (entry.Value.ContentIntent != null) StartActivity(entry.Value.ContentIntent.Intent);
            return true;
        }

        /// <summary>The whole screen: the current activity's views, then the dialogs (title,
        /// message, [buttons]), the notifications, and what was shown since the last screen.</summary>
        public static string Screen()
        {
            var sb = new StringBuilder();
            if (CurrentView != null) DumpViews(CurrentView, sb);
            lock (Dialogs)
                foreach (var d in Dialogs)
                {
                    sb.AppendLine(("dialog: " + d.Title).TrimEnd());
                    if (d.Message != null) sb.AppendLine("  " + d.Message);
                    sb.AppendLine("  " + string.Join(" ", d.Buttons.Select(b => "[" + b.Item2 + "]")));
                }
            lock (Notifications)
                foreach (var n in Notifications.Values) sb.AppendLine("notification: " + n.Title + ": " + n.Text);
            lock (Shown)
            {
                foreach (var line in Shown) sb.AppendLine(line);
                Shown.Clear();
            }
            return sb.ToString();
        }
    }
}

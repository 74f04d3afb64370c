// Stand-in for the screen and touch input of an Android device, the views' side of the host (the rest
// is in Runtime.cs): it prints the visible views and delivers the user's taps, typing, pinches,
// seek-bar drags, swipes and taps on web links to them as Android's input would.
using System.Text;
using Android.Views;
using Android.Webkit;
using Android.Widget;

namespace Android.Runtime
{
    public static partial class AndroidHost
    {
        /// <summary>The visible views, one a line, indented two spaces per depth: type, <c>#id</c>, the
        /// text in quotes, <c>[image: source]</c>, <c>[web: url]</c>. Gone and invisible views are left
        /// out with their children; list rows are the list's children.</summary>
        public static void DumpViews(View root, StringBuilder sb) { ScreenViews.Dump(root, 0, sb); }

        /// <summary>Taps the view showing <paramref name="text"/> or an image from that source (or the view
        /// <c>#idname</c>): the nearest of it and its ancestors that listens gets a touch down and up
        /// (Touch listeners, else OnTouchEvent, which clicks), else the list or grid row it lies in is
        /// item-clicked. False when nothing took it.</summary>
        public static bool Tap(View root, string text)
        {
            for (var view = ScreenViews.Find(root, text); view != null; view = view.parent)
            {
                if (view.Listens)
                {
                    ScreenViews.Touch(view, MotionEventActions.Down, 1);
                    ScreenViews.Touch(view, MotionEventActions.Up, 1);
                    return true;
                }
                var list = view.parent as AdapterView;
                if (list != null && list.PerformItemClick(view)) return true;
            }
            return false;
        }

        /// <summary>The view of that id (with or without its leading #), if it is a T.</summary>
        static T ById<T>(View root, string idName) where T : View
        {
            return ScreenViews.Find(root, "#" + idName.TrimStart('#')) as T;
        }

        /// <summary>Puts <paramref name="text"/> into the EditText of that id; false when there is none.</summary>
        public static bool Type(View root, string idName, string text)
        {
            var edit = ById<EditText>(root, idName);
            if (edit == null) return false;
            edit.Text = text;
            return true;
        }

        /// <summary>Two fingers 100 pixels apart on the view of that id spread to 100 * factor apart in
        /// one move and lift.</summary>
        public static bool Pinch(View root, string idName, float factor)
        {
            var view = ById<View>(root, idName);
            if (view == null) return false;
            ScreenViews.Touch(view, MotionEventActions.Down, 1);
            ScreenViews.Touch(view, MotionEventActions.PointerDown | (MotionEventActions)0x100, 2);
            ScreenViews.Touch(view, MotionEventActions.Move, 2, factor);
            ScreenViews.Touch(view, MotionEventActions.PointerUp | (MotionEventActions)0x100, 2, factor);
            ScreenViews.Touch(view, MotionEventActions.Up, 1, factor);
            return true;
        }

        /// <summary>Drags the thumb of the seek bar of that id to percent of its length.</summary>
        public static bool Seek(View root, string idName, int percent)
        {
            var bar = ById<SeekBar>(root, idName);
            if (bar == null) return false;
            bar.Drag(percent);
            return true;
        }

        /// <summary>A finger drags the view pager of that id from right to left: it shows its next page.</summary>
        public static bool Swipe(View root, string idName)
        {
            var pager = ById<Android.Support.V4.View.ViewPager>(root, idName);
            if (pager == null) return false;
            pager.Swipe();
            return true;
        }

        /// <summary>Taps a link to url in the page the web view of that id shows: the view navigates to
        /// it as it does for LoadUrl, offering it to its client first.</summary>
        public static bool Link(View root, string idName, string url)
        {
            var web = ById<WebView>(root, idName);
            if (web == null || web.Url == null) return false;
            web.LoadUrl(url);
            return true;
        }
    }

    static class ScreenViews
    {
        internal static void Dump(View view, int depth, StringBuilder sb)
        {
            if (view == null || view.Visibility != ViewStates.Visible) return;
            sb.Append(' ', depth * 2).Append(view.GetType().Name);
            var id = view.Id == -1 ? null : ViewResources.IdName(view.Id);
            if (id != null) sb.Append(" #").Append(id);
            var text = view as TextView;
            if (text != null && text.Text.Length > 0) sb.Append(" \"").Append(Shown(text.Text)).Append('"');
            var image = view as ImageView;
            if (image != null && image.ImageSource != null) sb.Append(" [image: ").Append(image.ImageSource)
                .Append(image.DrawnScale == 1 ? "" : " at " + image.DrawnScale.ToString(System.Globalization.CultureInfo.InvariantCulture) + "x").Append(']');
            var web = view as WebView;
            if (web != null && web.Url != null) sb.Append(" [web: ").Append(web.Url).Append(']');
            sb.AppendLine();
            var group = view as ViewGroup;
            if (group != null)
                foreach (var child in group.Children) Dump(child, depth + 1, sb);
        }

        static string Shown(string text) { return text.Trim().Replace("\r", "").Replace("\n", "\\n"); }

        /// <summary>The first visible view, depth first, having the id <c>#name</c>, or showing the text
        /// (as printed or not) or an image from that source.</summary>
        internal static View Find(View view, string text)
        {
            if (view == null || view.Visibility != ViewStates.Visible) return null;
            var label = view as TextView;
            var image = view as ImageView;
            text = text.Trim();
            if (text.StartsWith("#") && view.Id != -1 && view.Id == ViewResources.IdValue(text.Substring(1))
                || label != null && (label.Text.Trim() == text || Shown(label.Text) == text) || image != null && image.ImageSource == text)
                return view;
            var group = view as ViewGroup;
            if (group != null)
                foreach (var child in group.Children)
                {
                    var found = Find(child, text);
                    if (found != null) return found;
                }
            return null;
        }

        /// <summary>One or two pointers, on a line at y 100, 100 * spread apart about x 200.</summary>
        internal static bool Touch(View view, MotionEventActions action, int pointers, float spread = 1)
        {
            var xs = pointers == 1 ? new[] { 200 - 50 * spread } : new[] { 200 - 50 * spread, 200 + 50 * spread };
            var ys = pointers == 1 ? new[] { 100f } : new[] { 100f, 100f };
            return view.DispatchTouchEvent(new MotionEvent(action, xs, ys));
        }
    }
}

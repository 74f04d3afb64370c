// Stand-in for Android.Views (Xamarin.Android): views keep id, visibility, image, listeners and
// children; nothing is measured, and an invalidated view draws on a canvas that keeps only its scale.
// LayoutInflater builds views from the app's Resources/layout/<Name>.xml, where <Name> is the field of
// the app's Resource.Layout holding the id; ids, strings and drawables in the XML are matched through
// the app's Resource class.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Util;

namespace Android.Views
{
    public enum ViewStates { Visible = 0, Invisible = 4, Gone = 8 }
    public enum ScrollbarStyles { InsideOverlay = 0 }
    public enum Keycode { Back = 4 }
    public enum KeyEventActions { Down = 0 }

    public class KeyEvent : Java.Lang.Object
    {
        public KeyEventActions Action { get; private set; }
        public Keycode KeyCode { get; private set; }
        public KeyEvent(KeyEventActions action, Keycode code) { Action = action; KeyCode = code; }
    }

    /// <summary>The index of the pointer going down or up is in bits 8-15 of the action.</summary>
    public enum MotionEventActions { Down = 0, Up = 1, Move = 2, Cancel = 3, PointerDown = 5, PointerUp = 6, Mask = 0xff }

    /// <summary>Pointer ids are the pointer indexes.</summary>
    public class MotionEvent : Java.Lang.Object
    {
        readonly float[] xs, ys;
        internal MotionEvent(MotionEventActions action, float[] xs, float[] ys) { Action = action; this.xs = xs; this.ys = ys; }
        public MotionEventActions Action { get; private set; }
        public int PointerCount { get { return xs.Length; } }
        public float GetX() { return xs[0]; }
        public float GetY() { return ys[0]; }
        public float GetX(int pointerIndex) { return xs[pointerIndex]; }
        public float GetY(int pointerIndex) { return ys[pointerIndex]; }
        /// <summary>
        /// Ids equal indexes here; on Android a pointer keeps its id while the indexes of the
        /// others shift as pointers lift.
        /// </summary>
        public int GetPointerId(int pointerIndex) { return pointerIndex; }
        public int FindPointerIndex(int pointerId) { return pointerId; }
    }

    /// <summary>A gesture runs while two pointers are down; each move reports the change of their
    /// distance since the last scale the listener took.</summary>
    public class ScaleGestureDetector : Java.Lang.Object
    {
        public interface IOnScaleGestureListener { bool OnScale(ScaleGestureDetector detector); }

        public class SimpleOnScaleGestureListener : Java.Lang.Object, IOnScaleGestureListener
        {
            public virtual bool OnScale(ScaleGestureDetector detector) { return false; }
        }

        readonly IOnScaleGestureListener listener;
        float span;

        public ScaleGestureDetector(Context context, IOnScaleGestureListener listener) { this.listener = listener; ScaleFactor = 1; }

        public bool IsInProgress { get; private set; }
        public float FocusX { get; private set; }
        public float FocusY { get; private set; }
        public float ScaleFactor { get; private set; }

        public bool OnTouchEvent(MotionEvent e)
        {
            var action = e.Action & MotionEventActions.Mask;
            // Only pointers 0 and 1 are measured and no begin or end callback is made; Android's
            // detector spans all pointers and calls OnScaleBegin and OnScaleEnd.
            if (e.PointerCount >= 2 && (action == MotionEventActions.PointerDown || action == MotionEventActions.Move))
            {
                float dx = e.GetX(1) - e.GetX(0), dy = e.GetY(1) - e.GetY(0), now = (float)Math.Sqrt(dx * dx + dy * dy);
                FocusX = (e.GetX(0) + e.GetX(1)) / 2;
                FocusY = (e.GetY(0) + e.GetY(1)) / 2;
                if (!IsInProgress)
                {
                    IsInProgress = true;
                    span = now;
                }
                else if (action == MotionEventActions.Move)
                {
                    ScaleFactor = now / span;
                    if (listener.OnScale(this)) span = now;
                }
            }
            else if (action == MotionEventActions.PointerUp || action == MotionEventActions.Up || action == MotionEventActions.Cancel)
                IsInProgress = false;
            return true;
        }
    }

    public class View : Java.Lang.Object
    {
        internal const string AndroidNs = "http://schemas.android.com/apk/res/android";
        internal ViewGroup parent;
        Drawable background;
        internal string backgroundName;

        public View(Context context) { Context = context; Id = -1; }

        public View(Context context, IAttributeSet attrs) : this(context)
        {
            if (attrs == null) return;
            var id = attrs.GetAttributeValue(AndroidNs, "id");
            if (id != null) Id = ViewResources.IdOf(id);
            var visibility = attrs.GetAttributeValue(AndroidNs, "visibility");
            Visibility = visibility == "gone" ? ViewStates.Gone : visibility == "invisible" ? ViewStates.Invisible : ViewStates.Visible;
            backgroundName = ViewResources.DrawableName(attrs.GetAttributeValue(AndroidNs, "background"));
        }

        protected View(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { Id = -1; }

        public Context Context { get; private set; }
        public Resources Resources { get { return Context.Resources; } }
        public int Id { get; set; }
        public ViewStates Visibility { get; set; }
        public ViewGroup.LayoutParams LayoutParameters { get; set; }
        public ScrollbarStyles ScrollBarStyle { get; set; }
        public bool Clickable { get; set; }
        public int PaddingTop { get; private set; }
        public int PaddingBottom { get; private set; }
        public int MeasuredHeight { get; private set; }
        public Drawable Background { get { return background; } }

        public event EventHandler Click;
        public event EventHandler<TouchEventArgs> Touch;

        public class TouchEventArgs : EventArgs
        {
            public TouchEventArgs(bool handled, MotionEvent e) { Handled = handled; Event = e; }
            public bool Handled { get; set; }
            public MotionEvent Event { get; private set; }
        }

        public static class MeasureSpec
        {
            public static int GetSize(int measureSpec) { return measureSpec & 0x3fffffff; }
        }

        public View FindViewById(int id) { return FindById(id); }
        public T FindViewById<T>(int id) where T : View { return (T)FindById(id); }
        internal virtual View FindById(int id) { return Id == id ? this : null; }

        public void SetBackgroundDrawable(Drawable d) { background = d; backgroundName = null; }
        public void SetBackgroundResource(int resid) { background = null; backgroundName = ViewResources.Name("Drawable", resid); }
        /// <summary>
        /// Left and right are dropped; Android keeps all four paddings.
        /// </summary>
        public void SetPadding(int left, int top, int right, int bottom) { PaddingTop = top; PaddingBottom = bottom; }

        public bool Post(Action action) { return new Handler().Post(action); }
        /// <summary>The view is drawn again, on the main loop.</summary>
        public void Invalidate() { Post(() => OnDraw(new Canvas())); }
        /// <summary>
        /// Does nothing, so OnMeasure never runs and MeasuredHeight changes only when a view calls
        /// SetMeasuredDimension itself; Android's Measure calls OnMeasure.
        /// </summary>
        public void Measure(int widthMeasureSpec, int heightMeasureSpec) { }
        protected virtual void OnMeasure(int widthMeasureSpec, int heightMeasureSpec) { }
        /// <summary>
        /// The width is dropped; Android keeps both.
        /// </summary>
        protected void SetMeasuredDimension(int measuredWidth, int measuredHeight) { MeasuredHeight = measuredHeight; }
        protected virtual void OnDraw(Canvas canvas) { }

        /// <summary>A view with a click listener takes the touch and clicks when it is lifted.</summary>
        public virtual bool OnTouchEvent(MotionEvent e)
        {
            // The Clickable property is not read, and Up clicks wherever the pointer is lifted;
            // Android needs a clickable view and an Up inside its bounds.
            if (Click == null) return false;
            if (e.Action == MotionEventActions.Up) Click(this, EventArgs.Empty);
            return true;
        }

        internal bool Listens { get { return Click != null || Touch != null; } }

        /// <summary>The touch listeners first; unless they leave it unhandled, OnTouchEvent is not called.</summary>
        internal bool DispatchTouchEvent(MotionEvent e)
        {
            if (Touch != null)
            {
                var args = new TouchEventArgs(true, e);
                Touch(this, args);
                if (args.Handled) return true;
            }
            return OnTouchEvent(e);
        }
    }

    public class ViewGroup : View
    {
        readonly List<View> children = new List<View>();

        public ViewGroup(Context context) : base(context) { }
        public ViewGroup(Context context, IAttributeSet attrs) : base(context, attrs) { }

        internal List<View> Children { get { return children; } }

        public void AddView(View child) { AddView(child, -1); }
        public void AddView(View child, LayoutParams @params) { child.LayoutParameters = @params; AddView(child, -1); }

        public void AddView(View child, int index)
        {
            if (child.LayoutParameters == null) child.LayoutParameters = GenerateDefaultLayoutParams();
            child.parent = this;
            children.Insert(index < 0 ? children.Count : index, child);
        }

        public void RemoveView(View view)
        {
            if (children.Remove(view)) view.parent = null;
        }

        /// <summary>
        /// Every group gives margin parameters here; Android's base ViewGroup gives plain
        /// LayoutParams and each layout class its own kind.
        /// </summary>
        internal virtual LayoutParams GenerateDefaultLayoutParams() { return new MarginLayoutParams(LayoutParams.WrapContent, LayoutParams.WrapContent); }

        internal override View FindById(int id)
        {
            if (Id == id) return this;
            foreach (var child in children)
            {
                var found = child.FindById(id);
                if (found != null) return found;
            }
            return null;
        }

        public class LayoutParams : Java.Lang.Object
        {
            public const int MatchParent = -1;
            public const int WrapContent = -2;
            public LayoutParams(int width, int height) { Width = width; Height = height; }
            public int Width { get; set; }
            public int Height { get; set; }
        }

        public class MarginLayoutParams : LayoutParams
        {
            public MarginLayoutParams(int width, int height) : base(width, height) { }
            public int LeftMargin { get; set; }
            public int TopMargin { get; set; }
            public int RightMargin { get; set; }
            public int BottomMargin { get; set; }
            public void SetMargins(int left, int top, int right, int bottom) { LeftMargin = left; TopMargin = top; RightMargin = right; BottomMargin = bottom; }
        }
    }

    public class LayoutInflater : Java.Lang.Object
    {
        static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();
        readonly Context context;

        LayoutInflater(Context context) { this.context = context; }

        public static LayoutInflater From(Context context) { return new LayoutInflater(context); }

        public View Inflate(int resource, ViewGroup root) { return Inflate(resource, root, root != null); }

        /// <summary>The views get layout parameters from their parent in the file, the top one from
        /// <paramref name="root"/> when given; a &lt;merge&gt; file adds its views to root.</summary>
        public View Inflate(int resource, ViewGroup root, bool attachToRoot)
        {
            var name = ViewResources.Name("Layout", resource);
            var xml = XDocument.Load(Path.Combine(AndroidHost.ResourceDir, "layout", name + ".xml")).Root;
            if (xml.Name.LocalName == "merge")
            {
                // Android requires a root here and throws an InflateException without one or with
                // attachToRoot false; here attachToRoot is ignored, and with no root an empty file
                // returns null while any child ends in a NullReferenceException.
                AddChildren(xml, root);
                return root;
            }
            var view = Create(xml, root);
            if (root == null || !attachToRoot) return view;
            root.AddView(view);
            return root;
        }

        View Create(XElement element, ViewGroup parent)
        {
            var view = (View)Activator.CreateInstance(ViewType(element.Name.LocalName), context, new XmlAttributes(element));
            // The parent's default parameters are used and the element's layout_width,
            // layout_height and margin attributes are not read; Android builds the parameters from
            // them.
            if (parent != null) view.LayoutParameters = parent.GenerateDefaultLayoutParams();
            var group = view as ViewGroup;
            if (group != null) AddChildren(element, group);
            return view;
        }

        void AddChildren(XElement element, ViewGroup group)
        {
            foreach (var child in element.Elements()) group.AddView(Create(child, group));
        }

        /// <summary>A dotted name is the app's class of that full name, ignoring case, else the stand-in
        /// of its last part; a plain name is the stand-in widget.</summary>
        static Type ViewType(string name)
        {
            lock (types)
            {
                Type type;
                if (types.TryGetValue(name, out type)) return type;
                if (name.Contains("."))
                    type = AndroidHost.AppAssembly.GetTypes().FirstOrDefault(t => string.Equals(t.FullName, name, StringComparison.OrdinalIgnoreCase));
                var last = name.Substring(name.LastIndexOf('.') + 1);
                foreach (var ns in new[] { "Android.Widget.", "Android.Views.", "Android.Webkit.", "Android.Support.V4.View." })
                    type = type ?? typeof(View).Assembly.GetType(ns + last);
                if (type == null) throw new InvalidOperationException("Error inflating class " + name);
                return types[name] = type;
            }
        }

        class XmlAttributes : IAttributeSet
        {
            readonly XElement element;
            public XmlAttributes(XElement element) { this.element = element; }
            public string GetAttributeValue(string namespaceURI, string name) { return (string)element.Attribute(XName.Get(name, namespaceURI ?? "")); }
        }
    }

    /// <summary>The app's resource names and values, read by reflection from its Resource class, and
    /// the values an attribute in a layout refers to.</summary>
    internal static class ViewResources
    {
        static readonly Dictionary<string, Dictionary<string, int>> kinds = new Dictionary<string, Dictionary<string, int>>();
        static Dictionary<string, string> strings;

        /// <summary>Name to value of the fields of the app's Resource.<paramref name="kind"/>.</summary>
        internal static Dictionary<string, int> Fields(string kind)
        {
            lock (kinds)
            {
                Dictionary<string, int> fields;
                if (kinds.TryGetValue(kind, out fields)) return fields;
                var type = AndroidHost.AppAssembly.GetTypes().First(t => t.Name == kind && t.DeclaringType != null
                    && t.DeclaringType.Name == "Resource" && t.DeclaringType.DeclaringType == null);
                fields = new Dictionary<string, int>();
                foreach (var f in type.GetFields(BindingFlags.Public | BindingFlags.Static).Where(f => f.FieldType == typeof(int)))
                    fields[f.Name] = (int)f.GetValue(null);
                return kinds[kind] = fields;
            }
        }

        internal static string Name(string kind, int value)
        {
            return Fields(kind).Where(p => p.Value == value).Select(p => p.Key).FirstOrDefault();
        }

        static FieldInfo AndroidId(Func<FieldInfo, bool> match)
        {
            var type = typeof(View).Assembly.GetType("Android.Resource+Id");
            return type == null ? null : type.GetFields(BindingFlags.Public | BindingFlags.Static).FirstOrDefault(match);
        }

        /// <summary>The name of an id, the android ones (<c>@android:id/list</c>) as "list"; null for none.</summary>
        internal static string IdName(int id)
        {
            var name = Name("Id", id);
            var android = name == null ? AndroidId(f => f.FieldType == typeof(int) && (int)f.GetValue(null) == id) : null;
            return android != null ? android.Name.ToLowerInvariant() : name;
        }

        /// <summary>The value of an id name, the app's first, then Android's; -1 for none.</summary>
        internal static int IdValue(string name)
        {
            int value;
            return Fields("Id").TryGetValue(name, out value) ? value : AndroidIdValue(name);
        }

        static int AndroidIdValue(string name)
        {
            var android = AndroidId(f => string.Equals(f.Name, name, StringComparison.OrdinalIgnoreCase));
            return android == null ? -1 : (int)android.GetValue(null);
        }

        /// <summary><c>@+id/x</c> and <c>@id/x</c> are Resource.Id.x, which is made, as aapt would, when the
        /// class lacks it; <c>@android:id/x</c> is Android.Resource.Id's.</summary>
        internal static int IdOf(string reference)
        {
            var name = reference.Substring(reference.IndexOf('/') + 1);
            if (reference.StartsWith("@android:")) return AndroidIdValue(name);
            var ids = Fields("Id");
            lock (kinds)
            {
                if (!ids.ContainsKey(name)) ids[name] = ids.Values.Max() + 1;
                return ids[name];
            }
        }

        /// <summary>A literal, or <c>@string/name</c> from Resources/values/Strings.xml.</summary>
        internal static string Text(string value)
        {
            if (value == null || !value.StartsWith("@string/")) return value;
            lock (kinds)
            {
                if (strings == null)
                    strings = XDocument.Load(Path.Combine(AndroidHost.ResourceDir, "values", "Strings.xml")).Root
                        .Elements("string").ToDictionary(e => (string)e.Attribute("name"), e => e.Value);
            }
            string text;
            return strings.TryGetValue(value.Substring(8), out text) ? text : null;
        }

        /// <summary>The name in <c>@drawable/name</c>; null for anything else.</summary>
        internal static string DrawableName(string value)
        {
            return value != null && value.StartsWith("@drawable/") ? value.Substring(10) : null;
        }
    }
}

namespace Android.Views.Animations
{
    // The app imports this namespace and uses none of its types.
    internal static class Namespace { }
}

namespace Android.Animation
{
    // The app imports this namespace and uses none of its types.
    internal static class Namespace { }
}

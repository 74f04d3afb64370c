// Stand-in for Android.Widget (Xamarin.Android): the widgets keep their text, image, progress and
// check state; adapter views ask their adapter for every row when it is set or changes and keep the
// rows as their children. A toast is shown by the host. Also Android.Content.Res.ColorStateList, which
// only the text views give out.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
    public enum Orientation { Horizontal = 0 }
    public enum ToastLength { Short = 0, Long = 1 }

    public class Toast : Java.Lang.Object
    {
        readonly string text;
        Toast(string text) { this.text = text; }
        /// <summary>
        /// The context and duration are ignored; Android uses the duration for how long the toast
        /// stays up.
        /// </summary>
        public static Toast MakeText(Context context, string text, ToastLength duration) { return new Toast(text); }
        public void Show() { AndroidHost.Show("toast", text); }
    }

    public class TextView : View
    {
        public enum BufferType { Normal = 0 }

        string text = "";
        /// <summary>
        /// Starts black whatever the theme, whereas Android takes the default text colour from the
        /// theme.
        /// </summary>
        Color color = Color.Black;

        public TextView(Context context) : base(context) { }
        public TextView(Context context, IAttributeSet attrs) : base(context, attrs) { if (attrs != null) Text = ViewResources.Text(attrs.GetAttributeValue(AndroidNs, "text")); }
        public TextView(Context context, IAttributeSet attrs, int defStyle) : this(context, attrs) { }
        protected TextView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public string Text { get { return text; } set { text = value ?? ""; } }
        public void SetText(string text, BufferType type) { Text = text; }
        public ColorStateList TextColors { get { return ColorStateList.ValueOf(color); } }
        public void SetTextColor(Color color) { this.color = color; }
        /// <summary>
        /// These three keep nothing, so link colour, text size and typeface have no effect here,
        /// unlike Android.
        /// </summary>
        public void SetLinkTextColor(ColorStateList colors) { }
        public void SetTextSize(ComplexUnitType unit, float size) { }
        public void SetTypeface(Typeface tf, TypefaceStyle style) { }
    }

    public class EditText : TextView
    {
        public EditText(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    public class Button : TextView
    {
        public Button(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    public class CheckBox : Button
    {
        public CheckBox(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public bool Checked { get; set; }
    }

    public class ImageView : View
    {
        Drawable drawable;
        string imageName;

        public ImageView(Context context) : base(context) { }
        public ImageView(Context context, IAttributeSet attrs) : base(context, attrs) { if (attrs != null) imageName = ViewResources.DrawableName(attrs.GetAttributeValue(AndroidNs, "src")); }
        public ImageView(Context context, IAttributeSet attrs, int defStyle) : this(context, attrs) { }

        /// <summary>
        /// A picture named by the src attribute in the layout is kept only as a name, so this gives
        /// null for it; Android gives the loaded drawable.
        /// </summary>
        public Drawable Drawable { get { return drawable; } }
        /// <summary>The scale it was last drawn at, shown on the screen when not 1.</summary>
        internal float DrawnScale = 1;
        protected override void OnDraw(Canvas canvas) { DrawnScale = canvas.DrawScale; }
        public void SetImageBitmap(Bitmap bm) { SetImageDrawable(new BitmapDrawable(bm)); }
        public void SetImageDrawable(Drawable drawable) { this.drawable = drawable; imageName = null; }

        /// <summary>Where the shown image came from: the image, else the background.</summary>
        internal string ImageSource
        {
            get
            {
                if (drawable != null) return drawable.Source;
                return imageName ?? (Background != null ? Background.Source : backgroundName);
            }
        }
    }

    public class ImageButton : ImageView
    {
        public ImageButton(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    public class ProgressBar : View
    {
        int progress;

        public ProgressBar(Context context, IAttributeSet attrs) : base(context, attrs) { Max = 100; }

        /// <summary>
        /// Setting Max leaves the current progress as it is, whereas Android lowers the progress to
        /// a smaller new maximum and treats a negative maximum as 0.
        /// </summary>
        public int Max { get; set; }
        public Drawable ProgressDrawable { get; set; }

        /// <summary>Kept within 0..Max.</summary>
        public int Progress
        {
            get { return progress; }
            set
            {
                value = Math.Max(0, Math.Min(value, Max));
                if (value == progress) return;
                progress = value;
                ProgressSet();
            }
        }

        internal virtual void ProgressSet() { }
    }

    public class SeekBar : ProgressBar
    {
        public interface IOnSeekBarChangeListener
        {
            void OnProgressChanged(SeekBar seekBar, int progress, bool fromUser);
            void OnStartTrackingTouch(SeekBar seekBar);
            void OnStopTrackingTouch(SeekBar seekBar);
        }

        IOnSeekBarChangeListener listener;
        Drawable thumb;

        public SeekBar(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public int ThumbOffset { get; set; }
        public void SetThumb(Drawable thumb) { this.thumb = thumb; }
        public void SetOnSeekBarChangeListener(IOnSeekBarChangeListener l) { listener = l; }
        bool fromUser;
        internal override void ProgressSet() { if (listener != null) listener.OnProgressChanged(this, Progress, fromUser); }

        /// <summary>The user drags the thumb to percent of the bar and lets go.</summary>
        internal void Drag(int percent)
        {
            if (listener != null) listener.OnStartTrackingTouch(this);
            fromUser = true;
            Progress = Max * percent / 100;
            fromUser = false;
            if (listener != null) listener.OnStopTrackingTouch(this);
        }
    }

    public class LinearLayout : ViewGroup
    {
        public LinearLayout(Context context) : base(context) { }
        public LinearLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public Orientation Orientation { get; set; }
        public float WeightSum { get; set; }

        internal override ViewGroup.LayoutParams GenerateDefaultLayoutParams() { return new LayoutParams(LayoutParams.WrapContent, LayoutParams.WrapContent); }

        public new class LayoutParams : MarginLayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height) { }
            public LayoutParams(int width, int height, float weight) : base(width, height) { Weight = weight; }
            public float Weight { get; set; }
        }
    }

    public class RelativeLayout : ViewGroup
    {
        public RelativeLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }

        internal override ViewGroup.LayoutParams GenerateDefaultLayoutParams() { return new LayoutParams(LayoutParams.WrapContent, LayoutParams.WrapContent); }

        public new class LayoutParams : MarginLayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height) { }
        }
    }

    public class FrameLayout : ViewGroup
    {
        public FrameLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    public interface IListAdapter
    {
        int Count { get; }
        long GetItemId(int position);
        int GetItemViewType(int position);
        View GetView(int position, View convertView, ViewGroup parent);
    }

    public abstract class BaseAdapter : Java.Lang.Object, IListAdapter
    {
        internal event Action Changed;

        public abstract int Count { get; }
        public abstract Java.Lang.Object GetItem(int position);
        public abstract long GetItemId(int position);
        public abstract View GetView(int position, View convertView, ViewGroup parent);
        public virtual int GetItemViewType(int position) { return 0; }
        public virtual int ViewTypeCount { get { return 1; } }

        public void NotifyDataSetChanged()
        {
            if (Changed != null) Changed();
        }
    }

    /// <summary>Rows are made anew (no convert view) for every position when the adapter is set or
    /// tells of a change.</summary>
    public abstract class AdapterView : ViewGroup
    {
        readonly List<View> rows = new List<View>();
        IListAdapter adapter;

        protected AdapterView(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public event EventHandler<ItemClickEventArgs> ItemClick;

        public class ItemClickEventArgs : EventArgs
        {
            public ItemClickEventArgs(AdapterView parent, View view, int position, long id) { Parent = parent; View = view; Position = position; Id = id; }
            public AdapterView Parent { get; private set; }
            public View View { get; private set; }
            public int Position { get; private set; }
            public long Id { get; private set; }
        }

        public IListAdapter Adapter
        {
            get { return adapter; }
            set
            {
                var old = adapter as BaseAdapter;
                if (old != null) old.Changed -= Fill;
                adapter = value;
                var now = adapter as BaseAdapter;
                if (now != null) now.Changed += Fill;
                Fill();
            }
        }

        /// <summary>
        /// Android asks only for the rows in view, during layout, and hands old rows back for
        /// reuse; this builds every row at once.
        /// </summary>
        void Fill()
        {
            foreach (var row in rows)
                if (row != null) RemoveView(row);
            rows.Clear();
            for (int i = 0; adapter != null && i < adapter.Count; i++)
            {
                var row = adapter.GetView(i, null, this);
                rows.Add(row);
                if (row != null) AddView(row);
            }
        }

        /// <summary>Raises ItemClick for a row; false when it is no row or nothing listens.</summary>
        internal bool PerformItemClick(View row)
        {
            int position = rows.IndexOf(row);
            if (position < 0 || ItemClick == null) return false;
            ItemClick(this, new ItemClickEventArgs(this, row, position, adapter.GetItemId(position)));
            return true;
        }
    }

    public class ListView : AdapterView
    {
        public ListView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public int DividerHeight { get; set; }
    }

    public class GridView : AdapterView
    {
        public GridView(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }
}

namespace Android.Content.Res
{
    public class ColorStateList : Java.Lang.Object
    {
        ColorStateList(int color) { DefaultColor = color; }
        public static ColorStateList ValueOf(Color color) { return new ColorStateList(color.A << 24 | color.R << 16 | color.G << 8 | color.B); }
        /// <summary>The colour as an ARGB int.</summary>
        public int DefaultColor { get; private set; }
    }
}

// Stand-in for Android.Support.V4.View (Xamarin's Android Support Library v4): the view pager shows
// its adapter's current page only; a swipe moves it to the next. It makes the page on the next pass
// of the main loop, as Android's layout pass would, once the pager is on the screen.
using System;
using Android.Content;
using Android.Util;
using Android.Views;

namespace Android.Support.V4.View
{
    public abstract class PagerAdapter : Java.Lang.Object
    {
        public const int PositionUnchanged = -1;
        public const int PositionNone = -2;

        public abstract int Count { get; }
        public virtual int GetItemPosition(Java.Lang.Object @object) { return PositionUnchanged; }
        public virtual Java.Lang.Object InstantiateItem(ViewGroup container, int position) { return null; }
        public virtual void DestroyItem(ViewGroup container, int position, Java.Lang.Object @object) { }
    }

    public class ViewPager : ViewGroup
    {
        PagerAdapter adapter;
        int current, shown = -1;
        Java.Lang.Object page;
        bool posted;

        public ViewPager(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public PagerAdapter Adapter
        {
            get { return adapter; }
            set
            {
                if (adapter != null && page != null) adapter.DestroyItem(this, shown, page);
                adapter = value;
                page = null;
                shown = -1;
                current = 0;
                Populate();
            }
        }

        public void SetCurrentItem(int item, bool smoothScroll)
        {
            current = item;
            Populate();
        }

        /// <summary>The user's swipe from right to left: the next page, when there is one.</summary>
        internal void Swipe()
        {
            if (page != null && shown + 1 < adapter.Count) SetCurrentItem(shown + 1, true);
        }

        void Populate()
        {
            if (posted) return;
            posted = true;
            Post(() => {
                posted = false;
                if (adapter == null || adapter.Count == 0) return;
                int position = Math.Max(0, Math.Min(current, adapter.Count - 1));
                if (position == shown) return;
                if (page != null) adapter.DestroyItem(this, shown, page);
                page = adapter.InstantiateItem(this, position);
                shown = position;
            });
        }
    }
}

namespace Android.Support.V4.Widget
{
    // The app imports this namespace and uses none of its types.
    internal static class Namespace { }
}

namespace Android.Support.V7.Widget
{
    // The app imports this namespace and uses none of its types.
    internal static class Namespace { }
}

// Stand-in for the Android Support Library's fragments (Android.Support.V4.App): FragmentActivity,
// the fragment manager with its transactions and back stack, Fragment, ListFragment and
// FragmentStatePagerAdapter. Fragments are moved through their lifecycle calls in Android's order,
// following their activity's state; a fragment's view goes into the container view of its id.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;

namespace Android.Support.V4.App
{
    using View = Android.Views.View;

    public class FragmentActivity : Activity
    {
        public FragmentManager SupportFragmentManager { get { return Fragments ?? (Fragments = new FragmentManager(this)); } }

        public override void OnBackPressed()
        {
            if (!SupportFragmentManager.PopBackStackImmediate()) base.OnBackPressed();
        }
    }

    /// <summary>State goes 0 (new or destroyed), 1 created, 2 view created, 3 started, 4 resumed.</summary>
    public class Fragment : Java.Lang.Object
    {
        internal int State, ContainerId;
        internal string Tag;
        /// <summary>The container a pager adapter gives; else the view of ContainerId is looked up.</summary>
        internal ViewGroup PagerContainer;
        ViewGroup parent;
        FragmentManager children;

        public FragmentActivity Activity { get; internal set; }
        public FragmentManager FragmentManager { get; internal set; }
        /// <summary>Its fragments follow this fragment's state.</summary>
        public FragmentManager ChildFragmentManager { get { return children ?? (children = new FragmentManager(Activity, this)); } }
        public Bundle Arguments { get; set; }
        public View View { get; private set; }
        /// <summary>
        /// Only stored; Android keeps a retained fragment across activity re-creation.
        /// </summary>
        public bool RetainInstance { get; set; }
        public Android.Content.Res.Resources Resources { get { return Android.Content.Res.Resources.Shared; } }

        internal void MoveTo(int target)
        {
            while (State < target)
            {
                switch (++State)
                {
                    // Saved state is always null here, and OnSaveInstanceState is never called;
                    // Android passes the saved bundle when it re-creates a fragment.
                    case 1: OnCreate(null); break;
                    case 2:
                        parent = PagerContainer ?? (ContainerId == 0 ? null : Activity.FindViewById<ViewGroup>(ContainerId));
                        if (ContainerId != 0 && parent == null)
                            throw new InvalidOperationException("No view found for id " + ContainerId + " for fragment " + GetType().Name);
                        View = OnCreateView(Activity.LayoutInflater, parent, null);
                        if (View == null) break;
                        if (parent != null) parent.AddView(View);
                        ViewCreated();
                        OnViewCreated(View, null);
                        OnViewStateRestored(null);
                        break;
                    case 3: OnStart(); break;
                    case 4: OnResume(); break;
                }
            }
            // Going down, only OnDestroy is called; Android also calls OnPause, OnStop and
            // OnDestroyView on the way.
            while (State > target)
            {
                if (State == 2 && View != null)
                {
                    if (parent != null) parent.RemoveView(View);
                    View = null;
                }
                if (State-- == 1) OnDestroy();
            }
            if (children != null) children.Dispatch();
        }

        internal virtual void ViewCreated() { }

        public virtual void OnCreate(Bundle savedInstanceState) { }
        public virtual View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) { return null; }
        public virtual void OnViewCreated(View view, Bundle savedInstanceState) { }
        public virtual void OnViewStateRestored(Bundle savedInstanceState) { }
        public virtual void OnStart() { }
        public virtual void OnResume() { }
        public virtual void OnDestroy() { }
        public virtual void OnSaveInstanceState(Bundle outState) { }

        public void StartActivity(Android.Content.Intent intent) { Activity.StartActivity(intent); }
    }

    /// <summary>Its list is the view of id @android:id/list in the fragment's view.</summary>
    public class ListFragment : Fragment
    {
        IListAdapter adapter;

        public ListView ListView { get { return View == null ? null : View.FindViewById<ListView>(Android.Resource.Id.List); } }

        public IListAdapter ListAdapter
        {
            get { return adapter; }
            set
            {
                adapter = value;
                if (ListView != null) ListView.Adapter = value;
            }
        }

        internal override void ViewCreated()
        {
            var list = ListView;
            if (list == null) return;
            list.ItemClick += (sender, e) => OnListItemClick(list, e.View, e.Position, e.Id);
            if (adapter != null) list.Adapter = adapter;
        }

        public virtual void OnListItemClick(ListView l, View v, int position, long id) { }
    }

    public class FragmentManager
    {
        readonly FragmentActivity activity;
        readonly Fragment host;
        readonly List<Fragment> added = new List<Fragment>();
        readonly List<FragmentTransaction> pending = new List<FragmentTransaction>();
        readonly List<FragmentTransaction> backStack = new List<FragmentTransaction>();

        internal FragmentManager(FragmentActivity activity, Fragment host = null) { this.activity = activity; this.host = host; }

        /// <summary>The state the activity's (or the host fragment's) state gives its added fragments.</summary>
        int Target { get { return host != null ? host.State : activity.State == 0 ? 0 : activity.State + 1; } }

        internal void Dispatch()
        {
            foreach (var f in added.ToList()) f.MoveTo(Target);
        }

        internal void Add(Fragment f)
        {
            added.Add(f);
            f.Activity = activity;
            f.FragmentManager = this;
            f.MoveTo(Target);
        }

        /// <summary>A fragment kept for the back stack stays created; else it is destroyed.</summary>
        internal void Remove(Fragment f, bool keep)
        {
            added.Remove(f);
            f.MoveTo(keep ? 1 : 0);
        }

        public FragmentTransaction BeginTransaction() { return new FragmentTransaction(this); }

        internal void Enqueue(FragmentTransaction t)
        {
            pending.Add(t);
            new Handler().Post(() => ExecutePendingTransactions());
        }

        public bool ExecutePendingTransactions()
        {
            bool any = pending.Count > 0;
            while (pending.Count > 0)
            {
                var t = pending[0];
                pending.RemoveAt(0);
                t.Run(added);
                if (t.BackStack) backStack.Add(t);
            }
            return any;
        }

        public bool PopBackStackImmediate()
        {
            ExecutePendingTransactions();
            if (backStack.Count == 0) return false;
            var t = backStack[backStack.Count - 1];
            backStack.RemoveAt(backStack.Count - 1);
            t.Undo();
            return true;
        }

        /// <summary>
        /// Only added fragments are searched; Android also finds active ones, such as those kept
        /// for the back stack.
        /// </summary>
        public Fragment FindFragmentByTag(string tag) { return added.LastOrDefault(f => f.Tag == tag); }
    }

    public class FragmentTransaction
    {
        /// <summary>One step: add (Removed is null), replace (Removed holds the fragments it took
        /// out of the container), or remove (Adds is false).</summary>
        class Op { public Fragment Fragment; public bool Adds; public List<Fragment> Removed; }

        readonly FragmentManager manager;
        readonly List<Op> ops = new List<Op>();
        internal bool BackStack;

        internal FragmentTransaction(FragmentManager manager) { this.manager = manager; }

        FragmentTransaction Put(int containerId, Fragment fragment, string tag, bool replace)
        {
            fragment.ContainerId = containerId;
            fragment.Tag = tag;
            ops.Add(new Op { Fragment = fragment, Adds = true, Removed = replace ? new List<Fragment>() : null });
            return this;
        }

        public FragmentTransaction Add(int containerViewId, Fragment fragment) { return Put(containerViewId, fragment, null, false); }
        public FragmentTransaction Add(int containerViewId, Fragment fragment, string tag) { return Put(containerViewId, fragment, tag, false); }
        public FragmentTransaction Replace(int containerViewId, Fragment fragment) { return Put(containerViewId, fragment, null, true); }
        public FragmentTransaction Replace(int containerViewId, Fragment fragment, string tag) { return Put(containerViewId, fragment, tag, true); }

        public FragmentTransaction Remove(Fragment fragment)
        {
            ops.Add(new Op { Fragment = fragment });
            return this;
        }

        /// <summary>
        /// The name is ignored; Android keeps it for popping the stack by name.
        /// </summary>
        public FragmentTransaction AddToBackStack(string name) { BackStack = true; return this; }
        /// <summary>
        /// All four animations are ignored; Android plays them as fragments enter and leave.
        /// </summary>
        public FragmentTransaction SetCustomAnimations(int enter, int exit, int popEnter, int popExit) { return this; }
        public void Commit() { manager.Enqueue(this); }

        internal void Run(List<Fragment> added)
        {
            foreach (var op in ops)
            {
                if (op.Removed != null)
                {
                    op.Removed.AddRange(added.Where(f => f.ContainerId == op.Fragment.ContainerId));
                    foreach (var f in op.Removed) manager.Remove(f, BackStack);
                }
                if (op.Adds) manager.Add(op.Fragment);
                else manager.Remove(op.Fragment, BackStack);
            }
        }

        internal void Undo()
        {
            foreach (var op in Enumerable.Reverse(ops))
            {
                if (op.Adds) manager.Remove(op.Fragment, false);
                else manager.Add(op.Fragment);
                if (op.Removed != null) foreach (var f in op.Removed) manager.Add(f);
            }
        }
    }

    /// <summary>Adds the fragment of each page the pager asks for into the pager, and removes it
    /// when the pager lets the page go.</summary>
    public abstract class FragmentStatePagerAdapter : Android.Support.V4.View.PagerAdapter
    {
        readonly FragmentManager manager;

        protected FragmentStatePagerAdapter(FragmentManager fm) { manager = fm; }

        public abstract Fragment GetItem(int position);

        public override Java.Lang.Object InstantiateItem(ViewGroup container, int position)
        {
            var fragment = GetItem(position);
            fragment.PagerContainer = container;
            // Added at once, not through a transaction committed when the update finishes as
            // Android does, and no saved state is given back.
            manager.Add(fragment);
            return fragment;
        }

        public override void DestroyItem(ViewGroup container, int position, Java.Lang.Object @object)
        {
            // Removed without saving its state; Android's adapter keeps that state to restore the
            // page later.
            manager.Remove((Fragment)@object, false);
        }
    }
}

namespace Android.Support.V4.Content
{
    // The app imports this namespace and uses none of its types.
    internal static class Namespace { }
}

namespace Android.Support.V7.App
{
    // The app imports this namespace and uses none of its types.
    internal static class Namespace { }
}

/*
 * Loads a music module's albums and shows them as a list with banner rows mixed in. OnCreateView
 * copies the app id and form id from the arguments set by newInstance into AppId and FormId.
 * OnStart schedules LoadData, which sends a MusicEntity request built from those two ids; the
 * callback stores the items in musicItems and fills a new MusicListAdapter. OnListItemClick turns
 * the tapped row back into an index into musicItems and swaps in the album's track list.
 */
using System;

using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.App;
using Android.Views;
using Android.Widget;
using Android.Webkit;
using Android.Graphics;
using Android.Graphics.Drawables;

using Dorronex.Core;


namespace MideRo
{
    /// <summary>
    /// Album list for a music module; selecting an album opens its track list.
    /// </summary>
    public class MusicListFragment : BaseListFragment
    {
        /// <summary>
        /// Set only by the request callback in LoadData and read by OnListItemClick, so it is null
        /// until the first response with an entity arrives.
        /// </summary>
        MusicItem[] musicItems;

        public MusicListFragment()
            : base()
        {
        }

        /// <summary>
        /// Only the module's form id and the app id are kept in the arguments.
        /// </summary>
        public static MusicListFragment newInstance(int appID, ModuleItem module)
        {
            var fragment = new MusicListFragment();
            var args = new Bundle();
            // These keys must match the ones OnCreateView reads back with GetInt.
            args.PutInt("appID", appID);
            args.PutInt("formID", module.FormId);
            fragment.Arguments = args;
            return fragment;
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.page_detailview, container, false);

            RelativeLayout bg = view.FindViewById<RelativeLayout>(Resource.Id.background);
            Bitmap bitmapBackground = FileManager.GetTemplateBitmap("title_bar");
            Drawable background = new BitmapDrawable(base.Resources, bitmapBackground);

            TextView FragmentTitleView = view.FindViewById<TextView>(Resource.Id.FragmentTitleView);
			FragmentTitleView.Text = FragmentTitle;

            bg.SetBackgroundDrawable(background);

            FragmentTitleView.SetTypeface(Typeface.CreateFromAsset(Android.App.Application.Context.Assets, "Roboto-Bold.ttf"), TypefaceStyle.Normal);

            // LoadData builds its URL from AppId and FormId, so they must be set here; a
            // fragment's OnStart runs after OnCreateView, so both are set before the delayed load.
            var args = this.Arguments;
            AppId = args.GetInt("appID");
            FormId = args.GetInt("formID");
            return view;
        }

        public override void OnStart()
        {
            base.OnStart();

            // Loading starts 400 ms after start.
            Handler handler = new Handler();
            // A Handler created without a looper posts to the thread that called OnStart, so
            // LoadData runs there, and each OnStart schedules another load.
            handler.PostDelayed(() =>
            {

                this.LoadData();
            }, 400);

        }

        void LoadData()
        {
            var manager = RequestManager.Instance;
            Uri url = DebugUrls.MusicUrl(AppId, FormId);
            
            Console.WriteLine("[HSF] URL is {0}", url);
            EntityRequest<MusicEntity> request = new EntityRequest<MusicEntity>(url);

            bool isValid = request != null;

            Console.WriteLine("There is a valid request: {0}", isValid);

            // Each successful response builds a new adapter and replaces ListAdapter, so rows from
            // an earlier load are not kept.
            request.RequestFinishedEventHandler += (sender, e) =>
            {

                if (e.Entity == null)
                {
                    Console.WriteLine("There is no entity");
                    return;
                }

                // musicItems is replaced before the adapter is filled, so click positions map onto
                // the same array the rows came from.
                this.musicItems = e.Entity.Items;

                MusicListAdapter adapter = new MusicListAdapter();

                // addItem itself may append a banner row after every third item, so rows and items
                // stop lining up one to one.
                foreach (var item in musicItems)
                {
                    adapter.addItem(item);
                }

                // Fewer than 3 albums gets one banner; more than 3 gets one when the count is not
                // a multiple of 3, e.g. 7 % 3 = 1 adds one.
                if (adapter.addedItems() < 3)
                {
                    // With zero items this still adds one banner row if a banner exists. With
                    // exactly 3 items neither check adds one, since addItem already put a banner
                    // at index 3.
                    adapter.addBanner("");
                }

                if (adapter.addedItems() > 3)
                {
                    if (adapter.addedItems() % 3 > 0)
                    {
                        adapter.addBanner ("");
                    }
                }

                ListAdapter = adapter;

            };

            manager.AddRequest(request);

        }

        public override void OnListItemClick(ListView l, View v, int position, long id)
        {
            // 0 is the adapter's item type; banner rows report 1, so taps on them do nothing.
            if (this.ListAdapter.GetItemViewType(position) == 0)
            {
                // A banner is assumed at every fourth row, e.g. row 7 becomes 7 - 1 = 6; with
                // adverts off the row is the index.
                int bannerCount = (int)Math.Floor((double)position/(double)4);
                int index = position - bannerCount;
                
                if (!Utils.hasAdverts())
                {
                    index = position;
                }

                // The pressed background is set on the tapped row itself before the fragment is
                // replaced.
                RelativeLayout holder = v.FindViewById(Resource.Id.ClickItem) as RelativeLayout;
                Bitmap selectedImage = FileManager.GetTemplateBitmap("button_listpage_77px_press");
                Drawable pressedDrawable = new BitmapDrawable(this.Activity.Resources, selectedImage);
                holder.SetBackgroundDrawable(pressedDrawable);

                FragmentTransaction transaction = Activity.SupportFragmentManager.BeginTransaction();
                // The same slide pair is used for entering and for popping back.
                transaction.SetCustomAnimations(Android.Resource.Animation.SlideInLeft, Android.Resource.Animation.SlideOutRight, 
                                                Android.Resource.Animation.SlideInLeft, Android.Resource.Animation.SlideOutRight);

                // The album is passed on only as its id, inside the new fragment's arguments.
                AlbumDetailsListFragment albumDetailsFrag = AlbumDetailsListFragment.newInstance(this.AppId, this.FormId, this.musicItems[index]);
                albumDetailsFrag.FragmentTitle = FragmentTitle;
				
                // Adding to the back stack lets the back button return to this album list.
                transaction.Replace (Resource.Id.fragment_container, albumDetailsFrag).AddToBackStack ("dorronex");
                transaction.Commit ();
                
                // Runs the committed transaction at once instead of leaving it queued.
                Activity.SupportFragmentManager.ExecutePendingTransactions();
                
            }

        }
    }
}

/*
 * Shows the tracks of one album as a list. The album id and the app and form ids travel in the
 * fragment arguments, OnCreateView copies them into fields after building the title bar, and
 * OnStart triggers LoadData. LoadData queues an entity request with the shared RequestManager.
 * When it finishes, the items are kept in musicItems, the first item's image is fetched into the
 * album header, and an adapter with the tracks plus optional banners becomes the list adapter.
 * Tapping a track row maps the row back to musicItems and pushes a TrackOverviewFragment for that
 * track.
 */
using System;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Graphics;
using Android.Media;
using Android.Support.V4.App;
using System.Runtime;

using Dorronex.Core;
using Android.Graphics.Drawables;

namespace MideRo
{
    public class AlbumDetailsListFragment : BaseListFragment
    {
        /// <summary>
        /// Filled by the LoadData callback and read by OnListItemClick to find the tapped track.
        /// </summary>
        MusicMediaItem[] musicItems;

        MusicItem mItem;

        int albumID;

        /// <summary>
        /// Stores the item in mItem only. newInstance goes through the parameterless constructor,
        /// so fragments made there carry the album only as the albumID argument.
        /// </summary>
        public AlbumDetailsListFragment(int appID, ModuleItem module, MusicItem item)
            : base(appID, module)
        {
            this.mItem = item;
        }
        
        public AlbumDetailsListFragment()
            : base()
        {
        }

        /// <summary>
        /// Puts the ids into the Arguments bundle so OnCreateView can read them back later. Only
        /// the item's AlbumId is kept, not the item itself.
        /// </summary>
        public static AlbumDetailsListFragment newInstance(int appID, int formID, MusicItem item)
        {
            var fragment = new AlbumDetailsListFragment();
            var args = new Bundle();
            args.PutInt("appID", appID);
            args.PutInt("formID", formID);
            args.PutInt("albumID", item.AlbumId);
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
            
            Bitmap bitmapBackgroun = FileManager.GetTemplateBitmap("title_bar");
            Drawable d = new BitmapDrawable(base.Resources, bitmapBackgroun);

            TextView FragmentTitleView = view.FindViewById<TextView>(Resource.Id.FragmentTitleView);
			
            FragmentTitleView.Text = FragmentTitle;
            
            bg.SetBackgroundDrawable(d);

            FragmentTitleView.SetTypeface(Typeface.CreateFromAsset(Android.App.Application.Context.Assets, "Roboto-Bold.ttf"), TypefaceStyle.Normal);

            // Arguments must already be set, as newInstance does. The ids land in fields that
            // LoadData reads when OnStart runs after this method.
            Bundle args = this.Arguments;
            AppId = args.GetInt("appID");
            FormId = args.GetInt("formID");
            albumID = args.GetInt("albumID");
            return view;
        }

		public override void OnStart()
		{
			base.OnStart ();

			// Runs on every start, so returning to this fragment issues a fresh request and
			// rebuilds the adapter.
			this.LoadData();
		}
        
        private void LoadData()
        {

            RequestManager manager = RequestManager.Instance;
            Uri url = DebugUrls.MusicMediaUrl(AppId,FormId,albumID);

            System.Console.WriteLine("[HSF] URL is {0}", url);
            EntityRequest<MusicMediaEntity> request = new EntityRequest<MusicMediaEntity>(url);

            bool isValid = request != null;
            System.Console.WriteLine("There is a valid request: {0}", isValid);

            request.RequestFinishedEventHandler += (sender, e) => {
                
                // With no entity the callback stops, and the list and header stay as they were.
                if (e.Entity == null) {
                    System.Console.WriteLine("There is no entity");
                    return;
                }
                
                MusicMediaEntity entity = e.Entity;
                this.musicItems = entity.Items;

                // With zero items, neither the header image nor an adapter is set.
                if (musicItems.Length > 0) {
                    loadAlbumImage(musicItems[0].ImageUrl);

                    AlbumDetailsAdapter adapter = new AlbumDetailsAdapter();

                    foreach (MusicMediaItem item in this.musicItems)
                    {
                        adapter.addItem (item);
                    }
 
                    // Banner rule: fewer than 3 tracks get one banner, exactly 3 get none, and
                    // more than 3 get one only when the count is not a multiple of 3. For example,
                    // 5 tracks give 5 % 3 = 2, so a banner is added, while 6 tracks give none.
                    if (adapter.addedItems() < 3)
                    {
                        adapter.addBanner("");
                    }
                
                    if (adapter.addedItems() > 3)
                    {
                        if (adapter.addedItems() % 3 > 0)
                        {
                            adapter.addBanner("");
                        }
                    }
                
                    ListAdapter = adapter;
                }
                
            }; 

            manager.AddRequest(request);
        }

        /// <summary>
        /// Fetches the header image asynchronously, or hides the AlbumImage view when the uri is
        /// null. The view is looked up through the Activity, so it must be on screen when this
        /// runs.
        /// </summary>
        private void loadAlbumImage(Uri uri)
        {
            if (uri != null)
            {
                Uri photoUri = WidgetExtensions.OptimizedImageUri(uri);
                System.Console.WriteLine("URL is {0}", photoUri);

                RequestManager manager = RequestManager.Instance;
                DataRequest request = new DataRequest(photoUri);
                ImageView imageIcon = this.Activity.FindViewById(Resource.Id.AlbumImage) as ImageView;

                request.RequestFinishedEventHandler += (sender, e) => {
                    if (e.Stream == null)
                    {
                        System.Console.WriteLine("Stream is null");
                        return;
                    }

                    // Decodes the downloaded bytes once and builds a fade from transparent to that
                    // bitmap.
                    Dorronex.Core.Image image = new Dorronex.Core.Image(e.Stream.ToArray());
                    TransitionDrawable td = new TransitionDrawable(new Drawable[] {
                        new ColorDrawable(Android.Graphics.Color.Transparent),
                        new BitmapDrawable(this.Activity.Resources, image.Bitmap)
                    });
                    
                    // The view changes are posted to the UI thread. The plain bitmap is set first
                    // and then replaced by the transition drawable, which fades in over 250 ms.
                    this.Activity.RunOnUiThread(() => {
                        imageIcon.SetImageBitmap(image.Bitmap);
                        imageIcon.SetImageDrawable(td);
                        td.StartTransition(250);
                    });
                };
                manager.AddRequest(request);
            }
            else
            {
                ImageView imageIcon = this.Activity.FindViewById(Resource.Id.AlbumImage) as ImageView;
                imageIcon.Visibility = ViewStates.Gone;
            }
        }


        public override void OnListItemClick(ListView l, View v, int position, long id)
        {
            // Only rows of view type 0 respond to a tap; rows of any other view type are ignored.
            if (this.ListAdapter.GetItemViewType(position) == 0)
            {
                // Converts the list position to a musicItems index by subtracting one row for
                // every 4 positions before it. For example, position 5 gives floor(5/4) = 1 and
                // index 4. Without adverts, the position is used as the index unchanged.
                int number = (int)Math.Floor((double)position/(double)4);
                int index = position - number;
                
                if (!Utils.hasAdverts())
                {
                    index = position;
                }

                // Shows the pressed template image on the tapped row's ClickItem before
                // navigating.
                RelativeLayout holder = v.FindViewById(Resource.Id.ClickItem) as RelativeLayout;
                Bitmap selectedImage = FileManager.GetTemplateBitmap("button_listpage_77px_press");
                Drawable drawble = new BitmapDrawable(this.Activity.Resources, selectedImage);
                holder.SetBackgroundDrawable(drawble);

                MusicMediaItem item = this.musicItems[index];

                TrackOverviewFragment trackFrag = TrackOverviewFragment.newInstance(this.AppId, this.FormId, item);
                // The track screen keeps this fragment's title.
                trackFrag.FragmentTitle = this.FragmentTitle;

                // Replaces the shared fragment_container using slide animations and a back-stack
                // entry. Pending transactions are then executed so the swap happens at once.
                FragmentTransaction transaction = Activity.SupportFragmentManager.BeginTransaction();
                transaction.SetCustomAnimations(Android.Resource.Animation.SlideInLeft, Android.Resource.Animation.SlideOutRight, 
                                                Android.Resource.Animation.SlideInLeft, Android.Resource.Animation.SlideOutRight);

                transaction.Replace (Resource.Id.fragment_container, trackFrag).AddToBackStack ("dorronex");
                transaction.Commit ();
                this.Activity.SupportFragmentManager.ExecutePendingTransactions();
            }

        }
    }
}

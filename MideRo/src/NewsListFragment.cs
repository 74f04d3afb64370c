/*
 * Shows the news messages of one news module as a list and opens the tapped message in a detail
 * fragment. newInstance stores the app, module, config ID and comments flag as fragment arguments,
 * and OnCreateView reads them back into fields. OnStart schedules LoadData, whose callback sets
 * Items and builds the list adapter. OnListItemClick maps the tapped row back to an index in Items
 * and pushes a NewsViewFragment onto the back stack.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Dorronex.Core;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Android.Graphics.Drawables;
using Android.Graphics;
using Android.Support.V4.App;

namespace MideRo
{
	public class NewsListFragment : BaseListFragment
	{
		public NewsConfigEntity NewsConfig { get; set; }
		
		public NewsMessageItem[] Items { get; private set; }

		private int configID;
		private bool commentsEnabled;

		public NewsListFragment ()
		{

		}

		/// <summary>
		/// Only the config's module ID and comments flag are kept, and they are kept as arguments,
		/// so the fragment can be rebuilt from its Bundle without the config object.
		/// </summary>
		public static NewsListFragment newInstance(int appID, int module, NewsConfigEntity config) {
			NewsListFragment fragment = new NewsListFragment();
				
			Bundle args = new Bundle();
			args.PutInt("appID", appID);
			args.PutInt("formID", module);
			args.PutInt("configID", config.NewsModuleID);
			args.PutBoolean("commentsEnabled", config.CommentsEnabled);
			fragment.Arguments = args;
			return fragment;
		}

		public override View OnCreateView (LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			View view = inflater.Inflate (Resource.Layout.EventsListLayout, container, false);
			
			RelativeLayout topBar = view.FindViewById<RelativeLayout>(Resource.Id.titleBar);
			topBar.Visibility = ViewStates.Gone;

			Bundle bundle = this.Arguments;
			this.AppId = bundle.GetInt("appID");
			this.FormId = bundle.GetInt ("formID");
			configID = bundle.GetInt ("configID");
			commentsEnabled = bundle.GetBoolean ("commentsEnabled");
			

			return view;
		}
		
		public override void OnStart ()
		{
			base.OnStart ();
			Handler handler = new Handler();
			// LoadData runs 500 ms after start, through a Handler bound to the looper of the
			// thread that calls OnStart.
			handler.PostDelayed(()=> {
				this.LoadData(this.NewsConfig);
			}, 500);
		}
		
		private void LoadData(NewsConfigEntity newsconfig)
		{
			RequestManager manager = RequestManager.Instance;

			var url = DebugUrls.GetNewsUrl (this.configID, 1, 25);
			Console.WriteLine ("[HSF] URL is {0}", url);

			var request = new EntityRequest<NewsMessageEntity>(url);
			var validRequest = (request != null);
			
			Console.WriteLine("There is a valid request: {0}", validRequest);
			
			request.RequestFinishedEventHandler += delegate(object sender, RequestFinishedEventArgs<NewsMessageEntity> e) {
				// A null entity leaves Items and the current adapter unchanged.
				if(e.Entity == null) {
					Console.WriteLine("There is no entity");
					return;
				}
				
				
				this.Items = e.Entity.Items;

				
				NewsListAdapter adapter = new NewsListAdapter();
				for (int i = 0; i < Items.Length; i++ ) {
					
					adapter.addItem (Items [i]);
				}


				// When the adapter's Count is not a multiple of 4, one banner row is appended.
				// With a Count of 10, 10 % 4 is 2, so a banner follows the items.
				if (adapter.Count % 4 > 0) {
					adapter.addBanner("");
				}

				adapter.appID = this.AppId;

				this.ListAdapter = adapter;
				
			};
			
			manager.AddRequest<NewsMessageEntity>(request);
		}


		public override void OnListItemClick (ListView l, View v, int position, long id)
		{
			// Only rows of view type 0 open a message, and taps on any other row type are ignored.
			if (this.ListAdapter.GetItemViewType (position) == 0) {

				// The row position becomes an index into Items by subtracting floor(position / 4).
				// Position 9 gives 2, so the index is 7. Without adverts the position is used
				// unchanged.
				int bannerCount = (int)System.Math.Floor((double)position / 4);

				int newpos = position - bannerCount;

				if (!Utils.hasAdverts()) {
					newpos = position;
				}



				RelativeLayout relativeLayout = v.FindViewById (Resource.Id.relMatchBackground) as RelativeLayout;
				Bitmap btnBitmap = FileManager.GetTemplateBitmap("button_listpage_77px_press");
				Drawable drawable = new BitmapDrawable(this.Activity.Resources, btnBitmap);
				relativeLayout.SetBackgroundDrawable (drawable);

				// The transaction is added to the back stack so Back returns to this list, and
				// ExecutePendingTransactions applies it at once instead of later.
				var tx = Activity.SupportFragmentManager.BeginTransaction();
				tx.SetCustomAnimations(Android.Resource.Animation.FadeIn, Android.Resource.Animation.FadeOut, Android.Resource.Animation.FadeIn, Android.Resource.Animation.FadeOut);
				var newsContent = NewsViewFragment.newInstance(this.AppId, this.FormId, this.Items [newpos], this.commentsEnabled);

				newsContent.FragmentTitle = this.FragmentTitle;

				tx.Replace (Resource.Id.content_frame, newsContent)
					.AddToBackStack ("dorronex");

				tx.Commit ();
				Activity.SupportFragmentManager.ExecutePendingTransactions();
			}
		}
	}
}

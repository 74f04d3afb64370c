using System;

using Dorronex.Core;
using Android.Widget;
using Android.Graphics.Drawables;
using Android.Views;
using Android.OS;
using Android.Graphics;

namespace MideRo
{
	/// <summary>
	/// First screen: lists the playlists of a module and opens the videos of the chosen one.
	/// </summary>
	public class VideoAlbumList : BaseListFragment
	{
		private MoviePlaylistItem[] collectionItems;

		public VideoAlbumList ()
		{
		}

		public static VideoAlbumList newInstance(int appID, int module) {
			VideoAlbumList list = new VideoAlbumList ();
			Bundle args = new Bundle ();

			args.PutInt ("appID", appID);
			args.PutInt ("formID", module);
			list.Arguments = args;

			return list;
		}

		public override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container,
			Bundle savedInstanceState)
		{
			var view = inflater.Inflate(Resource.Layout.list_view_overlay_layout, container, false);

			//Set the title bar
			var titleBar = view.FindViewById<RelativeLayout>(Resource.Id.title_bar);
			var bitmap = FileManager.GetTemplateBitmap("title_bar");
			var selector = new BitmapDrawable(this.Resources, bitmap);
			var text = view.FindViewById<TextView>(Resource.Id.title_text);
			text.Text = FragmentTitle;
			titleBar.SetBackgroundDrawable(selector);
			var roboto = Typeface.CreateFromAsset(Android.App.Application.Context.Assets, "Roboto-Bold.ttf");
			text.SetTypeface(roboto, TypefaceStyle.Normal);

			//Check if there is appId stored in arguments - if it isn't, perhaps the app will crash
			var args = Arguments;
			// AppId and FormId come from the bundle built in newInstance.
			AppId = args.GetInt("appID");
			FormId = args.GetInt("formID");

			return view;
		}

		public override void OnStart()
		{
			base.OnStart();

			//Mock that data is loaded - add delay
			var handler = new Handler();
			Action myAction = () => {
				LoadData();
			};
			// Loading starts 400 ms after OnStart.
			handler.PostDelayed(myAction, 400);

		}

		private void LoadData() {
			var manager = RequestManager.Instance;

			var url = DebugUrls.MoviePlaylistUrl (AppId, FormId);
			Console.WriteLine ("[HSF] URL is {0}", url);
			var request = new EntityRequest<MoviePlaylistEntity> (url);

			bool valid = !(request == null);
			Console.WriteLine ("There is a valid request: {0}", valid);

			request.RequestFinishedEventHandler += (object sender, RequestFinishedEventArgs<MoviePlaylistEntity> e) => {
				if (e.Entity == null) {
					Console.WriteLine("There is no entity");
					return;
				}

				// Kept so a click can map a list position back to a playlist.
				collectionItems = e.Entity.Items;

				var adapter = new VideoAlbumAdapter();

				foreach (var playlist in collectionItems)
				{
					adapter.addItem(playlist);
				}

				// With fewer than three entries no automatic separator was added, so one is
				// appended here.
				if (adapter.addedItems() < 3) {
					adapter.addBanner("");
				}

				//If number of additions isn't divisible by three, we add another banner
				if (adapter.addedItems() > 3 && (adapter.addedItems() > 3) && (adapter.addedItems() % 3 > 0)) {
					adapter.addBanner("");
				}

				ListAdapter = adapter;
			};

			manager.AddRequest (request);
		}
	
		public override void OnListItemClick(ListView l, View v, int position, long id)
		{
			//Item was clicked if itemViewType is 0, otherwise it's separator (ad or horizontal line)
			if (ListAdapter.GetItemViewType (position) == 0) {
				// Integer division already truncates, so bannerCount is position / 4; with a separator
				// after every three entries, each block of four rows holds one separator. Example:
				// position 5 gives bannerCount 1 and index 4.
				var bannerCount = (int)Math.Floor ((double)(position / 4)); 
				var index = position - bannerCount;

				// Without adverts no separators are assumed, so the position is used as is.
				if (!Utils.hasAdverts())
					index = position;

				var bitmap = FileManager.GetTemplateBitmap("button_listpage_77px_press");
				var selector = new BitmapDrawable(Activity.Resources, bitmap);
				var rowLayout = v.FindViewById (Resource.Id.base_layout) as RelativeLayout;
				rowLayout.SetBackgroundDrawable(selector);
					
				var transaction = Activity.SupportFragmentManager.BeginTransaction ();

				transaction.SetCustomAnimations (Android.Resource.Animation.SlideInLeft, Android.Resource.Animation.SlideOutRight, Android.Resource.Animation.SlideInLeft, Android.Resource.Animation.SlideOutRight);
				
				var frag = VideoOverviewList.newInstance (AppId, FormId, collectionItems[index]);
				frag.FragmentTitle = FragmentTitle;

				transaction.Replace (Resource.Id.frame_layout, frag).AddToBackStack ("dorronex");

				transaction.Commit ();
				// Runs the transaction at once rather than on a later pass of the main loop.
				Activity.SupportFragmentManager.ExecutePendingTransactions ();
				
			}
			
		}
	}
}

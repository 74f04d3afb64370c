/*
 * Lists the videos of one playlist and opens the chosen video in a SingleVideoOverview.
 * newInstance stores the playlist's identifier, feed id and comments flag in the arguments Bundle,
 * and OnCreateView reads them back. Every OnStart requests the playlist; when the response
 * arrives, a new VideoOverviewAdapter with separators is built. A row tap maps the row position
 * back to an index into collectionItems, skipping separator rows.
 */
using System;

using Dorronex.Core;
using Android.Widget;
using Android.Graphics.Drawables;
using Android.Views;
using Android.OS;
using Android.Graphics;
using Android.Locations;
using Android.Support.V4.App;

namespace MideRo
{
	public class VideoOverviewList : BaseListFragment
	{
		/// <summary>
		/// Set by the request callback and used by OnListItemClick to resolve a tapped row, so its
		/// order matches the adapter's video order.
		/// </summary>
		private YouTubeMovieItem[] collectionItems;
		public MoviePlaylistItem chosenPlaylist;
		private string playlistIdentifier, feedID;

		private bool commentsEnabled;

		public VideoOverviewList ()
		{
		}

		public static VideoOverviewList newInstance(int appID, int module, MoviePlaylistItem chosenplayList) {
			VideoOverviewList list = new VideoOverviewList ();

			Bundle args = new Bundle ();
			args.PutInt ("appID", appID);
			args.PutInt ("formID", module);
			args.PutString("playlistID", chosenplayList.Identifier);
			args.PutString("feedID", chosenplayList.FeedId.ToString());
			args.PutBoolean("commentsEnabled", chosenplayList.CommentsEnabled);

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
			var titleBackground = new BitmapDrawable(this.Resources, bitmap);
			var text = view.FindViewById<TextView>(Resource.Id.title_text);
			text.Text = FragmentTitle;
			titleBar.SetBackgroundDrawable(titleBackground);
			var roboto = Typeface.CreateFromAsset(Android.App.Application.Context.Assets, "Roboto-Bold.ttf");
			text.SetTypeface(roboto, TypefaceStyle.Normal);

			//Check if there is appId stored in arguments - if it isn't, perhaps the app will crash
			var args = Arguments;
			AppId = args.GetInt("appID");
			FormId = args.GetInt("formID");
			playlistIdentifier = args.GetString("playlistID");
			feedID = args.GetString("feedID");
			commentsEnabled = args.GetBoolean("commentsEnabled");

			return view;
		}

		public override void OnStart()
		{
			base.OnStart();

			LoadData();
		}

		private void LoadData() {
			var manager = RequestManager.Instance;

			var url = DebugUrls.YouTubePlaylistUrl (playlistIdentifier, 1, 50);
			Console.WriteLine ("[HSF] URL is {0}", url);
			var request = new EntityRequest<YouTubePlaylistEntity> (url);

			bool valid = !(request == null);
			Console.WriteLine ("There is a valid request: {0}", valid);

			request.RequestFinishedEventHandler += (object sender, RequestFinishedEventArgs<YouTubePlaylistEntity> e) => {
				if (e.Entity == null) {
					Console.WriteLine("There is no entity");
					return;
				}

				collectionItems = e.Entity.Items;

				var adapter = new VideoOverviewAdapter();

				foreach (var video in collectionItems)
				{
					adapter.addItem(video);
				}

				// With fewer than three videos, addItem inserts no separator, so one is added at
				// the end. Example: two videos give the rows video, video, separator.
				if (adapter.addedItems() < 3) {
					adapter.addBanner("");
				}

				//If number of additions isn't divisible by three, we add another banner
				if (adapter.addedItems() > 3 && (adapter.addedItems() > 3) && (adapter.addedItems() % 3 > 0)) {
					// When the count is above three and not a multiple of three, the list ends
					// with a partial group, which gets its own trailing separator. Example: seven
					// videos give separators after the third, sixth and seventh. Exactly three, or
					// any larger multiple, already ends with a separator from addItem.
					adapter.addBanner("");
				}
				
				// Each load assigns a fresh adapter, replacing the one from an earlier start.
				ListAdapter = adapter;
			};

			manager.AddRequest (request);
		}
		
		public override void OnListItemClick(ListView l, View v, int position, long id)
		{
			//Item was clicked if itemViewType is 0, otherwise it's separator (ad or horizontal line)
			if (ListAdapter.GetItemViewType (position) == 0) {
				// Each block of four rows holds three videos and one separator. Example: position
				// 6 gives bannerCount 1 and index 5.
				var bannerCount = (int)Math.Floor ((double)(position / 4)); 
				var index = position - bannerCount;
				
				// Without adverts, the index is the row position itself, with no separator offset.
				if (!Utils.hasAdverts())
					index = position;
				
				var bitmap = FileManager.GetTemplateBitmap("button_listpage_77px_press");
				var pressedBackground = new BitmapDrawable(Activity.Resources, bitmap);
				var rowLayout = v.FindViewById (Resource.Id.base_layout) as RelativeLayout;
				// Gives the tapped row the pressed background.
				rowLayout.SetBackgroundDrawable(pressedBackground);
				
				var transaction = Activity.SupportFragmentManager.BeginTransaction ();

				transaction.SetCustomAnimations (Android.Resource.Animation.SlideInLeft, Android.Resource.Animation.SlideOutRight, Android.Resource.Animation.SlideInLeft, Android.Resource.Animation.SlideOutRight);
				
				var frag = SingleVideoOverview.newInstance (AppId, FormId, collectionItems[index], feedID);
				frag.FragmentTitle = FragmentTitle;
				// SingleVideoOverview does not read commentsEnabled from its arguments, so it is
				// set on the instance before the transaction.
				frag.commentsEnabled = commentsEnabled;

				// AddToBackStack under the name "dorronex" lets Back return to this list.
				transaction.Replace (Resource.Id.frame_layout, frag).AddToBackStack ("dorronex");
				transaction.Commit ();
			}
			
		}
	}
}

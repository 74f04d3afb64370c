/*
 * Fragment that lists a module's photo albums and opens one of them in a grid. newInstance stores
 * the app and module ids in the arguments. OnCreateView reads them back into AppId and FormId and
 * sets up the header. OnStart schedules LoadData, whose request callback fills a
 * PhotoAlbumListAdapter and pads it with banners. OnListItemClick maps a row position back to an
 * album index and replaces the root layout with a PhotoGridFragment for that album.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Support.V4.App;
using Android.Support.V4.View;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;
using Dorronex.Core;
using Android.Graphics;
using Android.Graphics.Drawables;

namespace MideRo
{
	public class PhotoAlbumOverviewList : BaseListFragment
	{
		private PhotoItem[] albumItems;
		
		public PhotoAlbumOverviewList ()
		{
		}
		
		public static PhotoAlbumOverviewList newInstance(int appID,int module) {
			PhotoAlbumOverviewList f = new PhotoAlbumOverviewList ();

			Bundle args = new Bundle();
			args.PutInt("appID", appID);
			// The module id is stored under the key "formID" and read back as FormId.
			args.PutInt("formID", module);
			f.Arguments = args;
			
			return f;
		}
		
		public override void OnCreate (Bundle savedInstanceState)
		{
			base.OnCreate (savedInstanceState);
		}
		
		public override View OnCreateView (LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			View view = inflater.Inflate(Resource.Layout.common_listpage, container, false);
			RelativeLayout headerlayout = view.FindViewById<RelativeLayout>(Resource.Id.Headerlayout);
			Bitmap headerBackground = FileManager.GetTemplateBitmap("title_bar");
			BitmapDrawable headerBackgroundDrawable = new BitmapDrawable (Resources, headerBackground);
			TextView pageTitle = view.FindViewById<TextView> (Resource.Id.PageTitle);
			pageTitle.Text = FragmentTitle;
			headerlayout.SetBackgroundDrawable(headerBackgroundDrawable);
			pageTitle.SetTypeface(Typeface.CreateFromAsset(Application.Context.Assets, "Roboto-Bold.ttf"),TypefaceStyle.Normal);
			
			Bundle args = this.Arguments;
			// AppId and FormId are set here because LoadData, which runs after OnStart, builds its
			// URL from them.
			AppId = args.GetInt("appID");
			FormId = args.GetInt("formID");
			
			return view;
		}
		
		public override void OnStart ()
		{			
			base.OnStart ();
			
			Handler handler = new Handler();
			// Loading starts 400 ms after the fragment starts, on the handler of the thread that
			// called OnStart.
			handler.PostDelayed(() => {
				LoadData();
			}, 400);
		}
		
		private void LoadData ()
		{
			RequestManager requestManager = RequestManager.Instance;
			Uri url = DebugUrls.PhotoUrl(AppId,FormId);
			Console.WriteLine("[HSF] URL is {0}", url);
			EntityRequest<PhotoEntity> request = new EntityRequest<PhotoEntity>(url);
			var validRequest = request != null ? true:false;
			Console.WriteLine("There is a valid request: {0}", validRequest);
			// On a null entity the list keeps its old adapter; albumItems stays as it was.
			request.RequestFinishedEventHandler += (object sender, RequestFinishedEventArgs<PhotoEntity> e) => {
				if (e.Entity == null)
				{
					Console.WriteLine("There is no entity");
					return;
				}
				PhotoEntity entity = e.Entity;
				// albumItems holds only albums, without banners, so click positions must be
				// converted before indexing it.
				this.albumItems = entity.Items;
				
				PhotoAlbumListAdapter adapter = new PhotoAlbumListAdapter();
				 
			    foreach (PhotoItem photoitem in this.albumItems) 
				{  
			        adapter.addItem(photoitem);  
			    }
				
				// With fewer than 3 entries, addItem never adds a banner, so one is added here;
				// addBanner adds nothing when no banner is configured.
				if (adapter.Count < 3) {
					adapter.addBanner("");
				}
				
				// When a banner is configured, this adds one trailing banner unless the row count
				// is already a multiple of 4. For example, 5 albums give 6 rows after addItem's
				// banner; 6 % 4 = 2, so a seventh row is appended. With 2 albums, the check above
				// brings the count to 3 and this one brings it to 4.
				if (adapter.Count % 4 > 0)
				{
					adapter.addBanner("");
				}
		
				ListAdapter = adapter;
			};
			requestManager.AddRequest<PhotoEntity>(request);
		}
		
		/// <summary>
		/// Requests the media of one album and reports only its item count, in a toast.
		/// </summary>
		private void LoadDataNext (int albumID)
		{
			RequestManager requestManager = RequestManager.Instance;
			Uri url = DebugUrls.PhotoMediaUrl(AppId,FormId,albumID);
			Console.WriteLine("[HSF] URL is {0}", url);
			EntityRequest<PhotoMediaEntity> request = new EntityRequest<PhotoMediaEntity>(url);
			var validRequest = request != null ? true:false;
			Console.WriteLine("There is a valid request: {0}", validRequest);
			request.RequestFinishedEventHandler += (object sender, RequestFinishedEventArgs<PhotoMediaEntity> e) => {
				if (e.Entity == null)
				{
					Console.WriteLine("There is no entity " + e.Exception);
					return;
				}
				
				PhotoMediaEntity entity = e.Entity;
				Toast.MakeText(Activity,"Album contains " + entity.Items.Length + " items.",ToastLength.Short).Show();
			};
			requestManager.AddRequest<PhotoMediaEntity>(request);
		}
		
		public override void OnListItemClick (ListView l, View v, int position, long id)
		{
			// Type 0 is an album row; clicks on banner rows do nothing.
			if (ListAdapter.GetItemViewType(position) == 0) {			
				// position / 4 is integer division, so Floor changes nothing. The result counts
				// the banners before the row when there is one after every three albums. For
				// example, position 8 gives 2 and album index 6.
				int pos = (int)Math.Floor((double)(position/4));
				int realpos = position - pos;
				if (!Utils.hasAdverts())
				{
					// Without adverts, the row position is used directly as the album index.
					realpos = position;	
				}
				var itemselectedlayout = v.FindViewById(Resource.Id.PhotoAlbumItemLayout) as RelativeLayout;
				Bitmap itembackgroundSelected = FileManager.GetTemplateBitmap("button_listpage_77px_press");
				BitmapDrawable itembackgroundDrawableSelected = new BitmapDrawable (Activity.Resources, itembackgroundSelected);
				itemselectedlayout.SetBackgroundDrawable(itembackgroundDrawableSelected);
				Android.Support.V4.App.FragmentTransaction fragmentTransaction = Activity.SupportFragmentManager.BeginTransaction ();
				fragmentTransaction.SetCustomAnimations (Android.Resource.Animation.SlideInLeft, Android.Resource.Animation.SlideOutRight, Android.Resource.Animation.SlideInLeft, Android.Resource.Animation.SlideOutRight); 
				PhotoItem selecteditem = albumItems[realpos];
				PhotoGridFragment f = PhotoGridFragment.newInstance(AppId,FormId,selecteditem.AlbumId,selecteditem.Flickr,selecteditem.FeedID);
				f.FragmentTitle = FragmentTitle;
				fragmentTransaction.Replace (Resource.Id.rootLayout, f).AddToBackStack ("dorronex");
				fragmentTransaction.Commit ();
				// Runs the transaction at once instead of waiting for the next pass of the main
				// loop.
				this.Activity.SupportFragmentManager.ExecutePendingTransactions ();
			}
		}
	}
}

/*
 * Shows the photos of one album as a thumbnail grid and opens a pager when one is tapped.
 * newInstance packs the ids and flags into the fragment's arguments. OnCreateView copies them into
 * fields and wires the grid's click handler. OnStart schedules LoadData, which requests the
 * album's media and, on success, stores Photos and gives the grid a PhotoGridAdapter. ShowPicture
 * then passes Photos and the tapped index to PhotoViewPagerFragment.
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
using System.Linq;

namespace MideRo
{
	/// <summary>
	/// Grid of one album's photos. A tap opens them in a pager starting at the tapped photo.
	/// </summary>
	public class PhotoGridFragment : BaseFragment
	{
		/// <summary>
		/// These three fields are filled from the arguments in OnCreateView and feed the media URL
		/// in LoadData, so they hold no values before the view is created.
		/// </summary>
		public int AlbumID;
		public string Flickr;
		public string FeedID;
		private GridView GridView;
		
		public PhotoMediaEntity Album {
			get; private set;
		}
		
		public PhotoMediaItem[] Photos {
			get; private set;
		}
		
		public PhotoGridFragment ()
		{
		}
		
		/// <summary>
		/// Ids go in as ints and the flag and feed id as strings; OnCreateView must read each key
		/// back with the matching getter.
		/// </summary>
		public static PhotoGridFragment newInstance(int appID, int module,int albumID,string flickr,string feedid) {
			PhotoGridFragment fragment = new PhotoGridFragment ();

			Bundle args = new Bundle();
			args.PutInt("appID", appID);
			args.PutInt("formID", module);
			args.PutInt("albumID",albumID);
			args.PutString("flickr",flickr);
			args.PutString("feedid",feedid);
			fragment.Arguments = args;

			return fragment;
		}
		
		public override void OnCreate (Bundle savedInstanceState)
		{
			base.OnCreate (savedInstanceState);
		}
		
		public override View OnCreateView (LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			View view = inflater.Inflate(Resource.Layout.common_grid, container, false);
			RelativeLayout headerlayout = view.FindViewById<RelativeLayout>(Resource.Id.Headerlayout);
			Bitmap headerBackground = FileManager.GetTemplateBitmap("title_bar");
			BitmapDrawable headerBackgroundDrawable = new BitmapDrawable (Resources, headerBackground);
			TextView pageTitle = view.FindViewById<TextView> (Resource.Id.PageTitle);
			pageTitle.Text = FragmentTitle;
			headerlayout.SetBackgroundDrawable(headerBackgroundDrawable);
			pageTitle.SetTypeface(Typeface.CreateFromAsset(Application.Context.Assets, "Roboto-Bold.ttf"),TypefaceStyle.Normal);
						
			// These keys must match the ones newInstance writes.
			Bundle args = this.Arguments;
			AppId = args.GetInt("appID");
			FormId = args.GetInt ("formID");
			AlbumID = args.GetInt ("albumID");
			Flickr = args.GetString ("flickr");
			FeedID = args.GetString ("feedid");
			GridView = view.FindViewById<GridView> (Resource.Id.GridView1);
			// The handler is attached to the grid of the view just inflated, so a recreated view
			// gets its own handler.
			GridView.ItemClick += (sender, e) => {
				ShowPicture (e.Position);
			};
			
			return view;
		}
	
		public override void OnStart ()
		{			
			base.OnStart ();
			
			// OnStart runs again when the user comes back from the pager through the back stack,
			// so each return reloads the album and replaces the adapter.
			Handler handler = new Handler();
			handler.PostDelayed(() => {
				LoadData();
			}, 400);
		}
		
		private void ShowPicture (int position)
		{
			var fragmentTransaction = Activity.SupportFragmentManager.BeginTransaction ();
			fragmentTransaction.SetCustomAnimations (Android.Resource.Animation.SlideInLeft, Android.Resource.Animation.SlideOutRight, Android.Resource.Animation.SlideInLeft, Android.Resource.Animation.SlideOutRight); 
			
			Console.WriteLine ("Clicked pos {0}",position);
			// Photos is set only by LoadData's callback. A tap before it arrives would hit null,
			// but the grid has no adapter until then.
			var pagerFragment = PhotoViewPagerFragment.newInstance (Photos.ToList<PhotoMediaItem>(),position);
			pagerFragment.FragmentTitle = FragmentTitle;
			// Replace with a back-stack entry means Back removes the pager and recreates this
			// grid's view.
			fragmentTransaction.Replace (Resource.Id.rootLayout, pagerFragment).AddToBackStack ("dorronex");
			fragmentTransaction.Commit ();
			Activity.SupportFragmentManager.ExecutePendingTransactions ();
		}
		
		private void LoadData ()
		{
			RequestManager requestManager = RequestManager.Instance;
			Uri url = DebugUrls.PhotoMediaUrl(AppId, FormId, AlbumID, Flickr, FeedID);
			string urlText = url.ToString();
			// Every quoted "no" is removed from the URL text before it is parsed again.
			urlText = urlText.Replace("\"no\"","");
			Uri newUrl = new Uri(urlText);
			Console.WriteLine("[HSF] URL is {0}", newUrl);
			
			EntityRequest<PhotoMediaEntity> request = new EntityRequest<PhotoMediaEntity>(newUrl);
			var validRequest = request != null ? true:false;
			Console.WriteLine("There is a valid request: {0}", validRequest);
			// When the entity is null, Photos and the grid adapter keep their previous values, so
			// a failed reload leaves the old grid in place.
			request.RequestFinishedEventHandler += (object sender, RequestFinishedEventArgs<PhotoMediaEntity> e) => {
				if (e.Entity == null)
				{
					Console.WriteLine("There is no entity");
					return;
				}
				
				// Photos and the adapter's list are built from the same items, so grid positions
				// index Photos directly.
				Photos = e.Entity.Items; 
				
				// The adapter gets this fragment's Activity as its context. Each thumbnail
				// download then posts its image update to that activity's UI thread.
				this.GridView.Adapter = new PhotoGridAdapter (this.Activity,Photos.ToList<PhotoMediaItem>());
			};
			requestManager.AddRequest<PhotoMediaEntity>(request);
		}
	}
}

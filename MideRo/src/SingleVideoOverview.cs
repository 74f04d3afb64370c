/*
 * Shows one video's title and thumbnail, optionally with its comments, and opens the video when
 * the thumbnail is tapped. newInstance packs the video's fields into the arguments Bundle, and
 * OnCreateView styles the title bar and copies those arguments into private fields. OnStart then
 * calls LoadData, which reads those fields. LoadData and LoadImage look views up through
 * Activity.FindViewById, so they rely on the fragment's layout being attached to the activity when
 * OnStart runs. The thumbnail is fetched through RequestManager and faded in on the UI thread.
 */
using System;

using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Locations;
using Android.OS;
using Android.Support.V4.App;
using Android.Views;
using Android.Widget;

using Java.Lang;

using Dorronex.Core;

using IRunnable = Java.Lang.IRunnable;
using Uri = Android.Net.Uri;

namespace MideRo
{
	public class SingleVideoOverview : BaseFragment
	{
		private string videoTitle, videoURL, videoImage, feedID, videoIdentifier;

		public YouTubeMovieItem chosenVideo {
			get;
			private set;
		}

		public override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);
		}

		/// <summary>
		/// Not stored in the arguments Bundle; the caller assigns it on the instance after
		/// newInstance, and LoadData reads it on each start.
		/// </summary>
		public bool commentsEnabled;

		public SingleVideoOverview ()
		{
		}

		/// <summary>
		/// Flattens the chosen video into Bundle entries so that OnCreateView can rebuild the
		/// fields from Arguments.
		/// </summary>
		public static SingleVideoOverview newInstance(int appID, int module, YouTubeMovieItem chosen, string feedID) {
			SingleVideoOverview fragment = new SingleVideoOverview ();
			Bundle args = new Bundle ();

			args.PutInt ("appID", appID);
			args.PutInt ("formID", module);
			args.PutString ("videoTitle", chosen.Title);
			// VideoUrl must be non-null here, since ToString is called on it; a video without a
			// thumbnail has no ImageUrl.
			args.PutString ("videoImage", chosen.ImageUrl != null ? chosen.ImageUrl.ToString() : null);
			args.PutString ("videoUrl", chosen.VideoUrl.ToString());
			args.PutString ("videoIdentifier", chosen.Identifier);
			args.PutString ("feedID", feedID);

			fragment.Arguments = args;

			return fragment;
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container,
			Bundle savedInstanceState)
		{
			var view = inflater.Inflate(Resource.Layout.blog_detailed, container, false);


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
			// These reads must finish before OnStart, since LoadData, LoadImage and OpenVideo all
			// use the fields.
			AppId = args.GetInt("appID");
			FormId = args.GetInt("formID");
			videoTitle = args.GetString("videoTitle");
			videoImage = args.GetString("videoImage");
			videoURL = args.GetString("videoUrl");
			feedID = args.GetString("feedID");
			videoIdentifier = args.GetString("videoIdentifier");

			return view;
		}

		public override void OnStart()
		{
			base.OnStart();

			// Runs on every start, so coming back to this fragment re-applies the headline,
			// re-requests the thumbnail and, when enabled, re-creates the comments fragment.
			LoadData();
		}

		private void LoadData() {
			var text = Activity.FindViewById<TextView> (Resource.Id.blog_detailedHeadline);
		
			text.Text = videoTitle;
			text.SetTextStyle(TextStyleType.TextStyleTypeWebContent);
			var robotoRegular = Typeface.CreateFromAsset(Activity.Assets, "Roboto-Regular.ttf");
			text.SetTypeface(robotoRegular, TypefaceStyle.Normal);

			var line = Activity.FindViewById (Resource.Id.horizontal_line) as ImageView;

			var lineBitmap = FileManager.GetTemplateBitmap("horizontal_line");
			var lineDrawable = new BitmapDrawable(Activity.Resources, lineBitmap);
			line.SetBackgroundDrawable(lineDrawable);
	
			LoadImage (videoImage);

			//Show comments if comments are enabled
			if (commentsEnabled) {
				// A null identifier is replaced by an empty string before it reaches the comments
				// fragment.
				var commentsFragment = CommentsListFragment.newInstance (AppId, FormId, videoIdentifier != null ?  videoIdentifier : "", "Feeds", feedID);
				
				var transaction = Activity.SupportFragmentManager.BeginTransaction ();

				// Replace swaps out any comments fragment that an earlier start put in
				// blogComments, instead of stacking a second one.
				transaction.Replace (Resource.Id.blogComments, commentsFragment);

				transaction.Commit ();
			}
		}

		private void LoadImage(string imageUrl) {
			var url = imageUrl;
			
			Console.WriteLine ("URL is {0}", url);
			
			var manager = RequestManager.Instance;
			// With no image URL the request is built with a null Uri but never queued, so the
			// thumbnail stays as laid out while the click handler is still attached.
			var request = new DataRequest (url != null ? new System.Uri(url) : null);

			var imageIcon = Activity.FindViewById(Resource.Id.detailImage) as ImageButton;
			request.RequestFinishedEventHandler += (object sender, RequestFinishedEventArgs e) => {
				if (e.Stream == null) {
					Console.WriteLine("Stream is null");
					return;
				}
				// Activity is null if the fragment has been detached by the time the download ends.
				if (Activity == null)
					return;
				
				
				// The downloaded bytes are wrapped in an Image, which the code below casts to
				// BitmapDrawable to reach its Bitmap.
				var image = new Dorronex.Core.Image(e.Stream.ToArray());
				
				//First image can be a transparent image - 
				
				var td = new TransitionDrawable(new Drawable[]{
					new ColorDrawable(Android.Graphics.Color.Transparent),
					new BitmapDrawable(Activity.Resources, (image as BitmapDrawable).Bitmap)
				});
				
				// View changes must run on the UI thread. The bitmap is set first and then
				// replaced by the transition drawable, which fades from transparent to the
				// thumbnail over 250 ms.
				Activity.RunOnUiThread(() => {
					imageIcon.SetImageBitmap((image as BitmapDrawable).Bitmap);
					imageIcon.SetImageDrawable(td);
					td.StartTransition(250);
				});

				
			};
			
			if (url != null)
				manager.AddRequest (request);

			// Opens the video URL with whatever app handles ActionView for it. This runs on every
			// start, so the handler of an earlier start is taken off first.
			imageIcon.Click -= OpenVideo;
			imageIcon.Click += OpenVideo;
		}

		private void OpenVideo(object sender, EventArgs e) {
			Activity.StartActivity(new Intent(Intent.ActionView, Uri.Parse(videoURL)));
		}

	}
}

/*
 * Shows one news message: its title, decoded description, a date in Dutch format, an optional
 * image and, when enabled, a comments list. newInstance copies the message's fields into argument
 * strings, and OnCreateView styles the title bar and reads those strings back into fields. OnStart
 * then calls LoadData to fill the views. LoadData finds its views through the activity, so it
 * depends on this fragment's layout already being attached. LoadImage downloads the picture and
 * fades it in.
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
using Android.Support.V4.App;
using Android.Graphics;
using System.Web;
using System.Globalization;

namespace MideRo
{
	public class NewsViewFragment : BaseFragment
	{
		public NewsMessageItem NewsMessage { get; private set; }

		private string newsMessage;
		private string newsTitle;
		private string newsPubDate;
		private string newsImage;

		private string ID;

		bool commentsEnabled;
		
		public override void OnCreate (Bundle savedInstanceState)
		{
			base.OnCreate (savedInstanceState);
		}

		public NewsViewFragment ()
		{

		}

		/// <summary>
		/// Only plain strings taken from the message are stored, with DataID turned into text, so
		/// the fragment can be rebuilt from its arguments alone.
		/// </summary>
		public static NewsViewFragment newInstance(int appID, int module, NewsMessageItem newsMessage, bool commentsEnabled) {
			NewsViewFragment fragment = new NewsViewFragment();
			
			Bundle args = new Bundle();
			args.PutInt("appID", appID);
			args.PutInt("formID", module);
			args.PutString ("newsMessage", newsMessage.Description);
			args.PutString ("newsPubDate", newsMessage.PubDate);
			args.PutString ("newsTitle", newsMessage.Title);
			args.PutString ("newsImage", newsMessage.Image);
			args.PutString ("id", newsMessage.DataID.ToString ());
			args.PutBoolean ("commentsEnabled", commentsEnabled);
			fragment.Arguments = args;
			return fragment;
		}

		public override View OnCreateView (LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			View view = inflater.Inflate (Resource.Layout.NewsViewLayout, container, false);

			RelativeLayout topbar = view.FindViewById<RelativeLayout> (Resource.Id.titleBar);
			Bitmap bmpTitlebar = FileManager.GetTemplateBitmap ("title_bar");
			Drawable drawable = new BitmapDrawable(this.Resources, bmpTitlebar);
			TextView title = view.FindViewById<TextView>(Resource.Id.barTitle);
			title.Text = this.FragmentTitle;

			topbar.SetBackgroundDrawable(drawable);
			
			
			title.SetTypeface(Android.Graphics.Typeface.CreateFromAsset(Android.App.Application.Context.Assets, "Roboto-Bold.ttf"), Android.Graphics.TypefaceStyle.Normal);
			
			Bundle bundle = this.Arguments;
			this.AppId = bundle.GetInt("appID");
			this.FormId = bundle.GetInt ("formID");
			this.newsMessage = bundle.GetString ("newsMessage");
			this.newsPubDate = bundle.GetString ("newsPubDate");
			this.newsTitle = bundle.GetString ("newsTitle");
			this.newsImage = bundle.GetString ("newsImage");
			this.ID = bundle.GetString ("id");
			this.commentsEnabled = bundle.GetBoolean ("commentsEnabled");
			return view;
		}

		public override void OnStart ()
		{
			base.OnStart ();

			LoadData ();
		}
		
		private void LoadData ()
		{
			
			// These lookups go through the activity, not this fragment's view, so they find the
			// first matching ID anywhere in the activity's hierarchy.
			TextView messageText = ((Activity)this.Activity).FindViewById<TextView>(Resource.Id.txtMessage);
			// The description arrives HTML-encoded; decoding turns entities such as &amp; back
			// into characters.
			messageText.Text = HttpUtility.HtmlDecode(this.newsMessage);
			messageText.SetTextStyle (TextStyleType.Header1);
			messageText.SetLinkTextColor (messageText.TextColors);
			messageText.SetTypeface (Android.Graphics.Typeface.CreateFromAsset (Activity.Assets, "Roboto-Regular.ttf"), Android.Graphics.TypefaceStyle.Normal);
			
			// Header
			TextView headerText = ((Activity)this.Activity).FindViewById<TextView>(Resource.Id.txtMessageHeader);
			headerText.Text = this.newsTitle;
			headerText.SetTextStyle (TextStyleType.Header1);
			headerText.SetTextSize(Android.Util.ComplexUnitType.Dip, 18);
			headerText.SetTypeface (Android.Graphics.Typeface.CreateFromAsset (Activity.Assets, "Roboto-Regular.ttf"), Android.Graphics.TypefaceStyle.Normal);
			
			// Date
			TextView dateText = ((Activity)this.Activity).FindViewById<TextView>(Resource.Id.txtMessageDate);
			// Convert.ToDateTime parses PubDate with the current culture and throws on text it
			// cannot read. The result is shown as day, full Dutch month name and year.
			DateTime date = Convert.ToDateTime(this.newsPubDate);
			dateText.Text = date.ToString("dd MMMM, yyyy", new CultureInfo("nl-NL"));
			dateText.SetTextStyle (TextStyleType.Subheader1);
			dateText.SetTypeface (Android.Graphics.Typeface.CreateFromAsset (Activity.Assets, "Roboto-Regular.ttf"), Android.Graphics.TypefaceStyle.Normal);

			LoadImage(this.newsImage);

			// The comments list is placed in its own frame inside this layout, and a missing ID is
			// passed as an empty string.
			if (this.commentsEnabled) {
				var commentList = CommentsListFragment.newInstance (this.AppId, this.FormId, this.ID ?? "");

				var tx = Activity.SupportFragmentManager.BeginTransaction();
				tx.Replace(Resource.Id.comments_frame, commentList);
				tx.Commit();
			}
		}

		private void LoadImage (String imageID)
		{
			String imageUrl = "";
			// An image ID without a slash is treated as a media name and expanded into a URL with
			// the app ID and a fixed suffix. A value that contains a slash is used as a URL after
			// its quote and backslash characters are removed.
			if (!imageID.Contains ("/")) {
				imageUrl = "http://media.example/service/media/" + this.AppId + "/" + imageID + "_12@2x.jpg";
			} else {
				imageUrl = imageID;
				imageUrl = imageUrl.Replace("\"", "");
				imageUrl = imageUrl.Replace("\\", "");
			}
			Console.WriteLine (imageUrl);
			// The Uri is built before the "null" check below, so the string built from the ID must
			// still parse as a URL even when the message has no image.
			Uri uri = new Uri (imageUrl);
			// The text "null", in any letter case, means the message has no image, so the image
			// view is hidden and no request is made.
			if (imageID.Equals ("null", StringComparison.CurrentCultureIgnoreCase)) {
				ImageView imageIcon = ((Activity)this.Activity).FindViewById<ImageView> (Resource.Id.newsImageView);
				imageIcon.Visibility = ViewStates.Gone;
				return;
			}

			try {
				var manager = RequestManager.Instance;
				var request = new DataRequest (uri);
				var imageIcon = ((Activity)this.Activity).FindViewById<ImageView>(Resource.Id.newsImageView);

				// The callback turns the downloaded bytes into a bitmap and posts the view change
				// to the UI thread. There a 250 ms fade from transparent to the picture runs.
				request.RequestFinishedEventHandler += delegate(object sender, RequestFinishedEventArgs e) {
					if (e.Stream == null) {
						Console.WriteLine ("Stream is null");
						return;
					}
					
					Dorronex.Core.Image image = new Dorronex.Core.Image (e.Stream.ToArray());

					var td = new TransitionDrawable(new Drawable[]{
				    	new ColorDrawable(Android.Graphics.Color.Transparent),
						new BitmapDrawable(this.Activity.Resources, image.Bitmap)
					});

					((Activity)this.Activity).RunOnUiThread(() => {
						imageIcon.SetImageBitmap(image.Bitmap);
						imageIcon.SetImageDrawable(td);
						td.StartTransition(250);
					});


				};
				
				manager.AddRequest (request);
			} catch (Exception ex) {
				Console.WriteLine (ex.StackTrace);
				Toast.MakeText (this.Activity, "An error occured, please try again later.", ToastLength.Short).Show ();
			}
		}
	}
}

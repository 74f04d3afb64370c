/*
 * Lets the user type a comment and post it to the fan wall web service. newInstance packs the
 * target IDs into the fragment's argument Bundle. OnCreateView reads them back into fields and
 * wires up the submit button. The click handler then tries a chain of targets on a pool thread:
 * the form's fan wall, then a parent comment, then a feed entry, then a media object. The first
 * post whose response lacks ">-1<" shows a toast and pops the screen, and later targets are not
 * tried.
 */
using System;
using Android.App;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Support.V4.App;


using Dorronex.Core;
using MideRo;

namespace MideRo
{
	public class CommentInputFragment:BaseFragment {

		private bool fanwall;
		private string mediaID;
		private string parentID;
		private string feedID;

		/// <summary>
		/// Arguments go in a Bundle so Android can restore them when it recreates the fragment;
		/// this overload leaves feedID unset, which reads back as null.
		/// </summary>
		public static CommentInputFragment newInstance(int appID, int formID,
			bool fanwall, string mediaID, string parentID)
		{
			var f = new CommentInputFragment();
			var args = new Bundle ();
			args.PutInt("appID", appID);
			args.PutInt("formID", formID);
			args.PutBoolean("fanwall", fanwall);
			args.PutString("mediaID", mediaID);
			args.PutString ("parentID", parentID);
			f.Arguments=args;
			return f;
		}

		public static CommentInputFragment newInstance(int appID, int formID,
			bool fanwall, string mediaID, string parentID, string feedID)
		{
			var f = new CommentInputFragment();
			var args = new Bundle ();
			args.PutInt("appID", appID);
			args.PutInt("formID", formID);
			args.PutBoolean("fanwall", fanwall);
			args.PutString("mediaID", mediaID);
			args.PutString ("parentID", parentID);
			args.PutString ("feedID", feedID);
			f.Arguments=args;
			return f;
		}

		public override View OnCreateView (LayoutInflater inflater, ViewGroup container, Android.OS.Bundle savedInstanceState) {
			View view = inflater.Inflate(Resource.Layout.CommentInputFragmentLayout, container, false);

			//HEADER
			RelativeLayout header = view.FindViewById<RelativeLayout>(Resource.Id.appBarLayout);
			Bitmap bm = FileManager.GetTemplateBitmap ("title_bar");
			Drawable titleDrawable = new BitmapDrawable (Resources, bm);

			TextView titleLabel = view.FindViewById<TextView> (Resource.Id.appBarTitle);
			titleLabel.Text = FragmentTitle;
			header.SetBackgroundDrawable (titleDrawable);
			titleLabel.SetTypeface (Typeface.CreateFromAsset(Android.App.Application.Context.Assets,"Roboto-Bold.ttf"),TypefaceStyle.Normal);

			Bundle args = this.Arguments;
			// AppId and FormId are set here from the arguments, so they only hold valid values
			// once the view has been created.
			AppId = args.GetInt ("appID");
			FormId = args.GetInt ("formID");
			fanwall = args.GetBoolean ("fanwall", false);
			mediaID = args.GetString ("mediaID");
			parentID = args.GetString ("parentID");
			feedID = args.GetString ("feedID");

			EditText text = view.FindViewById (Resource.Id.input) as EditText;
			Button submit = view.FindViewById (Resource.Id.submitButton) as Button;
			Bitmap bg = FileManager.GetTemplateBitmap ("button_medium");
			BitmapDrawable buttonDrawable = new BitmapDrawable (Resources, bg);
			submit.SetBackgroundDrawable(buttonDrawable);
			submit.SetTextStyle (TextStyleType.Button);
			submit.SetTextSize (Android.Util.ComplexUnitType.Dip, 16);
			submit.SetTypeface (Typeface.CreateFromAsset(Android.App.Application.Context.Assets,"Roboto-Bold.ttf"),TypefaceStyle.Normal);
			submit.Click += delegate(object sender, EventArgs e) {
				// The text and the Activity are captured on the UI thread before the work item is
				// queued; the pool thread then uses act for every call.
				string comment = text.Text.ToString();
				var act = Activity;
				// The post blocks until the service answers, so it runs on a pool thread and its
				// result is shown on the UI thread; a screen left in the meantime is not left again.
				System.Threading.ThreadPool.QueueUserWorkItem(delegate {
				string response = null;

				if(this.fanwall)
				{
					//GET ID OF FANWALL / FORM
					//CHECK RESPONSE
					//IF POSITIVE => COMMENT HAS BEEN ADDED
						response = CommentUtils.putComment(act, ""+FormId, 
							CommentUtils.getFanwallID(""+FormId), "", "", comment);

						// A response containing ">-1<" is treated as a failed insert, and control
						// falls through to the next target.
						if(!response.Contains(">-1<")){
							//SUCCESSFULLY ADDED COMMENT
							act.RunOnUiThread(() => {
							Toast.MakeText(act, "Uw bericht is geplaatst!", ToastLength.Long).Show();
							if (Activity != null) act.OnBackPressed();
							});
							return;
						}
				}
				// parentID and mediaID are used without a null check, so both must be non-null; an
				// ID of two characters or fewer, e.g. "" or "0", counts as absent.
				if(this.parentID.Length > 2)
				{
					//SET TARGET ID AS ParentID
					//CREATE COMMENT
					response = CommentUtils.putComment(act, ""+FormId, parentID, parentID, "", comment);
					if(!response.Contains(">-1<")){
						act.RunOnUiThread(() => {
						Toast.MakeText(act, "Uw bericht is geplaatst!", ToastLength.Long).Show();
						if (Activity != null) act.OnBackPressed();
						});
						return;
					}
					
				}
				// Only feedID is null-checked, because the five-argument newInstance leaves it
				// null.
				if(feedID != null && feedID.Length>2)
				{
					//SET TARGET ID AS MEDIAID
					//CREATE COMMENT
					response = CommentUtils.putComment(act, ""+FormId, mediaID, "", feedID, comment);
					if(!response.Contains(">-1<")){
						act.RunOnUiThread(() => {
						Toast.MakeText(act, "Uw bericht is geplaatst!", ToastLength.Long).Show();
						if (Activity != null) act.OnBackPressed();
						});
						return;
					}
				}
				// Example: fanwall false, parentID "", feedID null and mediaID "5817" skip the
				// first three blocks and post here, with mediaID as target and no parent or feed.
				if(mediaID.Length>2)
				{
					//USER WANTS TO ANSWER TO A MEDIA OBJECT

					//SET TARGET ID AS MEDIAID
					//CREATE COMMENT
					response = CommentUtils.putComment(act, ""+FormId, mediaID, "", "", comment);
					if(!response.Contains(">-1<")){
						act.RunOnUiThread(() => {
						Toast.MakeText(act, "Uw bericht is geplaatst!", ToastLength.Long).Show();
						if (Activity != null) act.OnBackPressed();
						});
					}
				}
				});
			};

			return view;
		}

		public override void OnStart () {

			base.OnStart ();

		}
	}
}

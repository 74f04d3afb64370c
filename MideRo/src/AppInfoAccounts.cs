using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using Android.OS;
using Android.Util;
using Android.Graphics;
using Android.Media;
using Android.Provider;
using System.Threading.Tasks;
using Android.Graphics.Drawables;

using Xamarin.Auth;
using System.Json;
using Dorronex.Core;

namespace MideRo
{
	/// <summary>
	/// Used to login/logout of Facebook and twitter
	/// </summary>
	public class AppInfoAccounts : BaseFragment, OnTaskCompleted
	{
		/// <summary>
		/// the textview to indicate if you are logged in to facebook (has connect|disconnect)
		/// </summary>
		private TextView facebookText;
		/// <summary>
		/// the textview to indicate if you are logged in to twitter (has connect|disconnect)
		/// </summary>
		private TextView twitterText;
		/// <summary>
		/// Calls the parent on create method
		/// </summary>
		/// <param name="savedInstanceState">Saved instance state.</param>
		public override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);
		}

		/// <summary>
		/// A static object that returns this class
		/// </summary>
		/// <returns>The instance.</returns>
		public static AppInfoAccounts newInstance() 
		{
			return new AppInfoAccounts(); 
		}
		/// <summary>
		/// set up the view
		/// </summary>
		/// <returns>The create view.</returns>
		/// <param name="inflater">Inflater.</param>
		/// <param name="container">Container.</param>
		/// <param name="savedInstanceState">Saved instance state.</param>
		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) 
		{
			View appinfoLayoutView = inflater.Inflate(Resource.Layout.appinfoaccounts, container, false);
			RelativeLayout titleBarLayout = appinfoLayoutView.FindViewById<RelativeLayout> (Resource.Id.title_bar);
			Bitmap rectTemplate = FileManager.GetTemplateBitmap ("title_bar");
			Drawable back = new BitmapDrawable (Resources, rectTemplate);
			TextView titleText = appinfoLayoutView.FindViewById<TextView> (Resource.Id.titleText);
			titleText.Text = FragmentTitle;
			titleBarLayout.SetBackgroundDrawable (back);

			titleText.SetTypeface (Typeface.CreateFromAsset (Android.App.Application.Context.Assets, "Roboto-Bold.ttf"), TypefaceStyle.Normal);

			//setup the facebook login/logout button
			Button facebookButton = appinfoLayoutView.FindViewById( Resource.Id.facebookButton) as Button;
			facebookText = appinfoLayoutView.FindViewById(Resource.Id.facebookText) as TextView;
			// Only the logged-out label is set here; when already logged in the label keeps the
			// text from the layout resource.
			facebookText.SetTextSize (Android.Util.ComplexUnitType.Dip, 16);
			//are we logged into facebook
			if(!CommentUtils.IsLoggedInTo(this.Activity, "facebook"))
			{
				facebookText.Text = "Aanmelden bij Facebook";
			}
			// The login state is checked again at click time rather than captured here, so one
			// button toggles between login and logout.
			facebookButton.Click += (sender, e) =>
			{
				//are we logged into facebook
				if(!CommentUtils.IsLoggedInTo(this.Activity, "facebook"))
				{
					//login
					CommentUtils.LoginToFacebook(this.Activity, true, this);
				}
				else 
				{
					//log out
					CommentUtils.DeleteAccount(this.Activity, this, "facebook", -1);
				}
			};

			//setup the twitter login/logout button
			Button twitterButton = appinfoLayoutView.FindViewById( Resource.Id.twitterButton) as Button;
			twitterText = appinfoLayoutView.FindViewById(Resource.Id.twitterText) as TextView;
			twitterText.SetTextSize (Android.Util.ComplexUnitType.Dip, 16);
			//are we logged into twitter
			if(!CommentUtils.IsLoggedInTo(this.Activity, "twitter"))
			{
				twitterText.Text = "Aanmelden bij Twitter";
			}
			twitterButton.Click += (sender, e) =>
			{
				//are we logged into twitter
				if(!CommentUtils.IsLoggedInTo(this.Activity, "twitter"))
				{
					//login
					CommentUtils.LoginToTwitter(this.Activity, true, this);
				}
				else 
				{
					//log out
					CommentUtils.DeleteAccount(this.Activity, this, "twitter", -2);
				}
			};

			//setup the horiz dividers
			ImageView divider = appinfoLayoutView.FindViewById( Resource.Id.horiz_line) as ImageView;
			Bitmap hlineTemplate = FileManager.GetTemplateBitmap ("horizontal_line");
			Drawable d = new BitmapDrawable (Activity.Resources, hlineTemplate);
			divider.SetBackgroundDrawable (d);
			return appinfoLayoutView;
		}
		/// <summary>
		/// Raises the start event.
		/// </summary>
		public override void OnStart ()
		{
			base.OnStart ();
		}

		/// <summary>
		/// Captured once when the type is first used, so it is the context of whatever thread
		/// touches the class first.
		/// </summary>
		static readonly TaskScheduler UIScheduler = TaskScheduler.FromCurrentSynchronizationContext();
		/// <summary>
		/// Raises the task completed event.
		/// this is the callback from the twitter/facebook login screen
		/// it must manually update the text on the screen
		/// </summary>
		/// <param name="provider">Provider.</param>
		public void OnTaskCompleted(int provider)
		{
			// Provider codes: 1 and 2 mean Facebook and Twitter logged in, -1 and -2 mean they
			// logged out; any other value changes nothing.
			if (provider == 1)
			{
				// The callback can arrive off the UI thread, so label updates are posted to it;
				// this assumes Activity is still attached.
				Activity.RunOnUiThread (() => 
					{
						facebookText.Text = "Afmelden bij Facebook";
					});
			}
			else if (provider == 2)
			{
				Activity.RunOnUiThread (() => 
					{
						twitterText.Text = "Afmelden bij Twitter";
					});
			}
			//must let us know that we have logged out
			else if (provider == -1)
			{
				Activity.RunOnUiThread (() => 
					{
						facebookText.Text = "Aanmelden bij Facebook";
					});
			}
			else if (provider == -2)
			{
				Activity.RunOnUiThread (() => 
					{
						twitterText.Text = "Aanmelden bij Twitter";
					});
			}
		}
	}
}

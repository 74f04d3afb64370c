/*
 * Shows an about screen for an app: a title bar drawn from the "title_bar" template bitmap, the
 * app's about text and a logo image. OnCreateView builds the view and stores the logo ImageView in
 * a field. OnStart, which the fragment lifecycle runs after the view exists, then fetches the logo
 * through RequestManager and sets it on that ImageView. Tapping the logo opens the app's info URL,
 * or a fixed fallback site.
 */
using System;
using Android.App;
using Android.Content;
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
	public class AppInfoAbout:BaseFragment
	{

		/// <summary>
		/// OnCreateView reads this field, so the fragment must be built with the AppInfoEntity
		/// constructor before its view is created.
		/// </summary>
		AppInfoEntity appinfo;

		ImageView dorronexLogo;

		public AppInfoAbout () {
		}

		public AppInfoAbout (AppInfoEntity appinfo) {
			this.appinfo = appinfo;
		}

		public override View OnCreateView (LayoutInflater inflater, ViewGroup container, Android.OS.Bundle savedInstanceState) {
			View view = inflater.Inflate(Resource.Layout.AppInfoMore, container, false);

			//HEADER
			RelativeLayout header = view.FindViewById<RelativeLayout>(Resource.Id.appBarLayout);
			Bitmap bm = FileManager.GetTemplateBitmap ("title_bar");
			Drawable draw = new BitmapDrawable (Resources, bm);

			TextView titleLabel = view.FindViewById<TextView> (Resource.Id.appBarTitle);
			titleLabel.Text = FragmentTitle;
			header.SetBackgroundDrawable (draw);
			titleLabel.SetTypeface (Typeface.CreateFromAsset(Android.App.Application.Context.Assets,"Roboto-Bold.ttf"),TypefaceStyle.Normal);

			TextView aboutText = view.FindViewById (Resource.Id.textViewAbout)as TextView;
			aboutText.Text = appinfo.AboutText;

			dorronexLogo = view.FindViewById (Resource.Id.dorronexLogo)as ImageView;
			// Builds an ACTION_VIEW intent so the system picks an app for the URI; the fixed
			// address is used only when AppInfoUrl is null.
			dorronexLogo.Click += delegate(object sender, EventArgs e) {
				Intent intent = new Intent(Android.Content.Intent.ActionView);
				if(appinfo.AppInfoUrl != null)
					intent.SetData(Android.Net.Uri.Parse(appinfo.AppInfoUrl.ToString()));
				else
					intent.SetData(Android.Net.Uri.Parse("http://www.vendor-site.example"));
				StartActivity(intent);
			};

			return view;
		}

		public override void OnStart () {

			base.OnStart ();
			// Runs on every start, so returning to the fragment fetches the logo again.
			LoadImage ();
		}


		//LOADING IMAGE

		public void LoadImage()
		{
			Uri url = new Uri ("http://www.app-logos.example/service/logo/"+AppId+"@2x.png");
			RequestManager manager = Dorronex.Core.RequestManager.Instance;
			DataRequest request = new DataRequest(url);
			request.RequestFinishedEventHandler += (sender, e) => {
				// A null Activity means the fragment is detached by the time the download
				// finishes, so the result is dropped.
				if (Activity == null) return;
				if (e.Stream == null) {
					System.Console.WriteLine ("Stream is null");
					return;
				} else {
					Image image = new Image (e.Stream.ToArray ());
					// The ImageView may only be touched on the UI thread, hence RunOnUiThread.
					Activity.RunOnUiThread (() => {
						dorronexLogo.SetImageBitmap(image.Bitmap);
					});
				}
			};
			manager.AddRequest (request);
		}
	}
}

/*
 * Fragment that shows one photo from a URL. newInstance stores the URL as a string in the
 * arguments. OnCreateView rebuilds ImageURL from it, finds the views and starts LoadImage.
 * LoadImage downloads the image through RequestManager and, if the fragment is still attached,
 * hides the progress bar and shows the bitmap on the UI thread. OnResume also calls LoadImage, so
 * showing the fragment issues a second request.
 */
using System;
using Android.Widget;
using Android.Graphics;
using Android.Runtime;
using Android.Views;
using Android.Support.V4.View;
using Dorronex.Core;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Support.V4.App;

namespace MideRo
{
    public class SinglePhotoView : Fragment
	{
		public Uri ImageURL;
		RelativeLayout relLayout;
		ImageView scaleView;
		ProgressBar Progress;
		public string FragmentTitle;
		Image image;
		
		public SinglePhotoView ()
		{
		}
		
		public static SinglePhotoView newInstance(Uri  url) {
			SinglePhotoView f = new SinglePhotoView ();

			Bundle args = new Bundle();
			// Stored as a string because OnCreateView rebuilds the Uri from it.
			args.PutString("uri", url.ToString());

			f.Arguments = args;
			Console.WriteLine ("Creating new singlephoto {0}",url.ToString());
			return f;
		}
		
		public override void OnResume() {
			base.OnResume ();
			Console.WriteLine ("on resume");
			// Together with the call in OnCreateView, this means a fragment that is created and
			// resumed requests its image twice.
			LoadImage ();
		}
		
		public override void OnCreate (Bundle savedInstanceState)
		{
            base.OnCreate(savedInstanceState);
			// The fragment is not kept across configuration changes, so the URL must come from
			// Arguments rather than from the field.
			RetainInstance = false;
			
			Console.WriteLine ("ONCREATE Creating new singlephoto {0}",ImageURL); 
        }
		
		public override  void OnViewStateRestored(Bundle savedInstanceState)
		{
			base.OnViewStateRestored (savedInstanceState);
			Console.WriteLine ("Restored {0}",ImageURL); 
		}
		
 		public override View OnCreateView(LayoutInflater inflater, ViewGroup container,
			Bundle savedInstanceState)
		{
			var view = inflater.Inflate (Resource.Layout.singlephototest, container, false);
			relLayout = view.FindViewById<RelativeLayout> (Resource.Id.relLayout);
			scaleView = view.FindViewById<ImageView> (Resource.Id.scaleView);
			
			Bundle args = this.Arguments;
			ImageURL = new Uri(args.GetString ("uri"));
			LoadImage ();
			Progress = view.FindViewById<ProgressBar> (Resource.Id.newproProgrssBar);
			return view;
		}
		
		public void LoadImage ()
		{
			Uri url = ImageURL;
				RequestManager requestManager = RequestManager.Instance;
				DataRequest request = new DataRequest(url);
				Console.WriteLine ("URI = {0}", ImageURL.ToString());
				request.RequestFinishedEventHandler += (object sender, RequestFinishedEventArgs e) => {
					if (e.Stream == null)
					{
						Console.WriteLine ("Stream is null");
						return;
					}
					// The callback uses Activity, Progress and scaleView, which OnCreateView has set;
					// once the fragment is detached Activity is null and nothing is shown.
					if (Activity == null)
						return;
					// Kept in a field, so the bitmap stays referenced after the callback returns.
					image = new Image(e.Stream.ToArray ());
					((Android.App.Activity)Activity).RunOnUiThread (() => {
						Progress.Visibility = ViewStates.Gone;
						scaleView.SetImageBitmap(image.Bitmap);
						System.GC.Collect();
					});
					};
				requestManager.AddRequest(request);
		}
	}
}

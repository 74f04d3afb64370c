/*
 * Shows the configured banner image and, when tapped, asks whether to open the banner's website.
 * Every constructor runs Initialize. Initialize reads the banner from AppDefaultsManager, queues a
 * download of its image through RequestManager and wires the click handler. When the request
 * finishes, the handler builds a fade-in drawable and hands it to the main thread, where it
 * replaces the view's image.
 */
using System;
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;
using Android.App;
using Dorronex.Core;
using Java.Net;
using Android.Graphics;
using Android.Graphics.Drawables;
using System.Threading;

namespace MideRo
{
	public class BannerView : ImageView
	{
		/// <summary>
		/// Null when no banner is configured; then nothing is downloaded and taps are ignored.
		/// </summary>
		private BannerItem banner;
        private Context context;
		
		public BannerView(Context context) : base(context) 
		{
			Initialize();

			this.context = context;
		}
		
		public BannerView(Context context, IAttributeSet attrs) : base(context, attrs) 
		{
			Initialize();

			this.context = context;
		}
		
		public BannerView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle) 
		{
			Initialize();

			this.context = context;
		}

		private void Initialize()
		{
			var manager = AppDefaultsManager.Instance;
			this.banner = manager.getBanner();

	        if (banner != null)
	        {
				LoadImage(DebugUrls.GetBannerUrl(this.Resources.GetString(Resource.String.appID), banner.Identifier));
	        }

			Click += delegate
			{
				// Without a banner there is nothing to open.
				if (banner == null)
					return;
				// Open dialog
				var alert = new Android.App.AlertDialog.Builder(((DorronexApplication)Android.App.Application.Context.ApplicationContext).currentActivity);
				// The dialog is built on the application's current activity, because a dialog
				// needs an activity window.
				alert.SetMessage("Open " + banner.Name + " website?");
				alert.SetCancelable(false);
				
				alert.SetPositiveButton("Ja", delegate(object sender, DialogClickEventArgs e) 
				{
					if(banner.TargetUrl != null && banner.TargetUrl.ToString().Length > 0)
					{
						Intent intent = new Intent(Intent.ActionView, Android.Net.Uri.Parse(banner.TargetUrl.ToString()));
						// The intent is started from the application context, which is not an
						// activity, so Android requires the NewTask flag; without a link a toast
						// is shown instead.
						intent.AddFlags(ActivityFlags.NewTask);
						Android.App.Application.Context.StartActivity(intent);
					}
					else
					{
						Toast.MakeText(Android.App.Application.Context, "Geen link beschikbaar.", ToastLength.Long).Show();
					}
					
				});
				
				alert.SetNegativeButton("Annuleren", delegate(object sender, DialogClickEventArgs e) { });
				
				alert.Show();
			};
		}

		private void LoadImage(Uri imageURL)
        {
            var manager = RequestManager.Instance;

            DataRequest request = new DataRequest(imageURL);
            // The handler runs once the manager completes the request; nothing here waits for it.
            request.RequestFinishedEventHandler += new EventHandler<RequestFinishedEventArgs>(request_RequestFinishedEventHandler);

            manager.AddRequest(request);
        }

		void request_RequestFinishedEventHandler (object sender, RequestFinishedEventArgs e)
        {
			// A null stream means no image data came back, and the view keeps what it showed
			// before.
			if(e.Stream == null)
			{
				Console.WriteLine("Stream is null");
				return;
			}

			var image = new Dorronex.Core.Image(e.Stream.ToArray()); 

			var td = new TransitionDrawable(
               new Drawable[]
               {
					new ColorDrawable(Android.Graphics.Color.Transparent),
					new BitmapDrawable(Android.App.Application.Context.Resources,image.Bitmap)
               });
			
            	// The drawable is applied through the application's synchronization context so the
            	// view is changed on the main thread; the transition then fades from transparent
            	// to the bitmap over 250 ms.
            	Android.App.Application.SynchronizationContext.Post(new SendOrPostCallback(delegate(object _)
				{
					SetImageDrawable(td);
					td.StartTransition(250);
				}), null);
        }


	}
}

/*
 * Provides a store screen that fetches a store entity for the app and form ids given to
 * newInstance, then acts on its URLs. LoadStoreURL runs 400 ms after OnResume and queues an
 * EntityRequest on RequestManager. Its finished handler does one of three things: hands an icecast
 * stream URL to StreamingBackgroundService and leaves the screen; shows the site in the WebView;
 * or, when there is no site URL, offers to dial the store's number. Taking the phone path sets
 * fromPhone, so the next OnResume pops the fragment instead of loading again.
 * StoreFragmentWebclient keeps web links inside the WebView and drives the progress bar.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Webkit;
using Android.Graphics.Drawables;
using Android.Graphics;
using Android.Telephony;
using Dorronex.Core;

namespace MideRo {


    
	public class StoreFragment : BaseFragment
	{
        /// <summary>
        /// Filled from the entity's SiteUrl. When it is null, LoadLink takes the phone path instead
        /// of the WebView.
        /// </summary>
        private Uri storeURL { get; set; }
        /// <summary>
        /// Holds only the host part of the entity's PhoneUrl. LoadLink later puts "tel:" in front
        /// of it.
        /// </summary>
        private string storePhone { get; set; }
        public ProgressBar PB { get; private set; }
        private WebView webView { get; set; }
        /// <summary>
        /// Set when the phone path is taken, so returning to this fragment, for example from the
        /// dialer, pops it off the back stack.
        /// </summary>
        private bool fromPhone { get; set; }
        public int progress { get; private set; }

		/// <summary>
		/// The appModule value is stored under the "formID" key. OnCreateView and LoadStoreURL read
		/// it back under that same key.
		/// </summary>
		public static StoreFragment newInstance(int appID, int appModule) {
			StoreFragment newFrag = new StoreFragment();

			Bundle args = new Bundle();
			args.PutInt("appID", appID);
			args.PutInt("formID", appModule);				
			newFrag.Arguments = args;
			return newFrag;
		}

		public override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);
		}

        public override View OnCreateView (LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
            View v = inflater.Inflate (Resource.Layout.storeview, container, false);

            // Setup TitleBar
            RelativeLayout rltitle = v.FindViewById<RelativeLayout>(Resource.Id.rltitle);
            Bitmap titleBitMap = FileManager.GetTemplateBitmap("title_bar");
            Drawable titleBackgroundDrawable = new BitmapDrawable(Activity.Resources, titleBitMap);
            TextView tvTitle = v.FindViewById<TextView>(Resource.Id.tvTitle);
            tvTitle.Text = FragmentTitle;
            rltitle.SetBackgroundDrawable(titleBackgroundDrawable);
            tvTitle.SetTypeface(Typeface.CreateFromAsset(Android.App.Application.Context.Assets, "Roboto-Bold.ttf"), TypefaceStyle.Normal);

			Bundle args = this.Arguments;
			// AppId and FormId are filled here, but LoadStoreURL reads the ids straight from
			// Arguments.
			AppId = args.GetInt("appID");
			FormId = args.GetInt("formID");
            PB = v.FindViewById<ProgressBar>(Resource.Id.progressbar);
            webView = v.FindViewById<WebView>(Resource.Id.storewebview);

            return v;
		}

       

        public override void OnResume ()
        {
            base.OnResume();

            if(fromPhone == false) {
                // Showing these screens too fast resulted in crashes on Lollipop devices
                // Therefor we add a slight delay
                Handler handler = new Handler();
                handler.PostDelayed(() => {
                    LoadStoreURL();
                }, 400);
            } else {
                // Skips the reload after the phone path and drops this screen instead.
                FragmentManager.PopBackStackImmediate();
            }
        }



        /// <summary>
        /// Receives the WebView's load progress, from 0 to 100, through the chrome client set in
        /// LoadLink.
        /// </summary>
        public void setProgress(int progress) {
            PB.Progress = progress;
        }

        private void LoadStoreURL() {
            Console.WriteLine("[HSF] Loading store screen");
            RequestManager manager = RequestManager.Instance;
            Uri storeDataUrl = DebugUrls.StoreDataUrl(Arguments.GetInt("appID"), Arguments.GetInt("formID"));
            Console.WriteLine("[HSF] URL is {0}", storeDataUrl);
            EntityRequest<StoreEntity> request = new EntityRequest<StoreEntity>(storeDataUrl);

            bool isValid = (request != null);
            Console.WriteLine("There is a valid request: {0}", isValid);

            // The handler is attached before the request is queued. It returns early if the
            // fragment has left its activity before the response arrives.
            request.RequestFinishedEventHandler += delegate(object sender, RequestFinishedEventArgs<StoreEntity> e) {
                if(Activity == null) return;
                if(e.Entity == null) {
                    Console.WriteLine("There is no entity");
                    return;
                }

                Console.WriteLine("There is an entity, moving on");

                // A null field leaves the value from any earlier response in place.
                if(e.Entity.SiteUrl != null) {
                    storeURL = e.Entity.SiteUrl;
                }

                if(e.Entity.PhoneUrl != null) {
                    storePhone = e.Entity.PhoneUrl.Host;
                }

                // A site URL containing "icecast" is treated as an audio stream. The service is
                // told to stop, then 500 ms later to play that URL, and the store screen is
                // popped.
                if(storeURL != null && storeURL.ToString().Length > 0 && storeURL.ToString().Contains("icecast")) {

                    Intent intent = new Intent(StreamingBackgroundService.ActionStop);
                    intent.PutExtra("url", storeURL.ToString());
                    Activity.StartService(intent);

                    Handler handler = new Handler();
                    handler.PostDelayed(() => {
                        // Checks the activity again because the fragment may have been detached
                        // during the 500 ms delay.
                        if(Activity == null) return;
                        Intent iPlay = new Intent(StreamingBackgroundService.ActionPlay);
                        iPlay.PutExtra("url", storeURL.ToString());
                        Activity.StartService(iPlay);
                        Activity.SupportFragmentManager.PopBackStackImmediate();
                    }, 500);
                } else {
                    LoadLink();
                }

            };

            manager.AddRequest(request);

        }

        private void LoadLink() {
            if(storeURL!=null) {
                // The web client and chrome client are set before LoadUrl, so the progress bar
                // reacts from the first page load.
                webView.SetWebViewClient( new StoreFragmentWebclient(this.Activity, this) );

                webView.SetWebChromeClient(new WebChromeClientDelegator {
                    ProgressChanged = (view, progress) => {
                        this.setProgress(progress);
                    }
                });
                Console.WriteLine(storeURL.AbsolutePath);
                webView.Settings.DefaultZoom = Android.Webkit.WebSettings.ZoomDensity.Far;
                webView.Settings.SetSupportZoom(true);
                webView.Settings.BuiltInZoomControls = true;
                webView.Settings.PluginsEnabled = true;
                webView.Settings.DomStorageEnabled = true;
                webView.Settings.SetPluginState(WebSettings.PluginState.On);
                webView.Settings.SetRenderPriority(WebSettings.RenderPriority.High);
                webView.Settings.CacheMode = CacheModes.Default;
                webView.ScrollBarStyle = ScrollbarStyles.InsideOverlay;
                webView.Settings.JavaScriptEnabled = true;
                webView.Settings.UseWideViewPort = true;
                webView.LoadUrl(storeURL.ToString());
            } else {
                // Set before any dialog is shown, so the fragment pops on its next resume
                // whichever button is pressed.
                fromPhone = true;

                TelephonyManager telephonyManager = Activity.GetSystemService (Android.Content.Context.TelephonyService) as TelephonyManager;
                // A device without a phone radio gets an alert and no dial offer. Phone types
                // other than None, Gsm or Cdma get neither.
                if(telephonyManager.PhoneType == PhoneType.None) {
                    AlertDialog dlgAlert  = new AlertDialog.Builder(Activity).Create();
                    dlgAlert.SetTitle("Bellen niet mogelijk");
                    dlgAlert.SetMessage("U kunt geen telefoongesprekken plegen met dit toestel.");
                    dlgAlert.SetButton("OK", (sender, e) => {
                        dlgAlert.Dismiss();
                    });
                    dlgAlert.Show();
                } else if(telephonyManager.PhoneType == PhoneType.Gsm || telephonyManager.PhoneType == PhoneType.Cdma) {
                    AlertDialog.Builder alert = new AlertDialog.Builder(this.Activity);
                    alert.SetMessage("Telefoonnummer bellen?");
                    alert.SetCancelable(false);
                    alert.SetPositiveButton("Bellen", (sender, e) =>
                    {
                        Intent callIntent = new Intent();
                        // ActionDial only opens the dialer with the number filled in. The user
                        // still places the call, so no call permission is needed.
                        callIntent.SetAction(Intent.ActionDial);
                        callIntent.SetData(Android.Net.Uri.Parse("tel:"+this.storePhone));
                        this.StartActivity(callIntent);
                    });
                    alert.SetNegativeButton("Annuleren", (sender, e) =>
                    {
                        // Cancelling leaves the store screen entirely, because no web page was
                        // loaded for it.
                        this.FragmentManager.PopBackStackImmediate();
                    });
                    alert.Show();
                }
            }

        }



	}

	/// <summary>
	/// Keeps http and https navigation inside the store's WebView and shows the progress bar while
	/// a page loads.
	/// </summary>
	public class StoreFragmentWebclient : WebViewClient {
		Context context;
		StoreFragment store;

		public StoreFragmentWebclient(Context context, StoreFragment store) {
			this.context = context;
			this.store = store;
		}
		override public bool ShouldOverrideUrlLoading(WebView view, string url) {
			// Reloads web links in this same view rather than handing them to an external browser.
			if(url.StartsWith("http:") || url.StartsWith("https:")) {
				view.LoadUrl(url);
				return false;
			}

			// Sends any other scheme, such as tel: or mailto:, to an app that handles it.
			// Returning true stops the WebView from loading that URL itself.
			Intent intent = new Intent(Intent.ActionView, Android.Net.Uri.Parse(url));
			try {
				context.StartActivity(intent);
			} catch (ActivityNotFoundException) {
				// No installed app handles the scheme; the page stays as it is.
			}
			return true;
		}

		override public void OnPageStarted(WebView view, string url, Android.Graphics.Bitmap favicon) {
			base.OnPageStarted(view, url, favicon);
            // The progress bar is shown when a page starts and hidden when it finishes, so it is
            // visible only during loads.
            store.PB.Visibility = ViewStates.Visible;
		}

		override public void OnPageFinished(WebView view, string url) {
			base.OnPageFinished(view, url);
            store.PB.Visibility = ViewStates.Gone;
		}
	}
}

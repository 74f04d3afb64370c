/*
 * Shows a web page inside the fragment with a progress bar. The URL is passed to the constructor
 * and loaded in OnStart. LoadLink sets up the WebView, wraps PDF links in a Google Docs viewer URL
 * and loads the page. The chrome client passes load progress to setProgress. The nested client
 * keeps http and https links inside the WebView, sends other schemes to an activity, and shows or
 * hides the progress bar as pages start and finish.
 */
using System;
using System.Json;
using System.Linq;

using Android.Runtime;
using Android.App;
using Android.Views;
using Android.OS;
using Android.Widget;
using Android.Content;
using Android.Util;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Webkit;

using Dorronex.Core;

namespace MideRo
{
	public class LinksDisplayFragment : BaseFragment
	{
		private WebView webView;
		/// <summary>
		/// Set only by the constructor that takes a URL; with the parameterless constructor it
		/// stays null when OnStart loads it.
		/// </summary>
		private string siteLink;

		public ProgressBar PB {
			get;
			private set;
		}

		public int progress {
			get;
			private set;
		}

		public LinksDisplayFragment (string url)
		{
			siteLink = url;
		}

		public LinksDisplayFragment ()
		{
		}
		
		public override View OnCreateView (LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			View root = inflater.Inflate (Resource.Layout.links_fragment, container, false);
			
			var titleBar = root.FindViewById<RelativeLayout> (Resource.Id.title_container);
			Bitmap titleBarImg = FileManager.GetTemplateBitmap("title_bar");
			Drawable titleBarDrawable = new BitmapDrawable (Resources, titleBarImg);
			
			TextView title = root.FindViewById<TextView> (Resource.Id.title_text);
			title.Text = FragmentTitle;
			
			titleBar.SetBackgroundDrawable(titleBarDrawable);
			title.SetTypeface(Typeface.CreateFromAsset(Application.Context.Assets,"Roboto-Bold.ttf"), TypefaceStyle.Normal);
			
			webView = root.FindViewById<WebView> (Resource.Id.webview);
			PB = root.FindViewById<ProgressBar> (Resource.Id.pageProgress);
			
			return root;
		}
		
		public override void OnStart ()
		{
			base.OnStart ();
			
			// Runs on every start, so coming back to the fragment reloads the link.
			LoadLink (siteLink);
		}
		
		
		private void LoadLink(string siteURL)
		{
			Console.WriteLine("URL is {0}", siteURL);

			PB.Visibility = ViewStates.Visible;

			webView.SetWebViewClient(new LinkDisplayWebClient(Activity, this));
			// Progress values from the WebView are copied straight into the progress bar.
			webView.SetWebChromeClient(new WebChromeClientDelegator{ProgressChanged = (view, progress) => {
				setProgress(progress);
			}});
			
			webView.Settings.SetSupportZoom(true);
			webView.Settings.BuiltInZoomControls = true;
			webView.Settings.PluginsEnabled = true;
			webView.Settings.DomStorageEnabled = true;
			webView.Settings.SetRenderPriority(WebSettings.RenderPriority.High);
			webView.Settings.CacheMode = CacheModes.Default;
			webView.ScrollBarStyle = ScrollbarStyles.InsideOverlay;
			webView.Settings.JavaScriptEnabled = true;
			webView.Settings.UseWideViewPort = true;
			
			//Special case for PDF, we'll load them by the google api
			
			if(siteURL.Contains(".pdf")){
				siteURL = "http://docs.google.com/gview?embedded=true&url=" + siteURL;
			}
			

			webView.LoadUrl(siteURL);
		}
		
		public void setProgress(int progress){
			PB.Progress = progress;
		}
		
		public class LinkDisplayWebClient : WebViewClient
		{
			Context context;
			LinksDisplayFragment fragment;
			public LinkDisplayWebClient(Context context, LinksDisplayFragment fragment)
			{
				this.context = context;
				this.fragment = fragment;
			}
			// To handle "tel:" and other URL schemes
			public override bool ShouldOverrideUrlLoading (WebView view, string url)
			{
				// Web links load in this same WebView; returning true stops the WebView from
				// handling the URL a second time.
				if(url.StartsWith("http:") || url.StartsWith("https:"))
				{
					view.LoadUrl(url);
					return true;
				}
				
				// Other schemes, such as tel:, are offered to whatever app handles ACTION_VIEW for
				// that URI.
				Intent intent = new Intent(Intent.ActionView, Android.Net.Uri.Parse(url));
				try {
					context.StartActivity(intent);
				} catch (ActivityNotFoundException) {
					// No installed app handles this scheme; the link does nothing.
				}
				
				return true;
			}
			
			public override void OnPageStarted (WebView view, string url, Bitmap favicon)
			{
				base.OnPageStarted(view, url, favicon);

				// The bar is shown at the start of each page load, including links followed inside
				// the WebView.
				this.fragment.PB.Visibility = ViewStates.Visible;
			}
			
			public override void OnPageFinished (WebView view, string url)
			{
				base.OnPageFinished(view, url);

				// The bar is hidden once the page has loaded.
				this.fragment.PB.Visibility = ViewStates.Gone;
			}
		}
	}
}

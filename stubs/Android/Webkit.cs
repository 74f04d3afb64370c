// Stand-in for Android.Webkit (Xamarin.Android): a web view fetches and draws nothing. LoadUrl offers
// the address to the client's ShouldOverrideUrlLoading, as a navigation, unless it is called from
// there; when the client does not take it (or loads it itself meanwhile), the page goes into the
// history, at once, with OnPageStarted, the chrome client's progress 100 and OnPageFinished.
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Views;

namespace Android.Webkit
{
    public enum CacheModes { Default = -1 }

    public class WebSettings : Java.Lang.Object
    {
        public enum RenderPriority { High = 1 }
        public enum ZoomDensity { Far = 0 }
        public enum PluginState { On = 0 }

        public bool BuiltInZoomControls { get; set; }
        public bool PluginsEnabled { get; set; }
        public bool DomStorageEnabled { get; set; }
        public bool JavaScriptEnabled { get; set; }
        public bool UseWideViewPort { get; set; }
        public CacheModes CacheMode { get; set; }
        public ZoomDensity DefaultZoom { get; set; }
        /// <summary>
        /// These setters keep nothing and change nothing here, whereas in Android they set zoom
        /// support, render priority and plugin state, and the zoom setting can be read back.
        /// </summary>
        public void SetSupportZoom(bool support) { }
        public void SetRenderPriority(RenderPriority priority) { }
        public void SetPluginState(PluginState state) { }
    }

    public class WebViewClient : Java.Lang.Object
    {
        public virtual bool ShouldOverrideUrlLoading(WebView view, string url) { return false; }
        public virtual void OnPageStarted(WebView view, string url, Bitmap favicon) { }
        public virtual void OnPageFinished(WebView view, string url) { }
    }

    public class WebChromeClient : Java.Lang.Object
    {
        public virtual void OnProgressChanged(WebView view, int newProgress) { }
    }

    public class WebView : View
    {
        readonly List<string> history = new List<string>();
        WebViewClient client;
        WebChromeClient chrome;
        bool offering;
        int loads;

        public WebView(Context context, IAttributeSet attrs) : base(context, attrs) { Settings = new WebSettings(); }

        public WebSettings Settings { get; private set; }
        public string Url { get { return history.Count == 0 ? null : history[history.Count - 1]; } }

        public void SetWebViewClient(WebViewClient client) { this.client = client; }
        public void SetWebChromeClient(WebChromeClient client) { chrome = client; }

        public void LoadUrl(string url)
        {
            if (client != null && !offering)
            {
                int before = loads;
                offering = true;
                try
                {
                    if (client.ShouldOverrideUrlLoading(this, url) || loads != before) return;
                }
                finally { offering = false; }
            }
            loads++;
            history.Add(url);
            Show(url);
        }

        public bool CanGoBack() { return history.Count > 1; }

        public void GoBack()
        {
            // When there is no earlier page, this throws on an empty history or empties a one-page
            // history and shows a null URL; Android's GoBack does nothing in that case.
            history.RemoveAt(history.Count - 1);
            Show(Url);
        }

        void Show(string url)
        {
            if (client != null) client.OnPageStarted(this, url, null);
            if (chrome != null) chrome.OnProgressChanged(this, 100);
            if (client != null) client.OnPageFinished(this, url);
        }
    }
}

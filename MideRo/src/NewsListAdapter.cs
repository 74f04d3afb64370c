/*
 * Feeds a ListView with news rows interleaved with separator rows. addItem appends a
 * NewsMessageItem to mData, and after every third message addBanner appends a separator entry
 * whose index is recorded in mSeparatorsSet. GetItemViewType checks that set, and GetView inflates
 * either a news row or a horizontal-line row to match. News rows download their thumbnail through
 * RequestManager and fade it in once the request finishes. Count comes from mData only, and
 * GetView needs mInflater, which only the parameterless constructor sets.
 */
using System;
using Android.App;
using System.Collections;
using Java.Util;
using Android.Views;
using Android.Widget;
using Android.Provider;
using Android.Net;
using Android.Graphics;
using Android.Graphics.Drawables;
using System.Collections.Generic;
using Android.Content;
using Android.Content.Res;
using Android.OS;
using Dorronex.Core;
namespace MideRo
{
	class NewsListAdapter : BaseAdapter {	
		/// <summary>
		/// View type ids must lie in 0..ViewTypeCount-1, so TYPE_MAX_COUNT is one past the largest
		/// id, giving 2.
		/// </summary>
		private const int TYPE_ITEM = 0;
		private const int TYPE_SEPARATOR = 1;
		private const int TYPE_MAX_COUNT = (TYPE_SEPARATOR + 1);
		public List<NewsMessageItem> items;
		Activity context;
		private System.Collections.ArrayList mData = new System.Collections.ArrayList();
		private System.Collections.ArrayList headers = new System.Collections.ArrayList();
		private TreeSet mSeparatorsSet = new TreeSet();
		LayoutInflater mInflater;
		public int appID;
		
		public NewsListAdapter(Activity context, List<NewsMessageItem> items) : base()
		{
			this.context = context;
			this.items = items; 
		}
		
		public NewsListAdapter() : base(){
			mInflater = (LayoutInflater)Application.Context.GetSystemService(Context.LayoutInflaterService);
		}
		
		public override Java.Lang.Object GetItem (int position)
		{
		  return null;
		}
		
		public override int Count
		{
		  get { return mData.Count; }
		}
		
		public override long GetItemId (int position)
		{
		  return position;
		}
		
		/// <summary>
		/// Counts messages only, not separators, so the banner cadence does not depend on whether
		/// earlier banners were actually added.
		/// </summary>
		private int messagesAdded = 0;
		
		public void addItem(NewsMessageItem newsMessage)
		{
			mData.Add (newsMessage);
			messagesAdded++;
			NotifyDataSetChanged();
			// After messages 3, 6, 9 and so on, mData becomes m, m, m, separator, m, m, m,
			// separator, provided a banner is available each time.
			if(messagesAdded%3 == 0){
				addBanner("");
			}
		}
		
		public void addBanner(string header)
		{
			BannerItem banner = AppDefaultsManager.Instance.getBanner();			
			// When no banner is available nothing is added, and that group of three runs straight
			// into the next group.
			if(banner != null){
				mData.Add(header);
				// The recorded index is the separator's position in mData. Entries are only ever
				// appended, so recorded indices stay valid.
				mSeparatorsSet.Add(mData.Count - 1);			
				NotifyDataSetChanged();
			}
		}
		
		public override int GetItemViewType (int position)
		{
	  		return mSeparatorsSet.Contains(position) ? TYPE_SEPARATOR : TYPE_ITEM;
		}
		
		public override int ViewTypeCount {
			get {
			  return TYPE_MAX_COUNT;
			}
		}
		
		public override View GetView (int position, View convertView, ViewGroup parent)
		{
	  		int type = GetItemViewType(position);
	
	 		View view = null;
	  		// Discarding convertView means every call inflates a fresh layout instead of reusing a
	  		// recycled row.
	  		convertView = null;
	
	  		switch (type) {
		  		case TYPE_ITEM:
				  	NewsMessageItem newsMessage = mData [position] as NewsMessageItem;
				  	
				  	view = mInflater.Inflate(Resource.Layout.NewsListItem, parent, false) as RelativeLayout;				  	
				  	RelativeLayout newsButton = view.FindViewById(Resource.Id.NewsListButton) as RelativeLayout;
				  	
				  	Bitmap bitmap = FileManager.GetTemplateBitmap("button_listpage_77px");
					Drawable backgroundButton = new BitmapDrawable(Android.App.Application.Context.Resources, bitmap);
					newsButton.SetBackgroundDrawable(backgroundButton);
				  	
				  	TextView newsText = view.FindViewById(Resource.Id.NewsItemText) as TextView;
				  	newsText.SetText(newsMessage.Title, TextView.BufferType.Normal);
				  	newsText.SetTextStyle(TextStyleType.Light);
				  	newsText.SetTypeface(Typeface.CreateFromAsset(Android.App.Application.Context.Assets, "Roboto-Regular.ttf"), TypefaceStyle.Normal);	
				  	
				  	// Image must not be null, because Equals is called on it. The literal text
				  	// "null", in any letter case, marks a message without a picture and hides the
				  	// image area.
				  	if(!newsMessage.Image.Equals("null", StringComparison.CurrentCultureIgnoreCase)){
				  		ImageView imageIcon = view.FindViewById(Resource.Id.NewsItemImage) as ImageView;
				  		// The cast throws InvalidCastException if context is an Activity of
				  		// another type; a null context casts without error.
				  		var activityDisplaying = (MainActivity)context;
				  		
				  		string url = "";
				  		// A value without a slash is a bare file name in the app's media folder,
				  		// so Image "abc" with appID 12 becomes .../media/12/abc_1.jpg. Any other
				  		// value is used as a full URL with every double quote and backslash
				  		// removed, which turns escaped \/ into /.
				  		if(!newsMessage.Image.Contains("/")){
				  			url = "http://dorronex.com/service/media/"+appID+"/"+newsMessage.Image+"_1.jpg";
				  		} else {
				  			url = newsMessage.Image;
							url = url.Replace("\"", "");
							url = url.Replace("\\", "");
				  		}
				  		
						var uri = new System.Uri(url);
						
				  		Console.WriteLine("URL is {0}", uri);
				  		var requestManager = RequestManager.Instance;					
						var dataRequest = new DataRequest(uri);
						dataRequest.RequestFinishedEventHandler += (sender, e) => {
							// A failed download arrives with a null stream, and the row then keeps
							// its empty image view.
							if(e.Stream == null){
								Console.WriteLine("Stream is null");
								return;
							}	
				  			Image image = new Image(e.Stream.ToArray());
				  			
				  			// Halves both dimensions, so a 400x300 download is shown at 200x150;
				  			// the full-size bitmap is recycled right after scaling.
				  			Bitmap scaledImage = Bitmap.CreateScaledBitmap(image.Bitmap, image.Bitmap.Width/2, image.Bitmap.Height/2, true);
							image.Bitmap.Recycle();
                             TransitionDrawable td = new TransitionDrawable(new Drawable[] { new ColorDrawable(Android.Graphics.Color.Transparent), 
                            new BitmapDrawable(Android.App.Application.Context.Resources, scaledImage) });

                            // The drawable is set and the fade started inside a post to the
                            // application's synchronization context.
                            Application.SynchronizationContext.Post(_ =>
                                                {
                                                    imageIcon.SetImageDrawable(td);
                                                
                            td.StartTransition(250);
                            var recycleHandler = new Handler();
                            // The 300 ms delay outlasts the 250 ms fade, so references are dropped
                            // only after the transition has finished.
                            recycleHandler.PostDelayed(() => {
								image.Bitmap.Recycle();
								image = null;
								scaledImage = null;
                                td = null;
								imageIcon = null;
							}, 300);
                            }, null);
				  		};
				  		
				  		requestManager.AddRequest(dataRequest);
				  	} else {
				  		RelativeLayout content = view.FindViewById(Resource.Id.NewsImageLayout) as RelativeLayout;
				  		content.Visibility = ViewStates.Gone;
				  	}
				  	
		            Handler h = new Handler();
		            h.PostDelayed(() => {				  	
			    		// Forces a collection 500 ms after drawing each even position and the last
			    		// row; in a 6-row list, that means rows 0, 2, 4 and 5.
			    		if(position % 2 == 0 || position == this.mData.Count - 1){
			    			System.GC.Collect();
			    		}
					}, 500);
					
				  	ImageView detailArrow = view.FindViewById(Resource.Id.detailButton) as ImageView;
				  	detailArrow.SetImageBitmap(FileManager.GetTemplateBitmap("listbutton_arrow"));
		  		
		  		break;
		  	
		  		case TYPE_SEPARATOR:
		  			// Separator rows show the template horizontal_line bitmap as the background of
		  			// ImageAdView.
		  			view = mInflater.Inflate (Resource.Layout.ListBannerItem, parent, false) as LinearLayout;
		  			ImageView lineView = view.FindViewById(Resource.Id.ImageAdView) as ImageView;
		  			var dataImg = FileManager.GetTemplateBitmap("horizontal_line");
		  			Drawable drawableImg = new BitmapDrawable(Android.App.Application.Context.Resources, dataImg);
		  			lineView.SetBackgroundDrawable(drawableImg);
		  		break;
	  		} //switch
	 
	  		return view;
		} //GetView   
	}
}

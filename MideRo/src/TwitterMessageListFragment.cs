/*
 * Lists the tweets of one Twitter source picked in the users list. Each row shows the author, the
 * text, a Dutch relative time and an optional image. newInstance stores the source's Identifier as
 * twitID, OnCreateView reads it back, and OnStart calls LoadData, whose callback wraps the fetched
 * items in a TwitterMessageAdapter. The adapter starts one image download for each bound row that
 * has an image. Its bound map keeps a late download from painting a row that now shows another
 * tweet.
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
using Android.Graphics;
using System.Collections.Generic;
using System.Linq;

namespace MideRo
{
	public class TwitterMessageListFragment : BaseListFragment
	{
		public NewsTwitterItem TwitItem { get; set; }
		
		public NewsTweetItem[] TweetItems { get; private set; }

		private int twitID;
		
		public TwitterMessageListFragment ()
		{

		}

		public static TwitterMessageListFragment newInstance(int appID, int module, NewsTwitterItem twit) {
			TwitterMessageListFragment fragment = new TwitterMessageListFragment();
			
			Bundle args = new Bundle();
			args.PutInt("appID", appID);
			args.PutInt("formID", module);
			args.PutInt("twitID", twit.Identifier);
			fragment.Arguments = args;
			return fragment;
		}

		public override View OnCreateView (LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			View view = inflater.Inflate (Resource.Layout.EventsListLayout, container, false);

			RelativeLayout topBar = view.FindViewById<RelativeLayout>(Resource.Id.titleBar);
			topBar.Visibility = ViewStates.Gone;
			Bundle bundle = this.Arguments;
			this.AppId = bundle.GetInt("appID");	
			this.FormId = bundle.GetInt ("formID");
			this.twitID = bundle.GetInt ("twitID");
			return view;
		}

		public override void OnStart ()
		{
			base.OnStart ();
				
			this.LoadData();
		}

		private void LoadData()
		{
			RequestManager manager = RequestManager.Instance;
			
			// The URL is built from the app, form and source IDs plus the numbers 1 and 100.
			var url = DebugUrls.NewsTweetUrl(this.AppId, FormId, this.twitID, 1, 100);
			Console.WriteLine ("[HSF] URL is {0}", url);
			
			var request = new EntityRequest<NewsTweetEntity>(url);
			var validRequest = (request != null);
			
			Console.WriteLine("There is a valid request: {0}", validRequest);
			
			// Each OnStart sends a new request. A result replaces the whole adapter, while a null
			// entity keeps the current list.
			request.RequestFinishedEventHandler += delegate(object sender, RequestFinishedEventArgs<NewsTweetEntity> e) {
				if(e.Entity == null) {
					Console.WriteLine("There is no entity");
					return;
				}
				
				
				this.TweetItems = e.Entity.Items;


				TwitterMessageAdapter adapter = new TwitterMessageAdapter(this.Activity, this.TweetItems.ToList());

				this.ListAdapter = adapter;
				
			};
			
			manager.AddRequest<NewsTweetEntity>(request);
		}
		
		
		/// <summary>
		/// Taps on tweet rows do nothing.
		/// </summary>
		public override void OnListItemClick (ListView l, View v, int position, long id)
		{
		}
	}


	class TwitterMessageAdapter : BaseAdapter {
		public List<NewsTweetItem> items;
		Activity context;
		// The message each image view was last bound to, so a download for an earlier one is dropped.
		Dictionary<ImageView, NewsTweetItem> bound = new Dictionary<ImageView, NewsTweetItem>();
		
		/// <summary>
		/// The adapter keeps the given list as passed and reads it for Count and GetView.
		/// </summary>
		public TwitterMessageAdapter(Activity context, List<NewsTweetItem> items) : base() {
			this.context = context;
			this.items = items;
		}
		
		/// <summary>
		/// GetItem returns null for every position and GetItemId returns the position, so row data
		/// is only reachable through items.
		/// </summary>
		public override Java.Lang.Object GetItem(int position) {
			return null;
		}
		
		public override int Count { 
			get { 
				return items.Count; 
			} 
		}
		
		public override long GetItemId(int position) {
			return position;
		}

		/// <summary>
		/// Builds a Dutch "about ... ago" phrase for the time since the given moment. Each check
		/// overwrites the ones before it, so the largest unit that applies wins. Minutes and hours
		/// are the TimeSpan components (0 to 59 and 0 to 23), not totals. For 40 days, weeks is 5
		/// and months is 1, so the result is "Ongeveer een maand geleden.".
		/// </summary>
		public String calculateTime(DateTime datetime){
			TimeSpan span = DateTime.Now - datetime;
			int minutes = span.Minutes;
			int hours = span.Hours;
			int days = span.Days;
			int weeks = span.Days/7;
			int months = span.Days/30;

			// For a moment ahead of now the components are negative. For example, 90 seconds ahead
			// gives minutes -1 and zero elsewhere, so no check matches and null is returned.
			String text = null;
			if (minutes == 0)
				text = "Zojuist.";

			if (minutes == 1)
				text = "Ongeveer een minuut geleden.";

			if (minutes > 1) 
				text = "Ongeveer " + minutes + " minuten geleden.";

			if (hours == 1)
				text = "Ongeveer een uur geleden.";

			if (hours > 1) 
				text = "Ongeveer "+ hours + " uur geleden.";

			if (days == 1)
				text = "Ongeveer een dag geleden.";

			if (days > 1) 
				text = "Ongeveer " + days +" dagen geleden.";

			if (weeks == 1)
				text = "Ongeveer een week geleden.";

			if (weeks > 1) 
				text = "Ongeveer " + weeks +" weken geleden.";

			if (months == 1)
				text = "Ongeveer een maand geleden.";
			
			if (months > 1) 
				text = "Ongeveer "+ months +" maanden geleden.";
			return text;
		}
		
		public override View GetView(int position, View convertView, ViewGroup parent) {
			var item = this.items [position];
			// A recycled row keeps the background set when it was first inflated, so the template
			// bitmap is loaded only for new rows.
			var view = (convertView ?? context.LayoutInflater.Inflate (Resource.Layout.twotwit, parent, false)) as LinearLayout;
			if (convertView == null) {
				var mainLayout = view.FindViewById (Resource.Id.layHolder) as LinearLayout;		
				Bitmap btnBitmap = Dorronex.Core.FileManager.GetTemplateBitmap("button_listpage_77px");				
				Drawable drawable = new BitmapDrawable(Application.Context.Resources, btnBitmap);
				mainLayout.SetBackgroundDrawable (drawable);
			}
			
			
			var tvName = (view.FindViewById (Resource.Id.tvName) as TextView);
			tvName.SetText (item.Username, TextView.BufferType.Normal);
			tvName.SetTextStyle (TextStyleType.Subheader2);
			
			tvName.SetTypeface (Android.Graphics.Typeface.CreateFromAsset (Application.Context.Assets, "Roboto-Regular.ttf"), Android.Graphics.TypefaceStyle.Normal);
			

			var tvText = (view.FindViewById (Resource.Id.tvName2) as TextView);
			tvText.SetText (item.Text, TextView.BufferType.Normal);
			tvText.SetTextStyle (TextStyleType.Header1);
			
			tvText.SetTypeface (Android.Graphics.Typeface.CreateFromAsset (Application.Context.Assets, "Roboto-Regular.ttf"), Android.Graphics.TypefaceStyle.Normal);

			var tvTimeStamp = (view.FindViewById (Resource.Id.tvName3) as TextView);
			// The relative time is recomputed against DateTime.Now on every bind, so a scrolled
			// row can show a newer phrase.
			tvTimeStamp.SetText (calculateTime(item.Date), TextView.BufferType.Normal);
			tvTimeStamp.SetTextStyle (TextStyleType.Subheader1);
			
			tvTimeStamp.SetTypeface (Android.Graphics.Typeface.CreateFromAsset (Application.Context.Assets, "Roboto-Regular.ttf"), Android.Graphics.TypefaceStyle.Normal);
			// A message without an image has no ImageUrl, so the image area is hidden.
			if (item.ImageUrl != null) {
				var home = ((MainActivity)context);

				Uri uri = item.ImageUrl;

			
				// Each bind starts its own download; its result is written to the ImageView captured
				// here only while the row still shows this message.
				var manager = RequestManager.Instance;
				var request = new DataRequest (uri);
				view.FindViewById (Resource.Id.relImageView).Visibility = ViewStates.Visible;
				var imageIcon = (view.FindViewById (Resource.Id.imgTwitImage) as ImageView);
				// Clearing the image first keeps a reused row from showing the previous tweet's
				// picture until the new download arrives.
				imageIcon.SetImageDrawable (null);
				bound [imageIcon] = item;

				request.RequestFinishedEventHandler += delegate(object sender, RequestFinishedEventArgs e) {
					if (bound [imageIcon] != item)
						return;
					if (e.Stream == null) {
						Console.WriteLine ("Stream is null");
						return;
					}
					
					// Stale results have already returned above, so the bitmap is only decoded for
					// the tweet the row still shows.
					Dorronex.Core.Image image = new Dorronex.Core.Image (e.Stream.ToArray());


					var td = new TransitionDrawable(new Drawable[]{
						new ColorDrawable(Android.Graphics.Color.Transparent),
						new BitmapDrawable(this.context.Resources, image.Bitmap)
					});
								
					// Only the view change is posted to the UI thread. The 250 ms transition fades
					// from transparent to the downloaded picture.
					this.context.RunOnUiThread(() => {
						imageIcon.SetImageDrawable(td);
						td.StartTransition(250);
					});
					
					
				};
				
				manager.AddRequest (request);
			} else {
				var imageLayout = view.FindViewById (Resource.Id.relImageView) as RelativeLayout;
				imageLayout.Visibility = ViewStates.Gone;

			}
			
			return view;
		}		
	}
}

/*
 * Backs a playlist's video list, placing a separator row after every third video when a banner is
 * available. mData keeps videos and placeholder strings in row order, and mSeparatorsSet marks the
 * separator positions that GetItemViewType and GetView read. For each video with a thumbnail URL,
 * GetView starts a download. Its callback fades the image in on the main thread and later disposes
 * the bitmap.
 */
using System;
using System.Collections;
using System.Threading;

using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Views;
using Android.Widget;

using Java.Lang;
using Java.Util;

using Dorronex.Core;
using IRunnable = Java.Lang.IRunnable;

namespace MideRo
{
	//Adapter for video album overview (video playlist)
	class VideoOverviewAdapter : BaseAdapter
	{
		Android.Content.Context context;

		#region ListViewAdapter implementation

		private const int TYPE_ITEM = 0;
		private const int TYPE_SEPARATOR = 1;
		private const int TYPE_MAX_COUNT = TYPE_SEPARATOR + 1;
		
		ArrayList mData = new ArrayList();
		ArrayList headers = new ArrayList();
		LayoutInflater mInflater;
		
		TreeSet mSeparatorsSet = new TreeSet();
		
		public int appID;
		/// <summary>
		/// Counts videos only; separator rows are not included.
		/// </summary>
		int videosAdded;

		public VideoOverviewAdapter()
		{
			context = global::Android.App.Application.Context;
			mInflater = (LayoutInflater)Android.App.Application.Context.GetSystemService(Android.Content.Context.LayoutInflaterService);
		}
		
		public override Java.Lang.Object GetItem(int position)
		{
			return null;
		}
		
		public override int Count
		{
			get
			{
				return mData.Count;
			}
		}
		
		public override long GetItemId(int position)
		{
			return position;
		}
		
		/// <summary>
		/// Example: after the sixth video, and provided a banner exists, mData holds six videos and
		/// two separators at positions 3 and 7.
		/// </summary>
		public void addItem(YouTubeMovieItem video)
		{
			mData.Add(video);
			videosAdded++;
			
			NotifyDataSetChanged();
			
			//According to specifications, we must insert a banner after each set of three items
			if (videosAdded % 3 == 0) {
				addBanner("");
			}
		}
		
		public void addBanner(string header)
		{
			//Banner isn't always present
			var banner = AppDefaultsManager.Instance.getBanner();
			if (banner == null) {
				return;
			}
			
			//If the banner is present, we insert a separator item
			mData.Add(header);
			// Records the placeholder's mData index so GetItemViewType reports that row as a
			// separator.
			mSeparatorsSet.Add(mData.Count - 1);
			
			NotifyDataSetChanged();
		}
		
		public override int GetItemViewType(int position)
		{
			return mSeparatorsSet.Contains(position) ? TYPE_SEPARATOR : TYPE_ITEM;
		}
		
		public override int ViewTypeCount
		{
			get
			{
				return TYPE_MAX_COUNT;
			}
		}
		
		public int addedItems()
		{
			return videosAdded;
		}
		
		/// <summary>
		/// convertView is ignored, so each call inflates a new row. For a video with a thumbnail
		/// URL, each call also queues a new download.
		/// </summary>
		public override View GetView(int position, View convertView, ViewGroup parent)
		{
			var type = GetItemViewType(position);
			
			View v = null;
			
			switch (type) {
			case TYPE_ITEM:
				var item = mData[position] as YouTubeMovieItem;
				
				v = mInflater.Inflate(Resource.Layout.list_view_item_side_icon, parent, false) as RelativeLayout;
				
				var rowLayout = v.FindViewById(Resource.Id.base_layout) as RelativeLayout;
				var bitmap = FileManager.GetTemplateBitmap("button_listpage_77px");
				
				var selector = new BitmapDrawable(Android.App.Application.Context.Resources, bitmap);
				rowLayout.SetBackgroundDrawable(selector);
				
				var headline = v.FindViewById(Resource.Id.news_headline) as TextView;
				
				//Set font-style - NEWS_HEADLINE
				headline.SetText(item.Title, TextView.BufferType.Normal);
				headline.SetTextStyle(TextStyleType.TextStyleTypeListViewHeader);

				var robotoRegular = Typeface.CreateFromAsset(Android.App.Application.Context.Assets, "Roboto-Regular.ttf");
				headline.SetTypeface(robotoRegular, TypefaceStyle.Normal);
				
				var extraLayout = v.FindViewById(Resource.Id.base_extra_layout) as RelativeLayout;

				// Without a thumbnail URL, the extra layout is hidden instead.
				if (item.ImageUrl != null) {
					var url = item.ImageUrl;

					Console.WriteLine ("URL is {0}", url);

					var manager = RequestManager.Instance;
					var request = new DataRequest (url);

					var imageIcon = v.FindViewById(Resource.Id.video_icon) as ImageView;
					// The callback holds imageIcon from this particular inflated row, so the image
					// goes to that row's view even if the list has scrolled on.
					request.RequestFinishedEventHandler += (object sender, RequestFinishedEventArgs e) => {
						if (e.Stream == null) {
							Console.WriteLine("Stream is null");
							return;
						}


						var image = new Dorronex.Core.Image(e.Stream.ToArray());

						var td = new TransitionDrawable(new Drawable[]{
							new ColorDrawable(Android.Graphics.Color.Transparent),
							new BitmapDrawable(context.Resources, (image as BitmapDrawable).Bitmap)
						});

						// Posting to the application's SynchronizationContext moves the view
						// changes onto the main thread.
						Android.App.Application.SynchronizationContext.Post (
							_=> {
							imageIcon.SetImageDrawable(td);
							td.StartTransition(250);
							// A Handler created without a looper binds to the current thread, here
							// the main thread. The cleanup below therefore runs there 400 ms after
							// the transition starts.
							var handler = new Handler();
							
							Action myAction = () => {
							(image as BitmapDrawable).Bitmap.Dispose();
							image = null;
							td = null;
							};
							
							IRunnable runnable = new Java.Lang.Runnable(myAction);
							
							handler.PostDelayed(runnable, 400);
						},null);

						// A full collection is forced when the row position is a multiple of ten,
						// as with rows 0, 10 and 20.
						if (position % 10 == 0) {
							GC.Collect();
						}

					};

					manager.AddRequest (request);
				} else {
					extraLayout.Visibility = ViewStates.Gone;
				}

				var arrowIcon = v.FindViewById(Resource.Id.click_icon) as ImageView;
				arrowIcon.SetImageBitmap(FileManager.GetTemplateBitmap("listbutton_arrow"));
				break;
			// A separator row shows only the template's horizontal line image.
			case TYPE_SEPARATOR:
				v = mInflater.Inflate(Resource.Layout.horizontal_line, parent, false) as LinearLayout;
				
				var line = v.FindViewById(Resource.Id.loggedInOrNotFacebook) as ImageView;
				
				var lineBitmap = FileManager.GetTemplateBitmap("horizontal_line");
				
				var lineDrawable = new BitmapDrawable(Android.App.Application.Context.Resources, lineBitmap);
				line.SetBackgroundDrawable(lineDrawable);
				
				break;
			}
			return v;
		}
		
		#endregion
	}
}

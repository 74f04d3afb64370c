/*
 * Backs a list of photo albums in which a banner row is inserted after every third album. mData
 * holds PhotoItem objects for albums and strings for banners. mSeparatorsSet records the positions
 * of the strings, and GetItemViewType uses it to choose the kind of row. GetView fills album rows
 * with the name, an arrow and an image that is downloaded through RequestManager and faded in on
 * the UI thread; banner rows show a line bitmap. Banners are added only when AppDefaultsManager
 * returns a banner.
 */
using System;
using System.Collections;
using Java.Util;

using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using Dorronex.Core;
using System.IO;

using Android.Graphics.Drawables;
using Android.Graphics;
using Android.Animation;
using Android.Util;
using Android.Hardware;
using Java.Lang;

namespace MideRo
{
	class PhotoAlbumListAdapter : BaseAdapter
	{
	    private const int TYPE_ITEM = 0;
	    private const int TYPE_SEPARATOR = 1;
	    /// <summary>
	    /// With two view types, ListView passes GetView only a convertView of the matching kind.
	    /// </summary>
	    private const int TYPE_MAX_COUNT = TYPE_SEPARATOR + 1;
		private Context context;
		public int appID;

	    /// <summary>
	    /// Mixed content: album rows are stored as PhotoItem and banner rows as strings.
	    /// </summary>
	    private System.Collections.ArrayList mData = new System.Collections.ArrayList();
		private System.Collections.ArrayList headers = new System.Collections.ArrayList();
		private LayoutInflater mInflater;
		private int albumsAdded;
	    /// <summary>
	    /// Positions in mData that are banner rows. Each position is recorded when its string is
	    /// appended, so it stays correct as long as rows are only appended.
	    /// </summary>
	    private TreeSet mSeparatorsSet = new TreeSet();
	    // The album each row's image view was last bound to.
	    private System.Collections.Generic.Dictionary<ImageView, PhotoItem> imageItems = new System.Collections.Generic.Dictionary<ImageView, PhotoItem>();

		public PhotoAlbumListAdapter()
		{
			context = Application.Context;
			mInflater = (LayoutInflater)Application.Context.GetSystemService (Context.LayoutInflaterService);
		}

		public override Java.Lang.Object GetItem (int position)
		{
			return null;
		}
		
		public override int Count
		{
			get
			{
				return this.mData.Count;
			}
		}
		
		public override long GetItemId (int position)
		{
			return position;
		}
		
		public void addItem (PhotoItem album)
		{
			mData.Add (album);
			// albumsAdded counts albums only, so banners do not shift the rhythm. With banners on,
			// 7 albums give the rows A A A B A A A B A.
			albumsAdded++;
			NotifyDataSetChanged ();
			
			if (albumsAdded % 3 == 0) {
				this.addBanner ("");
			}
		}

		public void addBanner (string header)
		{
			BannerItem banner = AppDefaultsManager.Instance.getBanner();
			if (banner != null) {
				mData.Add (header);
				// The index of the string that was just appended.
				mSeparatorsSet.Add (mData.Count - 1);
				NotifyDataSetChanged ();
			}
		}
		
		public override int GetItemViewType (int position)
		{
			return mSeparatorsSet.Contains (position) ? TYPE_SEPARATOR : TYPE_ITEM;
		}
		
		public override int ViewTypeCount
		{
			get
			{
				return TYPE_MAX_COUNT;
			}
		}
		
		public override View GetView (int position, View convertView, ViewGroup parent)
		{
			int type = GetItemViewType (position);
			View rowView = null;
			switch (type)
			{
				case TYPE_ITEM:
					PhotoItem item = mData [position] as PhotoItem;	
					// convertView is reused when one is given. The split into view types ensures
					// it is an album row.
					RelativeLayout v = (convertView ?? mInflater.Inflate (Resource.Layout.list_item_photoalbum, parent, false)) as RelativeLayout;
					rowView = v;
					
					var itembackgroundlayout = v.FindViewById(Resource.Id.PhotoAlbumItemLayout) as RelativeLayout;
					Bitmap itembackground = FileManager.GetTemplateBitmap("button_listpage_77px");
					BitmapDrawable itembackgroundDrawable = new BitmapDrawable (Application.Context.Resources, itembackground);
					itembackgroundlayout.SetBackgroundDrawable(itembackgroundDrawable);
					
					TextView listentry = v.FindViewById(Resource.Id.PhotoAlbumEntry) as TextView;
					listentry.SetText(item.Name,TextView.BufferType.Normal);
					listentry.SetTextStyle(TextStyleType.ListItem);
					listentry.SetTypeface(Typeface.CreateFromAsset(Application.Context.Assets, "Roboto-Regular.ttf"),TypefaceStyle.Normal);
					
					ImageView arrow = v.FindViewById(Resource.Id.PhotoAlbumListIndicator) as ImageView;
					arrow.SetImageBitmap(FileManager.GetTemplateBitmap("listbutton_arrow"));
					
					// Without an image URL the image area is hidden; with one it is shown, as a
					// recycled row may come hidden.
					if (item.ImageUrl != null)
					{
						v.FindViewById(Resource.Id.PhotoAlbumImageLayout).Visibility = ViewStates.Visible;
						Uri url = null;
						// Albums whose Flickr value contains "No" load the optimized form of the
						// URL; the others use the URL as given.
						if (item.Flickr.Contains("No")) {
							url = item.ImageUrl.OptimizedImageUri();
						}
						else {
							url = item.ImageUrl;
						}
						
						Console.WriteLine ("URL is {0}", url);
						RequestManager requestManager = RequestManager.Instance;
						DataRequest request = new DataRequest(url);
						var imageIcon = v.FindViewById(Resource.Id.PhotoAlbumImage) as ImageView;
						// The download finishes off the UI thread, so the drawable is applied
						// through the application's synchronization context. A recycled row loses the
						// previous album's image, and a download that ends after the row was bound
						// to another album is not shown.
						imageIcon.SetImageDrawable(null);
						imageItems[imageIcon] = item;
						request.RequestFinishedEventHandler += (sender, e) => {
							if (e.Stream == null)
							{
								Console.WriteLine ("Stream is null");
								return;
							}
							
							Image image = new Image(e.Stream.ToArray ());
							// Fades from transparent to the bitmap over 250 ms once
							// StartTransition runs.
							TransitionDrawable td = new TransitionDrawable(new Drawable[]{new ColorDrawable(Android.Graphics.Color.Transparent), new BitmapDrawable(context.Resources,image.Bitmap)});
							Application.SynchronizationContext.Post(_ => {
								if (imageItems[imageIcon] != item)
									return;
							    imageIcon.SetImageDrawable(td);
								td.StartTransition(250);
							}, null);
						};
						requestManager.AddRequest(request);
					}
					else {
						var layout = v.FindViewById(Resource.Id.PhotoAlbumImageLayout) as RelativeLayout;
						layout.Visibility = ViewStates.Gone;
					}
					
					break;
				case TYPE_SEPARATOR:
					// Banner rows are inflated new on each call; convertView is ignored.
					rowView = (LinearLayout)mInflater.Inflate (Resource.Layout.list_separator_photo, parent, false);
					var disSeparatorImage = rowView.FindViewById(Resource.Id.sepImageView) as ImageView;
					Bitmap disSeparator = FileManager.GetTemplateBitmap("horizontal_line");
					BitmapDrawable disSeparatorDrawable = new BitmapDrawable (Application.Context.Resources, disSeparator);
					disSeparatorImage.SetBackgroundDrawable(disSeparatorDrawable);
					break;
			}
			return rowView;
		}

	}
}

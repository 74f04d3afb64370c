/*
 * Builds the rows of a music list, with a banner row after every third item, and downloads a
 * thumbnail for each item that has an image URL. Items are added in order with addItem, and
 * banners through addBanner, which records their indices in mSeparatorsSet. GetItemViewType uses
 * that set to pick the row type. Item rows reuse convertView, so one ImageView can receive several
 * downloads over time. thumbRequests remembers the latest request for each ImageView, and a
 * download that finishes for an earlier row is dropped before it is drawn.
 */
using System;
using System.IO;
using System.Json;
using System.Collections;
using System.Linq;
using System.Threading;

using Android.Runtime;
using Android.App;
using Android.Views;
using Android.OS;
using Android.Widget;
using Android.Content;
using Android.Util;
using Android.Graphics;
using Android.Graphics.Drawables;

using Dorronex.Core;

namespace MideRo
{
	class MusicListAdapter : BaseAdapter
	{
		private Context context;
		private const int TYPE_ITEM = 0;
		private const int TYPE_SEPARATOR = 1;
		private const int TYPE_MAX_COUNT = TYPE_SEPARATOR + 1;
		public int appID;
		
		private LayoutInflater mInflater;
		private int itemsAdded;
		
		private ArrayList mData = new ArrayList ();
		private ArrayList headers = new ArrayList ();
		private Java.Util.TreeSet mSeparatorsSet = new Java.Util.TreeSet ();
		/// <summary>
		/// Maps each thumbnail ImageView to the request most recently started for it, and is
		/// overwritten on every bind.
		/// </summary>
		private System.Collections.Generic.Dictionary<ImageView, DataRequest> thumbRequests = new System.Collections.Generic.Dictionary<ImageView, DataRequest> ();
		
		public MusicListAdapter ()
		{
			context = Application.Context;
			mInflater = (LayoutInflater)Application.Context.GetSystemService (Context.LayoutInflaterService);
		}
		
		public override Java.Lang.Object GetItem (int position)
		{
			
			return null;
		}
		
		public override int Count {
			get {
				return mData.Count;
			}
		}
		
		public override long GetItemId (int position)
		{
			return position;
		}
		
		/// <summary>
		/// Three items fill rows 0 to 2 and a banner, when available, takes row 3.
		/// </summary>
		public void addItem(Dorronex.Core.MusicItem item) {
			//Add item
			mData.Add (item);
			itemsAdded += 1;
			NotifyDataSetChanged ();
			
			//Add a banner after every third item
			if (itemsAdded % 3 == 0) {
				addBanner ("");
			}
		}
		
		/// <summary>
		/// Adds nothing when the defaults manager returns no banner, and then no index is recorded
		/// either.
		/// </summary>
		public void addBanner(string header){
			AppDefaultsManager manager = AppDefaultsManager.Instance;
			BannerItem banner = manager.getBanner ();
			
			if (banner != null) {
				mData.Add (header);
				mSeparatorsSet.Add (mData.Count - 1);
				NotifyDataSetChanged ();
			}
		}
		
		public override int GetItemViewType (int position)
		{
			return mSeparatorsSet.Contains (position) ? TYPE_SEPARATOR : TYPE_ITEM;
		}
		
		public override int ViewTypeCount {
			get {
				return TYPE_MAX_COUNT;
			}
		}
		
		public int addedItems(){
			return itemsAdded;
		}

		/// <summary>
		/// Item rows reuse convertView; a thumbnail request started for an earlier row of the same
		/// ImageView is ignored when it finishes.
		/// </summary>
		public override View GetView (int position, View convertView, ViewGroup parent)
		{
			int type = GetItemViewType (position);
			
			View v = null;
			
			switch (type)
			{
			case TYPE_ITEM:
				MusicItem item = mData[position] as MusicItem;
				// A recycled view keeps the bitmap of its previous row until the new download
				// arrives.
				v = (convertView ?? mInflater.Inflate (Resource.Layout.collections_list_item, parent, false)) as RelativeLayout;
				
				//create and set background drawable
				RelativeLayout menuButtonContainer = v.FindViewById (Resource.Id.list_item_container) as RelativeLayout;
				
				Bitmap menuImage = FileManager.GetTemplateBitmap("button_listpage_77px");
				Drawable menuImageDrawable = new BitmapDrawable (Application.Context.Resources, menuImage);
				menuButtonContainer.SetBackgroundDrawable(menuImageDrawable);
				
				//title
				TextView itemTitle = v.FindViewById (Resource.Id.list_title) as TextView;
				itemTitle.SetText(item.Title,TextView.BufferType.Normal);
				itemTitle.SetTextStyle(TextStyleType.ListTitles);
				itemTitle.SetTypeface(Typeface.CreateFromAsset(Application.Context.Assets,"Roboto-Regular.ttf"), TypefaceStyle.Normal);
				
				//arrow
				ImageView arrowImageView = v.FindViewById (Resource.Id.list_item_arrow) as ImageView;
				arrowImageView.SetImageBitmap (FileManager.GetTemplateBitmap("listbutton_arrow"));			
				
				// A null ImageUrl gives a null URI, which leads to the branch that hides the
				// thumbnail.
				System.Uri imageUri = item.ImageUrl == null ? null : WidgetExtensions.OptimizedImageUri(item.ImageUrl);
								
				System.Console.WriteLine ("URL is {0}", imageUri);
				
				// A null optimized URI means there is no image, and the thumbnail area is hidden.
				// A reused view that was hidden earlier is shown again by this branch.
				if (imageUri != null) {
					(v.FindViewById (Resource.Id.list_item_thumb_container) as RelativeLayout).Visibility = ViewStates.Visible;
					RequestManager manager = RequestManager.Instance;
					DataRequest request = new DataRequest (imageUri);
					var imageIcon = v.FindViewById (Resource.Id.list_item_thumb_image) as ImageView;
					// Registered before the request is queued, so the comparison in the callback
					// always finds an entry for this ImageView.
					thumbRequests [imageIcon] = request;
					
					request.RequestFinishedEventHandler += (sender, e) => {						
						if (e.Stream == null) {
							Console.WriteLine("Stream is null");
							return;
						}
						
						Image image = new Image (e.Stream.ToArray ());
						
						TransitionDrawable td = new TransitionDrawable(new Drawable[]{
							new ColorDrawable(Android.Graphics.Color.Transparent),
							new BitmapDrawable (context.Resources, image.Bitmap)
						});
						
						Application.SynchronizationContext.Post (_ => {
							// If the view has since been bound to another row, the newer request
							// is stored here, and this bitmap is dropped.
							if (thumbRequests [imageIcon] != request) return;
							imageIcon.SetImageDrawable(td);
							td.StartTransition(250);
						}, null);
					};
					
					manager.AddRequest (request); } else {
					var thumb =  v.FindViewById (Resource.Id.list_item_thumb_container) as RelativeLayout;
					// Hidden here; the visible branch shows the container again when a reused view
					// gets an image.
					thumb.Visibility = ViewStates.Gone;
				}
				break;
			case TYPE_SEPARATOR:
				// Divider rows are inflated anew on each call and never reuse convertView.
				v = mInflater.Inflate (Resource.Layout.basic_textsection, parent, false) as LinearLayout;
				
				var line = v.FindViewById (Resource.Id.line_top) as ImageView;
				
				Bitmap divider = FileManager.GetTemplateBitmap("horizontal_line");
				Drawable dividerImageDrawable = new BitmapDrawable (Application.Context.Resources, divider);
				line.SetBackgroundDrawable(dividerImageDrawable);
				
				break;
			}
			return v;
			
		}
	}
}

/*
 * Builds the rows of a list of album tracks, with a banner row after every third track. Callers
 * add tracks in order with addItem, and each add refreshes the list. addBanner appends a
 * placeholder string and records its index in mSeparatorsSet. GetItemViewType looks up that set to
 * decide whether GetView builds a track row or a divider row. A track row shows only the track
 * name and an arrow, with its thumbnail area hidden.
 */
using System;
using System.Json;
using System.Collections;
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

using Dorronex.Core;

namespace MideRo
{
	class AlbumDetailsAdapter : BaseAdapter
	{
		private Context context;
		private const int TYPE_ITEM = 0;
		private const int TYPE_SEPARATOR = 1;
		private const int TYPE_MAX_COUNT = TYPE_SEPARATOR + 1;
		public int appID;

		private LayoutInflater mInflater;
		private int tracksAdded;

		/// <summary>
		/// Holds tracks and empty banner strings in display order, so a list position is also an
		/// index here.
		/// </summary>
		private ArrayList mData = new ArrayList ();
		private ArrayList headers = new ArrayList ();
		/// <summary>
		/// Indices into mData of the banner rows; GetItemViewType tests positions against this set.
		/// </summary>
		private Java.Util.TreeSet mSeparatorsSet = new Java.Util.TreeSet ();

		public AlbumDetailsAdapter ()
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
		/// Three tracks fill rows 0 to 2 and the banner takes row 3; tracks four to six then fill
		/// rows 4 to 6.
		/// </summary>
		public void addItem(Dorronex.Core.MusicMediaItem track) {
			//Add track
			mData.Add (track);
			tracksAdded += 1;
			NotifyDataSetChanged ();

			//Add a banner after every third track
			if (tracksAdded % 3 == 0) {
				addBanner ("");
			}
		}

		/// <summary>
		/// A row is added only when the defaults manager returns a banner, so with no banner the
		/// list holds tracks alone.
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
			return tracksAdded;
		}
		
		public override View GetView (int position, View convertView, ViewGroup parent)
		{
			int type = GetItemViewType (position);
			
			View v = null;
			
			switch (type)
			{
			case TYPE_ITEM:
				MusicMediaItem track = mData[position] as MusicMediaItem;
				// Reusing convertView works because the two view types keep track rows and divider
				// rows apart.
				v = (convertView ?? mInflater.Inflate (Resource.Layout.collections_list_item, parent, false)) as RelativeLayout;
				
				//create and set background drawable
				RelativeLayout menuButtonContainer = v.FindViewById (Resource.Id.list_item_container) as RelativeLayout;
				
				Bitmap menuImage = FileManager.GetTemplateBitmap("button_listpage_77px");
				Drawable menuImageDrawable = new BitmapDrawable (context.Resources, menuImage);
				menuButtonContainer.SetBackgroundDrawable(menuImageDrawable);

				var imageContainer = v.FindViewById (Resource.Id.list_item_thumb_container) as RelativeLayout;
				// Track rows never show a thumbnail, so the container is always hidden.
				imageContainer.Visibility = ViewStates.Gone;

				//title
				TextView trackTitle = v.FindViewById (Resource.Id.list_title) as TextView;
				trackTitle.SetText(track.TrackName,TextView.BufferType.Normal);
				trackTitle.SetTextStyle(TextStyleType.ListTitles);
				trackTitle.SetTypeface(Typeface.CreateFromAsset(Application.Context.Assets,"Roboto-Regular.ttf"), TypefaceStyle.Normal);
				
				//arrow
				ImageView arrowImageView = v.FindViewById (Resource.Id.list_item_arrow) as ImageView;
				arrowImageView.SetImageBitmap (FileManager.GetTemplateBitmap("listbutton_arrow"));			
				
				break;
			case TYPE_SEPARATOR:
				// Divider rows are inflated anew on every call and never reuse convertView.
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

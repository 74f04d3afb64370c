/*
 * Backs a list of playlists in which a separator row follows every third playlist, but only when a
 * banner is available. mData holds playlists and placeholder strings in row order, and
 * mSeparatorsSet records which row positions are separators. GetItemViewType and GetView read both
 * to pick and build each row's layout. Each GetView call inflates a fresh row and ignores
 * convertView.
 */
using System;
using System.Collections;
using System.Linq;

using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Widget;

using Java.Util;

using Dorronex.Core;

namespace MideRo
{
	//Adapter for video album (when there are just videos to display)
	class VideoAlbumAdapter : BaseAdapter
	{
		Android.Content.Context context;

		#region ListViewAdapter implementation

		private const int TYPE_ITEM = 0;
		private const int TYPE_SEPARATOR = 1;
		/// <summary>
		/// ViewTypeCount must cover both type values, 0 and 1, so it is the highest type plus one.
		/// </summary>
		private const int TYPE_MAX_COUNT = TYPE_SEPARATOR + 1;

		ArrayList mData = new ArrayList();
		ArrayList headers = new ArrayList();
		LayoutInflater mInflater;

		TreeSet mSeparatorsSet = new TreeSet();

		public int appID;
		/// <summary>
		/// Counts playlists only, not separator rows, so addedItems reports how many playlists were
		/// added.
		/// </summary>
		private int playlistsAdded;

		public VideoAlbumAdapter()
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

		public int addedItems()
		{
			return playlistsAdded;
		}

		/// <summary>
		/// The modulo check uses the playlist count, so separators land after the third, sixth,
		/// ninth playlist and so on. Example: three adds give mData [p, p, p, ""] and separator set
		/// {3}.
		/// </summary>
		public void addItem(MoviePlaylistItem playlist)
		{
			mData.Add(playlist);
			playlistsAdded++;

			NotifyDataSetChanged();

			//According to specifications, we must insert a banner after each set of three items
			if (playlistsAdded % 3 == 0) {
				addBanner("");
			}
		}

		/// <summary>
		/// When getBanner returns null nothing is added, so the list has no separators and row
		/// positions equal playlist indexes.
		/// </summary>
		public void addBanner(string header)
		{
			//Banner isn't always present
			var banner = AppDefaultsManager.Instance.getBanner();
			if (banner == null) {
				return;
			}

			//If the banner is present, we insert a separator item
			mData.Add(header);
			// The separator's position is its index in mData, which is the entry just added.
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

		/// <summary>
		/// For an item row the entry at that position is cast to MoviePlaylistItem. Only its name
		/// and the template bitmaps are shown, and the extra layout is hidden.
		/// </summary>
		public override View GetView(int position, View convertView, ViewGroup parent)
		{
			var type = GetItemViewType(position);

			View v = null;

			switch (type) {
			case TYPE_ITEM:
				var item = mData[position] as MoviePlaylistItem;

				v = mInflater.Inflate(Resource.Layout.list_view_item_side_icon, parent, false) as RelativeLayout;

				var rowLayout = v.FindViewById(Resource.Id.base_layout) as RelativeLayout;
				var bitmap = FileManager.GetTemplateBitmap("button_listpage_77px");

				var selector = new BitmapDrawable(Android.App.Application.Context.Resources, bitmap);
				rowLayout.SetBackgroundDrawable(selector);

				var headline = v.FindViewById(Resource.Id.news_headline) as TextView;

				headline.SetText(item.Name, TextView.BufferType.Normal);
				headline.SetTextStyle(TextStyleType.TextStyleTypeListViewHeader);

				var robotoRegular = Typeface.CreateFromAsset(Android.App.Application.Context.Assets, "Roboto-Regular.ttf");
				headline.SetTypeface(robotoRegular, TypefaceStyle.Normal);

				var extraLayout = v.FindViewById(Resource.Id.base_extra_layout) as RelativeLayout;
				extraLayout.Visibility = ViewStates.Gone;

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

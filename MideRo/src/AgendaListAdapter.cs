/*
 * Turns a flat, append-only list of agenda entries into list rows of three kinds: section headers,
 * events and banner separators. Each add method appends to mData and records the new index in the
 * header or separator set when needed; any index in neither set counts as an event. addItem also
 * appends a banner after every third event, so the row order depends on the order of calls.
 * GetView builds each row by its type from these sets, and getItemPosition maps a row index back
 * to an index among event rows only.
 */
using System;
using System.Json;
using System.Web;
using System.Linq;
using System.Collections;

using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Content.Res;
using Android.Content;
using Android.Support.V4.App;

using Dorronex.Core;

namespace MideRo
{
	class AgendaListAdapter : BaseAdapter {
		const int TYPE_ITEM = 0;
		const int TYPE_SEPARATOR = 1;
		const int TYPE_HEADER = 2;
		/// <summary>
		/// ViewTypeCount returns this, so it must stay one above the highest type value, 2.
		/// </summary>
		const int TYPE_MAX_COUNT = TYPE_HEADER + 1;
		
		Context context;
		ArrayList mData = new ArrayList();
		ArrayList headers = new ArrayList();
		ArrayList heads = new ArrayList();
		/// <summary>
		/// Both sets hold mData indices; they stay valid only because rows are appended and never
		/// removed.
		/// </summary>
		Java.Util.TreeSet mSeparatorsSet = new Java.Util.TreeSet();
		Java.Util.TreeSet mHeaderSet = new Java.Util.TreeSet();
		LayoutInflater mInflater;
		public int appID;
		/// <summary>
		/// Counts only addItem calls, not headers or banners, and drives the every-third-event
		/// banner rule.
		/// </summary>
		int eventsAdded;

		Bitmap viewBackgroundNormal;
		Drawable normal;

		Bitmap titlebarBackground;
		Drawable headerBack;
		
		
		public AgendaListAdapter()
		{
			context = Android.App.Application.Context;
			mInflater = (LayoutInflater)Android.App.Application.Context.GetSystemService(Context.LayoutInflaterService);

			// Both backgrounds are loaded once here and shared by every row GetView builds.
			viewBackgroundNormal = FileManager.GetTemplateBitmap ("button_listpage_77px");
			normal = new BitmapDrawable (Android.App.Application.Context.Resources, viewBackgroundNormal);

			titlebarBackground = FileManager.GetTemplateBitmap("banner_agenda");
			headerBack = new BitmapDrawable (Android.App.Application.Context.Resources, titlebarBackground);
		}

		public override Java.Lang.Object GetItem (int position)
		{
			return null;
		}


		
		public override int Count {
			get { return mData.Count; }
		}
		
		public override long GetItemId (int position)
		{
			return position;
		}

		public int addedItems()
		{
			return eventsAdded;
		}

		public void addItem(AgendaEventItem eventItem)
		{
			mData.Add (eventItem);
			eventsAdded++;
			NotifyDataSetChanged ();
			// After the 3rd, 6th, 9th event a banner row follows; addBanner adds nothing if no
			// banner is configured.
			if ((eventsAdded) % 3 == 0) {
				addBanner("");
			}
		}

		public void addHeader(AgendaEventItem header)
		{
			mData.Add (header);
			// Count - 1 is the index of the entry just appended.
			mHeaderSet.Add (mData.Count - 1);
			NotifyDataSetChanged ();
		}

		public void addBanner(string header) {
			var banner = AppDefaultsManager.Instance.getBanner ();
			if (banner != null) {
				// The string stored here is never read; GetView builds separator rows from the
				// index set alone.
				mData.Add (header);
				mSeparatorsSet.Add (mData.Count - 1);
				NotifyDataSetChanged ();
			}
		}
		
		public override int GetItemViewType (int position)
		{
			// A position in the separator set takes precedence; positions in neither set are
			// events.
			if (mSeparatorsSet.Contains(position))
			{
				return TYPE_SEPARATOR;
			}
			else if (mHeaderSet.Contains (position))
				return TYPE_HEADER;
			return TYPE_ITEM;
		}
		
		public override int ViewTypeCount {
			get { return TYPE_MAX_COUNT; }
		}
		
		/// <summary>
		/// Counts event rows before position; with a header at 0, events at 1–3, a banner at 4 and
		/// an event at 5, position 5 gives 3.
		/// </summary>
		public int getItemPosition(int position)
		{
			int eventCount = 0;

			for (int i = 0; i < position; ++i)
			{
				if (this.GetItemViewType (i) == TYPE_ITEM) {
					eventCount++;
				}
			}
			return eventCount;
		}
		
		
		public override View GetView (int position, View convertView, ViewGroup parent) {
			var rowType = GetItemViewType (position);
			View v = null;
			// Every call inflates a new row; convertView is not used.
			switch (rowType) {
			case TYPE_ITEM:
				var eventItem = mData [position] as AgendaEventItem;
				v = mInflater.Inflate (Resource.Layout.matchitem, parent, false) as RelativeLayout;

				var collectionBack = v.FindViewById (Resource.Id.collection_item_background) as RelativeLayout;
				collectionBack.SetBackgroundDrawable(normal);

				var dateNameText = v.FindViewById (Resource.Id.matchitem_date_name) as TextView;
				// Shows day and abbreviated month in the Dutch culture, then the event name.
				dateNameText.SetText (eventItem.Date.ToString("d MMM", new System.Globalization.CultureInfo("nl-NL")) + " - " + eventItem.Name, TextView.BufferType.Normal);
				dateNameText.SetTextStyle (TextStyleType.Label30);
				dateNameText.SetTypeface (Typeface.CreateFromAsset (context.Assets, "Roboto-Regular.ttf"), Android.Graphics.TypefaceStyle.Normal);

				var imageBack = v.FindViewById (Resource.Id.matchimage_layout) as RelativeLayout;
				imageBack.Visibility = ViewStates.Gone;

				var arrowImage = v.FindViewById (Resource.Id.list_arrow) as ImageView;
				arrowImage.SetImageBitmap(FileManager.GetTemplateBitmap("listbutton_arrow"));
				
				break;
				
			case TYPE_HEADER:
				var headerItem = mData [position] as AgendaEventItem;
				v = mInflater.Inflate (Resource.Layout.header_item, parent, false) as RelativeLayout;
				v.SetBackgroundDrawable (headerBack);

				var headerText = v.FindViewById (Resource.Id.agenda_serie_name) as TextView;
				headerText.SetText (headerItem.Name, TextView.BufferType.Normal);
				headerText.SetTextStyle (TextStyleType.Serie);
				headerText.SetTypeface (Typeface.CreateFromAsset (Android.App.Application.Context.Assets, "Roboto-Bold.ttf"), Android.Graphics.TypefaceStyle.Normal);

				break;
			
			case TYPE_SEPARATOR:
				v = mInflater.Inflate (Resource.Layout.banner_ad, parent, false) as LinearLayout;
				var bannerImage = v.FindViewById (Resource.Id.banner_ad_image) as ImageView;
				var back = FileManager.GetTemplateBitmap ("horizontal_line");
				Drawable line = new BitmapDrawable (Android.App.Application.Context.Resources, back);
				bannerImage.SetBackgroundDrawable (line);
				break;
			}
			return v;
		}
	}
}

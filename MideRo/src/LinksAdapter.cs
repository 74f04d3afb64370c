/*
 * Keeps link rows and separator rows in one list, so each position maps to either a link or a
 * separator row. After every third link, a separator row is appended if the defaults manager
 * returns a banner. The separator indices are stored in a set, which GetItemViewType checks so
 * GetView can build either a link row or a horizontal-line row.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;
using Dorronex.Core;
using Android.Support.V4.App;
using Android.Content.Res;
using Android.Util;
using Android.Content.PM;
using Java.Util;
using Android.Net;

namespace MideRo
{
	class LinksAdapter : BaseAdapter{
		const int TYPE_ITEM = 0;
		const int TYPE_SEPARATOR = 1;
		/// <summary>
		/// Two view types, so the list recycles link rows and separator rows separately.
		/// </summary>
		const int TYPE_MAX_COUNT = TYPE_SEPARATOR + 1;

		private System.Collections.ArrayList mData = new System.Collections.ArrayList();
		private System.Collections.ArrayList headers = new System.Collections.ArrayList();

		public List<LinkItem> items;
		private Context context;
		public int appID;

		private LayoutInflater mInflater;

		/// <summary>
		/// Holds the mData indices of separator rows; rows are only appended, so a stored index
		/// never shifts.
		/// </summary>
		private Java.Util.TreeSet mSeparatorsSet = new Java.Util.TreeSet ();

		/// <summary>
		/// Counts links only, so separator rows do not affect the every-third check.
		/// </summary>
		private int linksAdded;

		public LinksAdapter()
		{
			

			context = Application.Context;
			mInflater = (LayoutInflater)Application.Context.GetSystemService(Context.LayoutInflaterService);

		}
	
		public override Java.Lang.Object GetItem (int position)
		{
			return null;
		}

		public override int Count
		{
			get{ return mData.Count; }

		}

		public override long GetItemId (int position)
		{
			return position;
		}


		public void addItem (LinkItem link)
		{
			mData.Add(link);
			linksAdded++;
			NotifyDataSetChanged();

			// For example, adding the third and sixth links appends a separator after each,
			// provided a banner exists.
			if (linksAdded % 3 == 0) {
				addBanner ("");
			}

		}

		public void addBanner (String header) {

			var banner = AppDefaultsManager.Instance.getBanner ();

			if (banner != null) {

				// The header string only occupies the position; GetView's separator branch never
				// reads it.
				mData.Add (header);

				// After three links the separator lands at index 3, and that index is recorded
				// here.
				mSeparatorsSet.Add (mData.Count - 1);

				NotifyDataSetChanged ();

			}
				
		}

		public override int GetItemViewType(int position)
		{
			return mSeparatorsSet.Contains (position) ? TYPE_SEPARATOR : TYPE_ITEM;
		}


		public override int ViewTypeCount
		{
			get { return TYPE_MAX_COUNT; }
		}

		public override View GetView (int position, View convertView, ViewGroup parent)
		{
			int type = GetItemViewType (position);


			View v = null;

			switch (type) {

			case TYPE_ITEM: {

					LinkItem item = mData [position] as LinkItem;


					// Because the view types differ, a recycled convertView here is always an
					// earlier link row.
					v = (convertView ?? mInflater.Inflate (Resource.Layout.ListItemLink, parent, false)) as RelativeLayout;

					var button = v.FindViewById (Resource.Id.listItemLink) as RelativeLayout;

					var img = FileManager.GetTemplateBitmap ("button_listpage_77px");
					var dr = new BitmapDrawable (Application.Context.Resources, img);

					button.SetBackgroundDrawable (dr);

					var name = v.FindViewById (Resource.Id.txt_choice_answer) as TextView;
					name.SetText (item.Name, TextView.BufferType.Normal);

					name.SetTextStyle (TextStyleType.MediumButton);

					name.SetTypeface (Typeface.CreateFromAsset (Application.Context.Assets, "Roboto-Regular.ttf"), TypefaceStyle.Normal);

					var image = v.FindViewById (Resource.Id.listItemImage) as RelativeLayout;
					image.Visibility = ViewStates.Gone;

					var arrow = v.FindViewById (Resource.Id.linkArrow) as ImageView;
					arrow.SetImageBitmap (FileManager.GetTemplateBitmap ("listbutton_arrow"));

					break;

				}
			case TYPE_SEPARATOR: {

					// Separator rows are inflated fresh each time, and convertView is not reused.
					v = mInflater.Inflate (Resource.Layout.ListLineSeperatorView, parent, false) as LinearLayout;

					var line = v.FindViewById (Resource.Id.linkLine1) as ImageView;

                    var img = FileManager.GetTemplateBitmap("horizontal_line");
					var dr = new BitmapDrawable (Application.Context.Resources, img);

					line.SetBackgroundDrawable (dr);

					break;
				}

			}


			return v;

		}
	}
}

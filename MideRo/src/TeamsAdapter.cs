/*
 * Builds the rows of the team list. Each row shows a team name on a shared background and a
 * checkbox that appears only when the team's Identifier also occurs in the chosen list. The same
 * adapter serves both the saved-teams view, where chosen is empty so no checkboxes show, and the
 * selection view, where chosen is the saved list.
 */
using System;
using System.Collections.Generic;

using Android.Content;
using Android.Views;
using Android.Widget;
using Dorronex.Core;
using Android.App;
using Android.Graphics;
using Android.Graphics.Drawables;

namespace MideRo
{

	class TeamsAdapter : BaseAdapter 
	{
		public List<TeamItem> items;
		public List<TeamItem> chosenteams;
		private Activity context;

        Bitmap viewBackgroundNormal;

        BitmapDrawable normal;

		public TeamsAdapter(Activity context, List<TeamItem> items, List<TeamItem> chosen)
		{
			this.context = context;
			this.items = items;
            this.chosenteams = chosen;

            // The row background is decoded once here, and that one drawable is shared by every
            // row.
            viewBackgroundNormal = FileManager.GetTemplateBitmap("button_listpage_77px");
            normal = new BitmapDrawable(this.context.Resources, viewBackgroundNormal);
		}

        public override Java.Lang.Object GetItem (int position)
		{
			// Always null; callers look rows up by position in their own lists instead.
			return null;
		}

        public override int Count
        {
            get { return items.Count; }
        }

		public override long GetItemId(int position)
		{
			return position;
		}

		public override View GetView(int position, View convertView, ViewGroup parent)
		{
			var item = items[position];
            bool found = false;

			// A recycled row is reused, so the background, text and checkbox visibility are set
			// again on every call.
			var view = (convertView ?? context.LayoutInflater.Inflate(
				Resource.Layout.TeamsSelectTextTemplate, parent, false))
				as LinearLayout;

            RelativeLayout background = view.FindViewById(Resource.Id.TeamsGradient) as RelativeLayout;
            background.SetBackgroundDrawable(normal);


            TextView text = view.FindViewById(Resource.Id.TeamsSelectTextLabel) as TextView;
			text.SetText (item.Name, TextView.BufferType.Normal);
            text.SetTextStyle(TextStyleType.Heading);
            text.SetTypeface(Typeface.CreateFromAsset(Android.App.Application.Context.Assets, "Roboto-Regular.ttf"), TypefaceStyle.Normal);


            CheckBox checkbox = view.FindViewById(Resource.Id.TeamsCheckbox) as CheckBox;

            foreach (TeamItem selected in chosenteams){

                if (selected.Identifier == item.Identifier)
                {
                    checkbox.Checked = true;
                    found = true;
                    checkbox.Visibility = ViewStates.Visible;

                }
            }
            if (!found){
                checkbox.Visibility = ViewStates.Gone;
            }
            // Not clickable, so taps go to the list's item click handler instead of toggling the
            // box.
            checkbox.Clickable = false;
			return view;
		}

	}



}

/*
 * Feeds a list view with standings grouped under date headers. Callers add headers and standing
 * rows in display order into one list, and the indices of the header entries are kept in a
 * separate set. That set decides which of the two row types each position gets. GetView then
 * inflates and fills either a standings row or a header row from the same list.
 */
using System;
using Dorronex.Core;
using System.Collections;
using Android.Widget;
using Android.Graphics.Drawables;
using Android.Graphics;
using System.Globalization;
using Android.Views;
using Android.OS;

namespace MideRo
{
	internal class StandingsAdapter : BaseAdapter
	{
		/// <summary>
		/// Two view types let the list keep separate recycled views for rows and headers;
		/// ViewTypeCount must be one more than the highest type.
		/// </summary>
		private const int TYPE_ITEM = 0;
		private const int TYPE_SEPARATOR = 1;
		private const int TYPE_MAX_COUNT = TYPE_SEPARATOR + 1;

		private LayoutInflater mInflater;

		/// <summary>
		/// Mixes StandingItem objects and header strings; its order is the display order.
		/// </summary>
		private ArrayList mData = new ArrayList();
		/// <summary>
		/// The first words of headers already added, used only to skip repeated headers.
		/// </summary>
		private ArrayList headers = new ArrayList();
		/// <summary>
		/// Positions in mData that hold headers; these stay valid because entries are only
		/// appended, never removed or reordered.
		/// </summary>
		private Java.Util.TreeSet mSeparatorsSet = new Java.Util.TreeSet();

		public StandingsAdapter()
		{
            mInflater = (LayoutInflater)Android.App.Application.Context.GetSystemService(Android.Content.Context.LayoutInflaterService);
		}

		public override Java.Lang.Object GetItem(int position)
		{
			// Always null; GetView reads mData directly, so nothing here depends on it.
			return null;
		}

		public override int Count 
		{
			// Counts headers and standings together, matching the positions GetView receives.
			get { return mData.Count; }
		}

		public override long GetItemId(int position)
		{
			return position;
		}

		public void addItem(StandingItem standing)
		{
			mData.Add(standing);
			NotifyDataSetChanged();
		}

		public void addHeader(string header)
		{
			// Headers are deduplicated on their text up to the first space: after "X one" is
			// added, a later "X two" is dropped, since both start with X.
			if (!headers.Contains(header.Split(" ".ToCharArray())[0]))
            {
                headers.Add(header.Split(" ".ToCharArray())[0]);
                mData.Add(header);
                // The new header's index is the last position, Count - 1, recorded before the list
                // is refreshed.
                mSeparatorsSet.Add(mData.Count - 1);
                NotifyDataSetChanged();
            }
		}

		public override int GetItemViewType(int position)
		{
			return mSeparatorsSet.Contains(position) ? TYPE_SEPARATOR : TYPE_ITEM;
		}

		public override int ViewTypeCount 
		{
			get { return TYPE_MAX_COUNT; }
		}

		public override View GetView(int position, View convertView, ViewGroup parent)
		{
			int type = GetItemViewType(position);

			View view = null;

			StandingItem standing = null;
            // Null when there is no view to recycle; a recycled view here is always a standings
            // row, because positions of type ITEM only get ITEM views back.
            LinearLayout row = convertView as LinearLayout;

			switch(type)
			{
				case TYPE_ITEM:
				{
	                standing = mData[position] as StandingItem;

					if(convertView == null)
						row = (LinearLayout)mInflater.Inflate(Resource.Layout.standings_row, parent, false);

					ImageView horizontalLine = (ImageView) row.FindViewById(Resource.Id.horizontal_line);
					Bitmap horizontalLineImage = FileManager.GetTemplateBitmap("horizontal_line");
					Drawable horizontalLineDrawable = new BitmapDrawable(Android.App.Application.Context.Resources, horizontalLineImage);
					horizontalLine.SetImageDrawable(horizontalLineDrawable);

					// Ranking
					var ranking = (TextView)row.FindViewById(Resource.Id.ranking);
					// Every value is written on each call, so a reused row never shows a previous
					// standing's numbers.
					ranking.SetTextStyle(TextStyleType.Style3);
					// Appending an empty string turns the number into its text.
					ranking.Text = standing.Ranking + "";
					ranking.SetTypeface(Typeface.CreateFromAsset(Android.App.Application.Context.Assets, "Roboto-Regular.ttf"), TypefaceStyle.Normal);

					// Team
					var team = (TextView)row.FindViewById(Resource.Id.team);
					team.SetTextStyle(TextStyleType.Style3);
					team.Text = standing.Team;
					team.SetTypeface(Typeface.CreateFromAsset(Android.App.Application.Context.Assets, "Roboto-Regular.ttf"), TypefaceStyle.Normal);

					var matchesPlayed = (TextView)row.FindViewById(Resource.Id.matches_played);
					matchesPlayed.SetTextStyle(TextStyleType.Style3);
					matchesPlayed.Text = standing.MatchesPlayed + "";
					matchesPlayed.SetTypeface(Typeface.CreateFromAsset(Android.App.Application.Context.Assets, "Roboto-Regular.ttf"), TypefaceStyle.Normal);

					var matchesWon = (TextView)row.FindViewById(Resource.Id.matches_won);
					matchesWon.SetTextStyle(TextStyleType.Style3);
					matchesWon.Text = standing.MatchesWon + "";
					matchesWon.SetTypeface(Typeface.CreateFromAsset(Android.App.Application.Context.Assets, "Roboto-Regular.ttf"), TypefaceStyle.Normal);

					var matchesDraw = (TextView)row.FindViewById(Resource.Id.matches_draw);
					matchesDraw.SetTextStyle(TextStyleType.Style3);
					matchesDraw.Text = standing.MatchesDraw + "";
					matchesDraw.SetTypeface(Typeface.CreateFromAsset(Android.App.Application.Context.Assets, "Roboto-Regular.ttf"), TypefaceStyle.Normal);

					var matchesLost = (TextView)row.FindViewById(Resource.Id.matches_lost);
					matchesLost.SetTextStyle(TextStyleType.Style3);
					matchesLost.Text = standing.MatchesLost + "";
					matchesLost.SetTypeface(Typeface.CreateFromAsset(Android.App.Application.Context.Assets, "Roboto-Regular.ttf"), TypefaceStyle.Normal);

					var points = (TextView)row.FindViewById(Resource.Id.points);
					points.SetTextStyle(TextStyleType.Style3);
					points.Text = standing.Points + "";
					points.SetTypeface(Typeface.CreateFromAsset(Android.App.Application.Context.Assets, "Roboto-Regular.ttf"), TypefaceStyle.Normal);

					view = row;
					break;
				}
				case TYPE_SEPARATOR:
				{
	                string headerText = mData[position] as string;

					// Header views are inflated anew each time; convertView is not reused for
					// them.
					view = (RelativeLayout)mInflater.Inflate(Resource.Layout.standings_header, parent, false);

					Bitmap titleBar = FileManager.GetTemplateBitmap("banner_agenda");
					Drawable titleBarBackground = new BitmapDrawable(Android.App.Application.Context.Resources, titleBar);
					view.SetBackgroundDrawable(titleBarBackground);

					// Date
					var header = (TextView)view.FindViewById(Resource.Id.date);
					// The header string must be a date that DateTime.Parse can read; it is shown
					// as the day and the Dutch month name only, with no leading zero.
					header.SetText(DateTime.Parse(headerText).ToString("d MMMM", new CultureInfo("nl-NL")), Android.Widget.TextView.BufferType.Normal);
					header.SetTextStyle(TextStyleType.Style2);
					header.SetTypeface(Typeface.CreateFromAsset(Android.App.Application.Context.Assets, "Roboto-Bold.ttf"), TypefaceStyle.Normal);
					break;
				}
			}
			return view;
		}

	}
}

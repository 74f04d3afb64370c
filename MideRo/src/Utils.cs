/*
 * Small static helpers: a mapping from English month names to Dutch ones, a way to size a ListView
 * to fit all its rows, and a check for whether an advert banner is configured.
 */
using System;
using Android.Views;
using Android.Widget;
using MideRo;
using Dorronex.Core;

namespace MideRo
{
	class Utils
	{
		/// <summary>
		/// Matches case-insensitively, so "MAY" and "may" both give "Mei". Any other text falls
		/// back to "Januari", and a null month throws NullReferenceException at the first Equals.
		/// </summary>
		public static string getDutchMonth(string month)
		{
			Console.WriteLine("Month is {0}", month);
			if(month.Equals("january", StringComparison.InvariantCultureIgnoreCase))
				return "Januari";
			if(month.Equals("february", StringComparison.InvariantCultureIgnoreCase))
				return "Februari";
			if(month.Equals("march", StringComparison.InvariantCultureIgnoreCase))
				return "Maart";
			if(month.Equals("april", StringComparison.InvariantCultureIgnoreCase))
				return "April";
			if(month.Equals("may", StringComparison.InvariantCultureIgnoreCase))
				return "Mei";
			if(month.Equals("june", StringComparison.InvariantCultureIgnoreCase))
				return "Juni";
			if(month.Equals("july", StringComparison.InvariantCultureIgnoreCase))
				return "Juli";
			if(month.Equals("august", StringComparison.InvariantCultureIgnoreCase))
				return "Augustus";
			if(month.Equals("september", StringComparison.InvariantCultureIgnoreCase))
				return "September";
			if(month.Equals("october", StringComparison.InvariantCultureIgnoreCase))
				return "Oktober";
			if(month.Equals("november", StringComparison.InvariantCultureIgnoreCase))
				return "November";
			if(month.Equals("december", StringComparison.InvariantCultureIgnoreCase))
				return "December";
			return "Januari";
		}

		public static void setListViewHeightBasedOnChildren(ListView listView) {
			IListAdapter listAdapter = listView.Adapter; 
			if (listAdapter == null) {
				// pre-condition
				return;
			}

			// Sums each row's natural height plus padding and dividers. Measure(0, 0) passes
			// UNSPECIFIED specs, so each row reports its full height. For example, padding 10+10,
			// three 50 px rows and 2 px dividers give 20 + 150 + 2x2 = 174.
			int totalHeight = listView.PaddingTop + listView.PaddingBottom;
			int count = listAdapter.Count;
			for (int i = 0; i < count; i++)
			{
				Android.Views.View listItem = listAdapter.GetView(i, null, listView);
				if (listItem is Android.Views.ViewGroup)
					listItem.LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);
				listItem.Measure(0, 0);
				totalHeight += listItem.MeasuredHeight;
			}

			var par = listView.LayoutParameters;
			par.Height = totalHeight + (listView.DividerHeight * (count - 1));
			listView.LayoutParameters = par;
		}

		public static bool hasAdverts()
		{
			var banner = AppDefaultsManager.Instance.getBanner();

			// True exactly when AppDefaultsManager returns a banner.
			if (banner != null)
				return true;

			return false;
		}
	}
}

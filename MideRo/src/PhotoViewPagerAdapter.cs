/*
 * Feeds a ViewPager the page fragments handed to its constructor, returning the one at each
 * requested position.
 */
using System;
using Android.OS;
using System.Collections.Generic;
using Android.Content;
using Android.Support.V4.App;
using Android.Support.V4.View;
using Android.Views;
using Android.Widget;
using Android.Util;
using Android.Graphics;

namespace MideRo
{
	public class PhotoViewPagerAdapter : FragmentStatePagerAdapter 
	{
		private List<SinglePhotoView> fragments;
		/// <summary>
		/// Set once in the constructor, so items added to the list afterwards are never paged to.
		/// </summary>
		private int fragmentCount;
		public PhotoViewPagerAdapter(FragmentManager fm, List<SinglePhotoView> frags) : base(fm) 
		{
			fragments = frags;
			fragmentCount = fragments.Count;
		}
		public override int Count {
			get 
			{
				return fragmentCount;
			}
		}
		public override int GetItemPosition(Java.Lang.Object @object) {
			// PositionNone makes the pager discard and recreate every page whenever
			// NotifyDataSetChanged is called.
			return PagerAdapter.PositionNone;
		}
		public override Android.Support.V4.App.Fragment GetItem(int position)
		{
			return fragments[position];
		}
	}
}

using System;

using Xamarin.Auth;

using Android.OS;
using Android.App;
using Android.Widget;
using Android.Views;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Media;
using Android.Support.V4.App;
using Android.Support.V4.View;
using Android.Util;
using System.Collections.Generic;
using Dorronex.Core;

namespace MideRo
{
	public class PhotoViewPagerFragment : BaseFragment
	{
		List<PhotoMediaItem> photos;
		int position;
		public PhotoViewPagerFragment ()
		{
		}
		/// <summary>
		/// The list is held by reference, not copied, so changes by the caller show up when the
		/// view is built.
		/// </summary>
		public static PhotoViewPagerFragment newInstance(List<PhotoMediaItem> photos, int position) 
		{
			PhotoViewPagerFragment photoViewPagerFragment = new PhotoViewPagerFragment (); 
			photoViewPagerFragment.photos = null;
			photoViewPagerFragment.photos = photos;
			photoViewPagerFragment.position = position;
			return photoViewPagerFragment; 
		}
		public override void OnDestroy()
		{
			base.OnDestroy ();
			Console.WriteLine("vierpager frag on destroy");
			// Releases the item list; a view created after this gets a pager with no pages.
			photos = null;
		}
		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) 
		{
			View photoViewPagerLayoutView = inflater.Inflate(Resource.Layout.photoviewpagerlayout, container, false);

			//setup the title bar
			RelativeLayout titleBarLayout = photoViewPagerLayoutView.FindViewById<RelativeLayout> (Resource.Id.title_bar);
			Bitmap rectTemplate = FileManager.GetTemplateBitmap ("title_bar");
			Drawable back = new BitmapDrawable (Resources, rectTemplate);
			TextView titleText = photoViewPagerLayoutView.FindViewById<TextView> (Resource.Id.titleText);
			titleText.Text = FragmentTitle;
			titleBarLayout.SetBackgroundDrawable (back);

			titleText.SetTypeface (Typeface.CreateFromAsset (Android.App.Application.Context.Assets, "Roboto-Bold.ttf"), TypefaceStyle.Normal);


			List<SinglePhotoView> fragList = new List<SinglePhotoView>();

			SinglePhotoView photoView;
			// One page fragment is built per item on every view creation, so an empty list (or none,
			// as after the system recreated this fragment) gives a pager with no pages.
			foreach (PhotoMediaItem photo in photos ?? new List<PhotoMediaItem>()) 
			{
				Console.WriteLine (" instantiating new photoviews");
				photoView = SinglePhotoView.newInstance (photo.ImageUrl);
				fragList.Add (photoView);
			}
			PhotoViewPagerAdapter adapter = null;
			// Uses this fragment's child manager, so the pages go with this fragment.
			adapter = new PhotoViewPagerAdapter(this.ChildFragmentManager, fragList);
			ViewPager viewPager = photoViewPagerLayoutView.FindViewById<ViewPager> (Resource.Id.viewPager1);
			viewPager.Adapter = adapter;
			// Position is zero-based; ViewPager clamps values outside the item range, so it should
			// stay within the list.
			viewPager.SetCurrentItem (position, true);
			viewPager.Invalidate ();
			return photoViewPagerLayoutView;
		}
	}
}

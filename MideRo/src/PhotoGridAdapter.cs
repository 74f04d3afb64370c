/*
 * Adapts a list of album media to grid cells. Each cell is a new ImageView whose thumbnail is
 * downloaded through RequestManager and faded in on the UI thread. The context must be a
 * MainActivity, because GetView casts it to one.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using Dorronex.Core;
using System.IO;
using Android.Graphics.Drawables;

namespace MideRo
{
	class PhotoGridAdapter : BaseAdapter
	{
		public List<PhotoMediaItem> items;
		private Activity context;

		public PhotoGridAdapter(Activity context, List<PhotoMediaItem> items)
		{
			this.context = context;
			this.items = items;
		}

		public override Java.Lang.Object GetItem (int position)
		{
			return null;
	    }

		public override int Count
		{
			get
			{
				return this.items.Count;
			}
		}

		public override long GetItemId (int position)
		{
			return position;
		}

		public override View GetView (int position, View convertView, ViewGroup parent)
		{
			PhotoMediaItem item = items [position];

			// A new view is created on every call because convertView is not used, so each call
			// also starts a new download.
			ImageView view = new ImageView (context);
			if (item.ThumbUrl != null)
			{
			MainActivity main = (MainActivity)context;
				view.SetBackgroundResource(Resource.Drawable.transparentimagebackground);
				Uri url = item.ThumbUrl;
				Console.WriteLine ("URL is {0}", url);
				RequestManager requestManager = RequestManager.Instance;
				DataRequest request = new DataRequest(url);
				request.RequestFinishedEventHandler += (object sender, RequestFinishedEventArgs e) => {
					if (e.Stream == null)
					{
						Console.WriteLine ("Stream is null");
						return;
					}
	
					var image = new Image(e.Stream.ToArray ());
					TransitionDrawable td = new TransitionDrawable(
						new Drawable[]{
							new ColorDrawable(Android.Graphics.Color.Transparent), 
							new BitmapDrawable(context.Resources,image.Bitmap)
						});
					// The views are changed through RunOnUiThread, and the drawable set second
					// replaces the bitmap set first.
					context.RunOnUiThread (() => {
						view.SetImageBitmap(image.Bitmap);
						view.SetImageDrawable(td);
						td.StartTransition(250);
					});
				};
				requestManager.AddRequest(request);
			}
			
			return view;
		}
	}
}

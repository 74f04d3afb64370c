/*
 * Adapts a list of CommentItem objects to a ListView. Each row shows the comment text in a tinted
 * speech balloon, the author with a Dutch short date, a reply counter over a comment icon, and an
 * author avatar. The constructor works out the subtitle text colour and loads the counter icon
 * once. GetView then inflates a row per call and, when an item has an icon URL, queues a download
 * through RequestManager whose handler fades the image in on the UI thread.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime;
using MideRo;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Dorronex.Core;
using Color = Android.Graphics.Color;

namespace MideRo
{
	class CommentListAdapter : BaseAdapter {

		/// <summary>
		/// Public and read directly by Count and GetView; GetItem returns null, so callers must
		/// index this list themselves.
		/// </summary>
		public List<CommentItem> items;
		Activity context;
		/// <summary>
		/// These view fields are overwritten on each GetView call and end up pointing at the most
		/// recently built row.
		/// </summary>
		TextView textTitle;
		TextView commentDate;
		TextView counter;
		Bitmap balloonTopBm;
		Bitmap balloonBottomBm;
		Bitmap balloonTipBm;
		Bitmap balloonBackgroundBm;
		Bitmap counterBalloon;
		Drawable balloonTipDraw;
		Drawable balloonTopDraw;
		Drawable balloonBottomDraw;
		Drawable balloonBackgroundDraw;
		Drawable counterBalloondraw;
		string color;
		Color subtitleColor;

/// <summary>
/// Used to format each row's creation date with the Dutch short date pattern "d".
/// </summary>
readonly System.Globalization.CultureInfo nl = new System.Globalization.CultureInfo("nl-NL");

		public CommentListAdapter (Activity context, List<CommentItem> items) {
			this.context = context;
			this.items = items;
			LoadBitmaps();
		}
		public override Java.Lang.Object GetItem (int position) {
			return null;
		}

		public override int Count {
			get {
				return items.Count;
			}
		}

		public override long GetItemId (int position) {
			return position;
		}

		void LoadBitmaps() {
			TextView colorview = new TextView(context);
			colorview.SetTextStyle (TextStyleType.SubTitle);
			// Reads the colour a SubTitle-styled TextView gets and turns it into an RGB string by
			// dropping the first two (alpha) hex digits, e.g. 0xFF333333 gives "FF333333" and then
			// "#333333".
			color = "#" + colorview.TextColors.DefaultColor.ToString("X").Substring(2, 6);
			subtitleColor = Android.Graphics.Color.ParseColor(color);
			counterBalloon = FileManager.GetTemplateBitmap("icon_comment_small");
			counterBalloondraw = new BitmapDrawable(Android.App.Application.Context.Resources, counterBalloon);
		}

		public override Android.Views.View GetView (int position, View convertView, ViewGroup parent) {
			var item = items[position];
			// A new row is inflated on every call, so the download handler below always writes to
			// the ImageView of its own row.
			var view = context.LayoutInflater.Inflate(Resource.Layout.CommentRow, parent, false) as LinearLayout;

			textTitle = view.FindViewById(Resource.Id.commentRow_Text) as TextView;
			textTitle.SetText (item.Text, TextView.BufferType.Normal);
			textTitle.SetTextStyle(TextStyleType.ListViewRowDetail);
			textTitle.SetTypeface (Typeface.CreateFromAsset(Android.App.Application.Context.Assets,"Roboto-Regular.ttf"),TypefaceStyle.Normal);

			balloonBackgroundDraw = null;
			balloonBackgroundDraw = context.Resources.GetDrawable(Resource.Drawable.balloonr);
			// Multiply keeps the balloon's shape and shading while tinting it with the subtitle
			// colour.
			balloonBackgroundDraw.SetColorFilter (
				new PorterDuffColorFilter (subtitleColor,
					Android.Graphics.PorterDuff.Mode.Multiply));
			textTitle.SetBackgroundDrawable (balloonBackgroundDraw);

			commentDate = view.FindViewById (Resource.Id.commentRow_Description) as TextView;
			var datestring = item.Author+" - "+item.CreationDate.ToString("d", nl);
			commentDate.SetText (datestring, TextView.BufferType.Normal);
			commentDate.SetTextStyle(TextStyleType.SubTitle);
			commentDate.SetTypeface (Typeface.CreateFromAsset(Android.App.Application.Context.Assets,"Roboto-Regular.ttf"),TypefaceStyle.Normal);

			counter = view.FindViewById (Resource.Id.commentRow_Counter) as TextView;
			counter.SetText (""+item.ReplyCount, TextView.BufferType.Normal);
			counter.SetTextStyle(TextStyleType.LabelText);
			counter.SetTypeface (Typeface.CreateFromAsset(Android.App.Application.Context.Assets,"Roboto-Regular.ttf"),TypefaceStyle.Normal);

			var counterlayout = view.FindViewById (Resource.Id.commentRow_CounterLayout) as RelativeLayout;
			counterlayout.SetBackgroundDrawable (counterBalloondraw);

			if (item.IconUrl != null) {
				// This cast needs context to be a MainActivity whenever an item has an icon URL;
				// otherwise it throws InvalidCastException.
				MainActivity main = (MainActivity)context;
				Uri url = item.IconUrl;
				System.Console.WriteLine ("URL is {0}", url);
				RequestManager manager = RequestManager.Instance;
				DataRequest request = new DataRequest (url);
				var imageIcon = view.FindViewById(Resource.Id.commentRow_Icon) as ImageView;
				request.RequestFinishedEventHandler += (sender, e) => {
					Bitmap bitmap;
					// With no data, the placeholder head image is faded in instead, so a failed
					// download still shows an avatar.
					if (e.Stream == null) {
						bitmap = Android.Graphics.BitmapFactory.DecodeResource(context.Resources, Resource.Drawable.bg_personHead);
						// The transition from transparent to the image over 250 ms makes the
						// avatar fade in once it arrives.
						TransitionDrawable td = new TransitionDrawable(new Drawable[] { new ColorDrawable(Color.Transparent),
							new BitmapDrawable (context.Resources, bitmap)});
						context.RunOnUiThread (() => {
							imageIcon.SetImageDrawable(td);
							td.StartTransition(250);
						});
							
						imageIcon.SetBackgroundResource(Resource.Drawable.bg_personHead);
					}
					else {
						var image = new Image (e.Stream.ToArray ());
						TransitionDrawable trans = new TransitionDrawable(new Drawable[] { new ColorDrawable(Color.Transparent),
							new BitmapDrawable (context.Resources, image.Bitmap)});
						context.RunOnUiThread (() => {
							imageIcon.SetImageDrawable(trans);
							trans.StartTransition(250);
						});
							
					}
				};
				manager.AddRequest (request);
			} else {
				var imageIcon = view.FindViewById(Resource.Id.commentRow_Icon) as ImageView;
				// Items without an icon URL get the placeholder head as background and no
				// download.
				imageIcon.SetBackgroundResource(Resource.Drawable.bg_personHead);
			}

			view.Invalidate ();
			return view;
		}
	}
}

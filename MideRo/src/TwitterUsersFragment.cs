/*
 * Lists the Twitter sources configured for an app module, shown as a plain tag, a #tag or an @tag,
 * and opens the tweets of the one tapped. newInstance stores only the app and module IDs, and
 * OnCreateView reads them back. OnStart calls LoadData, whose callback sets Items and a
 * TwitterUserAdapter over them. OnListItemClick uses the row position directly as an index into
 * Items and pushes a TwitterMessageListFragment onto the back stack.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Dorronex.Core;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Android.Graphics.Drawables;
using Android.Graphics;
using Android.Support.V4.App;
using System.Collections.Generic;
using System.Linq;

namespace MideRo
{
	public class TwitterUsersFragment : BaseListFragment
	{
		public NewsConfigEntity NewsConfig { get; set; }
		
		public NewsTwitterItem[] Items { get; private set; }
		
		public TwitterUsersFragment ()
		{

		}

		public static TwitterUsersFragment newInstance(int appID, int module) {
			TwitterUsersFragment fragment = new TwitterUsersFragment();
			
			Bundle args = new Bundle();
			args.PutInt("appID", appID);
			args.PutInt("formID", module);
			fragment.Arguments = args;
			return fragment;
		}
		
		public override View OnCreateView (LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			View view = inflater.Inflate (Resource.Layout.EventsListLayout, container, false);

			RelativeLayout topBar = view.FindViewById<RelativeLayout>(Resource.Id.titleBar);
			topBar.Visibility = ViewStates.Gone;
			Bundle bundle = this.Arguments;
			this.AppId = bundle.GetInt("appID");		
			this.FormId = bundle.GetInt ("formID");
			return view;
		}
		
		public override void OnStart ()
		{
			base.OnStart ();
				
			this.LoadData(this.NewsConfig);
		}
		
		private void LoadData(NewsConfigEntity newsconfig)
		{
			RequestManager manager = RequestManager.Instance;

			var url = DebugUrls.NewsTwitterUrl(this.AppId, this.FormId);
			Console.WriteLine ("[HSF] URL is {0}", url);

			var request = new EntityRequest<NewsTwitterEntity>(url);
			var validRequest = (request != null);
			
			Console.WriteLine("There is a valid request: {0}", validRequest);
			
			request.RequestFinishedEventHandler += delegate(object sender, RequestFinishedEventArgs<NewsTwitterEntity> e) {
				// A null entity leaves Items and the adapter as they were; otherwise both are
				// replaced.
				if(e.Entity == null) {
					Console.WriteLine("There is no entity");
					return;
				}
				
				
				this.Items = e.Entity.Items;

				TwitterUserAdapter adapter = new TwitterUserAdapter(this.Activity, this.Items.ToList());

				this.ListAdapter = adapter;
				
			};
			
			manager.AddRequest<NewsTwitterEntity>(request);
		}


		public override void OnListItemClick (ListView l, View v, int position, long id)
		{
			// The tapped row's background switches to the pressed template before the tweets
			// fragment replaces the match container.
			RelativeLayout relativeLayout = v.FindViewById (Resource.Id.relTopBackground) as RelativeLayout;
			Bitmap btnBitmap = Dorronex.Core.FileManager.GetTemplateBitmap("button_listpage_77px_press");
			Drawable drawable = new BitmapDrawable(this.Activity.Resources, btnBitmap);
			relativeLayout.SetBackgroundDrawable (drawable);
			
			var tx = Activity.SupportFragmentManager.BeginTransaction();
			tx.SetCustomAnimations(Android.Resource.Animation.FadeIn, Android.Resource.Animation.FadeOut, Android.Resource.Animation.FadeIn, Android.Resource.Animation.FadeOut);
			var twitmsgFrag = TwitterMessageListFragment.newInstance(this.AppId, this.FormId, this.Items [position]);
			// The transaction is added to the back stack so Back returns to this list, and
			// ExecutePendingTransactions applies it at once.
			tx.Replace (Resource.Id.match, twitmsgFrag)
				.AddToBackStack ("dorronex");

			tx.Commit ();
			Activity.SupportFragmentManager.ExecutePendingTransactions();
		}


		
	}

	class TwitterUserAdapter : BaseAdapter {
		public List<NewsTwitterItem> items;
		Activity context;

		public TwitterUserAdapter(Activity context, List<NewsTwitterItem> items) : base() {
			this.context = context;
			this.items = items;
		}
		
		public override Java.Lang.Object GetItem(int position) {
			return null;
		}
		
		public override int Count { 
			get { 
				return items.Count; 
			} 
		}
		
		public override long GetItemId(int position) {
			return position;
		}
		
		public override View GetView(int position, View convertView, ViewGroup parent) {
			var item = this.items [position];
			var view = (convertView ?? context.LayoutInflater.Inflate (Resource.Layout.TwitterUserItemLayout, parent, false)) as RelativeLayout;
			var mainLayout = view.FindViewById (Resource.Id.relTopBackground) as RelativeLayout;

			Bitmap btnBitmap = Dorronex.Core.FileManager.GetTemplateBitmap("button_listpage_77px");
			// A recycled row was bound by this method before, so its background is the
			// BitmapDrawable set below. That bitmap is recycled before a new one is set, and
			// nothing may draw it after this point.
			if (convertView != null) {
				BitmapDrawable d = mainLayout.Background as BitmapDrawable;
				d.Bitmap.Recycle ();
			}
			Drawable drawable = new BitmapDrawable(Application.Context.Resources, btnBitmap);
			mainLayout.SetBackgroundDrawable (drawable);
			
			String name = "";
			// The Username field carries a kind marker. "Username" shows the tag as it is,
			// "HashTag" adds # and "Mention" adds @. The first marker found wins, and any other
			// value leaves the name empty.
			if (item.Username.Contains ("Username")) {
				name = item.Tag;
			} else if (item.Username.Contains ("HashTag")) {
				name = "#" + item.Tag;
			} else if (item.Username.Contains ("Mention")) {
				name = "@" + item.Tag;
			}
			
			var tvName = (view.FindViewById (Resource.Id.tvName) as TextView);
			tvName.SetText (name, TextView.BufferType.Normal);
			tvName.SetTextStyle (TextStyleType.Header1);
			
			tvName.SetTypeface (Android.Graphics.Typeface.CreateFromAsset (Application.Context.Assets, "Roboto-Regular.ttf"), Android.Graphics.TypefaceStyle.Normal);
			
			var imageLayout = view.FindViewById (Resource.Id.relImageView) as RelativeLayout;
			// Rows in this list never show an image, only the arrow icon set below.
			imageLayout.Visibility = ViewStates.Gone;
			
			
			
			
			var imageIcon = view.FindViewById (Resource.Id.imgArrow) as ImageView;
			imageIcon.SetImageBitmap (Dorronex.Core.FileManager.GetTemplateBitmap("listbutton_arrow"));
			
			
			return view;
		}
		
	}

	
}

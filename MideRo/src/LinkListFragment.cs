/*
 * Lists a form's links and opens the tapped one, either in another app through a view intent or
 * inside LinksDisplayFragment. newInstance stores the app and form ids as arguments, OnCreateView
 * builds the title bar and copies them into AppId and FormId, and OnStart schedules LoadData.
 * LoadData queues a LinksEntity request. Its callback keeps the items in linkItems and sets a
 * LinksAdapter that holds them plus optional banners.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Support.V4.App;
using Android.Views;
using Android.Widget;
using Dorronex.Core;

namespace MideRo
{
	public class LinkListFragment : BaseListFragment
	{

		LinkItem[] linkItems;
		
		public LinkListFragment()
		{

		}
		
		/// <summary>
		/// The second argument is stored as the form id.
		/// </summary>
		public static LinkListFragment newInstance(int appID, int module) {
			LinkListFragment fragment = new LinkListFragment();
			Bundle args = new Bundle();
			args.PutInt("appID",appID);
			args.PutInt("formID",module);
			fragment.Arguments = args;
            return fragment;
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			View view = inflater.Inflate(Resource.Layout.page_detailview, container, false);

			RelativeLayout bg = view.FindViewById<RelativeLayout>(Resource.Id.background);
			Bitmap backgroundBitmap = FileManager.GetTemplateBitmap("title_bar");
			Drawable d = new BitmapDrawable(base.Resources, backgroundBitmap);
			
			TextView fragmentTitleView = view.FindViewById<TextView>(Resource.Id.FragmentTitleView);
			fragmentTitleView.Text = FragmentTitle;
			
			bg.SetBackgroundDrawable(d);

			fragmentTitleView.SetTypeface(Typeface.CreateFromAsset(Android.App.Application.Context.Assets, "Roboto-Bold.ttf"), TypefaceStyle.Normal);
			
			var args = this.Arguments;
			AppId = args.GetInt("appID");
			FormId = args.GetInt("formID");
			
			return view;
		}
		
		public override void OnStart()
		{
			base.OnStart ();
			
			// LoadData runs 400 ms after each start rather than at once. The ids copied in
			// OnCreateView are already set by then.
			Handler handler = new Handler ();
			handler.PostDelayed (() => {
				this.LoadData ();
			}, 400);

		}
		
		private void LoadData()
		{
			var manager = RequestManager.Instance;
			var url = DebugUrls.LinksUrl(AppId, FormId);
			Console.WriteLine("[HSF] URL is {0}", url);
			var request = new EntityRequest<LinksEntity>(url);

			bool isValid = (request != null);
			
			Console.WriteLine("There is a valid request: {0}", isValid);
			
			request.RequestFinishedEventHandler += (sender, e) => {
				if (e.Entity == null)
				{
					Console.WriteLine("There is no entity");
					return;
				}

				this.linkItems = e.Entity.Items;

				LinksAdapter adapter = new LinksAdapter();

				foreach (var item in linkItems)
				{
					adapter.addItem(item);
				}
				
				// Unlike the album list, an empty result still gets an adapter. The banner rule
				// here uses 4: under 3 entries adds one banner, and over 3 adds one only when the
				// count is not a multiple of 4. For example, 6 gives 6 % 4 = 2 and a banner, while
				// 8 gives none.
				if (adapter.Count < 3)
				{
					adapter.addBanner("");
				}
				
				if (adapter.Count > 3) {
					if (adapter.Count % 4 > 0) {

						adapter.addBanner ("");
					}
				}
				ListAdapter = adapter;
				
			};
			
			manager.AddRequest (request);

		}

		public override void OnListItemClick(ListView l, View v, int position, long id)
		{
			if (this.ListAdapter.GetItemViewType(position) == 0)
			{
				// Maps the position back to linkItems by dropping one row for every 4 positions
				// before it. For example, position 9 gives floor(9/4) = 2 and index 7. With no
				// adverts, the position is the index.
				int bannerCount = (int)Math.Floor((double)position/(double)4);
				int index = position - bannerCount;
				
				if (!Utils.hasAdverts())
				{
					index = position;
				}
				
				RelativeLayout holder = v.FindViewById(Resource.Id.ClickItem) as RelativeLayout;
				Bitmap selectedImage = FileManager.GetTemplateBitmap("button_listpage_77px_press");
				Drawable drawable = new BitmapDrawable(this.Activity.Resources, selectedImage);
				holder.SetBackgroundDrawable(drawable);
				
				FragmentTransaction transaction = Activity.SupportFragmentManager.BeginTransaction();
				transaction.SetCustomAnimations(Android.Resource.Animation.SlideInLeft, Android.Resource.Animation.SlideOutRight,
								                Android.Resource.Animation.SlideInLeft, Android.Resource.Animation.SlideOutRight);
				
				// Links whose URL contains .doc or .docx are handed to whichever app handles
				// ACTION_VIEW for that URL. All other links open in the app, with the link's name
				// as the title.
				var urlstring = linkItems[index].Url.ToString();
				if (urlstring.Contains(".docx") || urlstring.Contains(".doc")) {
					var urlLocation = Android.Net.Uri.Parse(urlstring);
					var iWeb = new Intent (Intent.ActionView, urlLocation);
					StartActivity (iWeb);
				}
				else {
					LinksDisplayFragment displayFrag = new LinksDisplayFragment(this.linkItems[index].Url.ToString());
					displayFrag.FragmentTitle = this.linkItems[index].Name;				
					
					transaction.Replace (Resource.Id.fragment_container, displayFrag).AddToBackStack ("dorronex");
					transaction.Commit ();
					this.Activity.SupportFragmentManager.ExecutePendingTransactions();
				}
			}
		}
	}
}

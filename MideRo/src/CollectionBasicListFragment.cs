/*
 * Shows a list of collection items fetched from the server, with a banner row after every third
 * item, and opens a details fragment when an item is tapped. newInstance stores the app and form
 * IDs in the arguments, and OnCreateView copies them into AppId and FormId. OnStart waits 400 ms
 * and then calls LoadData. LoadData requests the collection, fills a new CollectionListAdapter and
 * makes it the list adapter. The fetched items are also kept in collectionItems. OnListItemClick
 * maps the tapped row back to an index in that array, skipping banner rows.
 */
using System;
using System.IO;
using System.Json;
using System.Collections;
using System.Linq;
using System.Threading;

using Android.Runtime;
using Android.App;
using Android.Views;
using Android.OS;
using Android.Widget;
using Android.Content;
using Android.Util;
using Android.Graphics;
using Android.Graphics.Drawables;

using Dorronex.Core;

namespace MideRo
{
	/// <summary>
	/// Item rows show the name, an arrow and an optional thumbnail that is downloaded for each row
	/// as it is built.
	/// </summary>
	class CollectionListAdapter : BaseAdapter
	{
		private Context context;
		private const int TYPE_ITEM = 0;
		private const int TYPE_SEPARATOR = 1;
		private const int TYPE_MAX_COUNT = TYPE_SEPARATOR + 1;
		public int appID;

		private LayoutInflater mInflater;
		private int itemsAdded;

		private ArrayList mData = new ArrayList ();
		private ArrayList headers = new ArrayList ();
		private Java.Util.TreeSet mSeparatorsSet = new Java.Util.TreeSet ();

		public CollectionListAdapter ()
		{
			context = Application.Context;
			mInflater = (LayoutInflater)Application.Context.GetSystemService (Context.LayoutInflaterService);
		}

		public override Java.Lang.Object GetItem (int position)
		{

			return null;
		}

		public override int Count {
			get {
				return mData.Count;
			}
		}

		public int addedItems(){
			return itemsAdded;
		}
		public override long GetItemId (int position)
		{
			return position;
		}

		/// <summary>
		/// After each third item a banner row is appended, so items 1 to 3 take rows 0 to 2 and the
		/// banner takes row 3.
		/// </summary>
		public void addItem(Dorronex.Core.CollectionItem item) {
			//Add item
			mData.Add (item);
			itemsAdded += 1;
			NotifyDataSetChanged ();

			//Add a banner after every third item
			if (itemsAdded % 3 == 0) {
				addBanner ("");
			}
		}

		/// <summary>
		/// The empty header string only fills the row's slot, and its index marks the row as a
		/// separator.
		/// </summary>
		public void addBanner(string header){
			AppDefaultsManager manager = AppDefaultsManager.Instance;
			BannerItem banner = manager.getBanner ();

			if (banner != null) {
				mData.Add (header);
				mSeparatorsSet.Add (mData.Count - 1);
				NotifyDataSetChanged ();
			}
		}

		public override int GetItemViewType (int position)
		{
			return mSeparatorsSet.Contains (position) ? TYPE_SEPARATOR : TYPE_ITEM;
		}

		public override int ViewTypeCount {
			get {
				return TYPE_MAX_COUNT;
			}
		}

		public override View GetView (int position, View convertView, ViewGroup parent)
		{
			int type = GetItemViewType (position);

			View v = null;

			switch (type)
			{
			case TYPE_ITEM:
				CollectionItem item = mData[position] as CollectionItem;
				// A new view is inflated on every call, so each thumbnail download writes into an
				// ImageView that was created for that call.
				v = mInflater.Inflate (Resource.Layout.collections_list_item, parent, false) as RelativeLayout;

				//create and set background drawable
				RelativeLayout menuButtonContainer = v.FindViewById (Resource.Id.list_item_container) as RelativeLayout;

				Bitmap menuImage = FileManager.GetTemplateBitmap("button_listpage_77px");
				Drawable menuImageDrawable = new BitmapDrawable (Application.Context.Resources, menuImage);
				menuButtonContainer.SetBackgroundDrawable(menuImageDrawable);

				//title
				TextView itemTitle = v.FindViewById (Resource.Id.list_title) as TextView;
				itemTitle.SetText(item.Name,TextView.BufferType.Normal);
				itemTitle.SetTextStyle(TextStyleType.ListTitles);
				itemTitle.SetTypeface(Typeface.CreateFromAsset(Application.Context.Assets,"Roboto-Regular.ttf"), TypefaceStyle.Normal);
								
				//arrow
				ImageView arrowImageView = v.FindViewById (Resource.Id.list_item_arrow) as ImageView;
				arrowImageView.SetImageBitmap (FileManager.GetTemplateBitmap("listbutton_arrow"));			

				// The thumbnail is fetched only when the URL's string is longer than 6 characters;
				// otherwise the thumbnail container is hidden.
				if (item.ImageUrl != null && item.ImageUrl.ToString().Length > 6) {
					System.Uri imageUri = WidgetExtensions.OptimizedImageUri(item.ImageUrl);
					System.Console.WriteLine ("URL is {0}", imageUri);
					RequestManager manager = RequestManager.Instance;
					DataRequest request = new DataRequest (imageUri);
					var imageIcon = v.FindViewById (Resource.Id.list_item_thumb_image) as ImageView;
					
					// If the download returns no stream, the ImageView keeps whatever it already
					// showed.
					request.RequestFinishedEventHandler += (sender, e) => {						
						if (e.Stream == null) {
							Console.WriteLine("Stream is null");
							return;
						}
						
						Image image = new Image (e.Stream.ToArray ());
						
						// Fades from a transparent layer to the downloaded bitmap.
						TransitionDrawable td = new TransitionDrawable(new Drawable[]{
							new ColorDrawable(Android.Graphics.Color.Transparent),
							new BitmapDrawable(context.Resources, image.Bitmap)
						});

						// View changes are posted to the application's synchronization context,
						// not made directly in the request callback.
						Application.SynchronizationContext.Post (_ => {
							imageIcon.SetImageDrawable(td);
							td.StartTransition(250);
						}, null);
					};
					
					manager.AddRequest (request); } else {
					var thumb =  v.FindViewById (Resource.Id.list_item_thumb_container) as RelativeLayout;
					thumb.Visibility = ViewStates.Gone;
				}
				break;
			case TYPE_SEPARATOR:
				v = mInflater.Inflate (Resource.Layout.basic_textsection, parent, false) as LinearLayout;
				
				var line = v.FindViewById (Resource.Id.line_top) as ImageView;
				
				Bitmap divider = FileManager.GetTemplateBitmap("horizontal_line");
				Drawable dividerImageDrawable = new BitmapDrawable (Application.Context.Resources, divider);
				line.SetBackgroundDrawable(dividerImageDrawable);
				
				break;
			}
			return v;
	
		}
	}

	public class CollectionBasicListFragment : BaseListFragment
	{
		/// <summary>
		/// Set when the load finishes; OnListItemClick indexes into it, so taps before then find it
		/// unset.
		/// </summary>
		Dorronex.Core.CollectionItem[] collectionItems;

		public CollectionBasicListFragment ()
		{

		}
	
		/// <summary>
		/// The IDs travel in the arguments bundle, so OnCreateView can read them back.
		/// </summary>
		public static CollectionBasicListFragment newInstance (int appID, int formID)
		{
			CollectionBasicListFragment f = new CollectionBasicListFragment ();
			Bundle args = new Bundle ();
			args.PutInt ("appID", appID);
			args.PutInt ("formID", formID);
			f.Arguments = args;
			return f;
		}

		public override void OnCreate (Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);
		}
		
		public override View OnCreateView (LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			View root = inflater.Inflate (Resource.Layout.base_list_fragment, container, false);
			//Set title bar
			var titleBar = root.FindViewById<RelativeLayout> (Resource.Id.title_container);
			Bitmap titleBarImg = FileManager.GetTemplateBitmap("title_bar");
			Drawable titleBarDrawable = new BitmapDrawable (Resources, titleBarImg);
			
			TextView title = root.FindViewById<TextView> (Resource.Id.title_text);
			title.Text = FragmentTitle;
			
			titleBar.SetBackgroundDrawable(titleBarDrawable);
			
			title.SetTypeface(Typeface.CreateFromAsset(Application.Context.Assets,"Roboto-Bold.ttf"), TypefaceStyle.Normal);
			
			// The fragment must be created through newInstance; with no arguments set, the bundle
			// here is null.
			Bundle bundle = this.Arguments;

			int appID = bundle.GetInt("appID");
			int formID = bundle.GetInt("formID");

			AppId = appID;
			FormId = formID;


			return root;
		}

		public override void OnStart ()
		{
			base.OnStart ();
		
			Handler handler = new Handler();
			// LoadData runs 400 ms after each start, so each restart of the fragment fetches the
			// collection again.
			handler.PostDelayed(() => { LoadData ();}, 400);
		}

		private void LoadData()
		{
			RequestManager manager = RequestManager.Instance;
			
			System.Uri formURI = DebugUrls.CollectionBasicUrl (AppId, FormId);
			System.Console.WriteLine ("[HSF] URL is {0}", formURI);
			var request = new EntityRequest<CollectionEntity>(formURI);
			bool valid = !(request == null);
			
			System.Console.WriteLine ("There is a valid request: {0}", valid);
			
			// Runs once the request completes; a null entity leaves the list as it was.
			request.RequestFinishedEventHandler += (sender, e) => {				
				if (e.Entity == null) {
					Console.WriteLine("There is no entity");
					return;
				}
				
				CollectionEntity collectionEnt = e.Entity;
				collectionItems = collectionEnt.Items;

				// A new adapter is built on each load, so the row and banner counts start from
				// zero.
				CollectionListAdapter collectionListAdapter = new CollectionListAdapter ();

				foreach(Dorronex.Core.CollectionItem item in collectionItems) {
					collectionListAdapter.addItem(item);
				}
				
				// With fewer than three rows in total (for example two items and no banner), a
				// single banner is added at the end.
				if (collectionListAdapter.Count < 3) {
					collectionListAdapter.addBanner("");
				}
				
				// With more than three items and a count that is not a multiple of three, a
				// trailing banner follows the last group. For example, with 5 items the rows are
				// items, banner, items, banner.
				if(collectionListAdapter.addedItems() > 3 && collectionListAdapter.addedItems() > 3 && (collectionListAdapter.addedItems() % 3) > 0){
					collectionListAdapter.addBanner("");
				}
				
				ListAdapter = collectionListAdapter;
			};
			
			manager.AddRequest<CollectionEntity>(request);

			AppDefaultsManager defaultsManager = AppDefaultsManager.Instance;

			if(defaultsManager.AppDefaults != null) {
				Console.WriteLine("Niet null");
			}
		}


		public override void OnListItemClick (ListView l, View v, int position, long id)
		{				
			// Only item rows (type 0) react, and banner rows are ignored.
			if(ListAdapter.GetItemViewType(position) == 0) {

				// Each group of four rows holds three items and one banner, so one row is
				// subtracted per group. For example, position 5 gives floor(5/4) = 1 and index 4,
				// the fifth item.
				int arrayPos = (int)Math.Floor(position / (double)4);
				int dividedPosition = position - arrayPos;

				// Without adverts no banner rows are assumed, so the row position is the array
				// index.
				if(!Utils.hasAdverts()){
					dividedPosition = position;
				}

				var menuButtonContainer = v.FindViewById (Resource.Id.list_item_container) as RelativeLayout;

				// Shows the pressed background on the tapped row while the details fragment opens.
				Bitmap menuImage = FileManager.GetTemplateBitmap("button_listpage_77px_press");
				Drawable menuImageDrawable = new BitmapDrawable (Resources, menuImage);
				menuButtonContainer.SetBackgroundDrawable(menuImageDrawable);

					var transaction = this.Activity.SupportFragmentManager.BeginTransaction ();

					transaction.SetCustomAnimations (Android.Resource.Animation.SlideInLeft, Android.Resource.Animation.SlideOutRight, Android.Resource.Animation.SlideInLeft, Android.Resource.Animation.SlideOutRight);
						// Replace whatever is in the fragment_container view with this fragment,
					// and add the transaction to the back stack so the user can navigate back
					
				CollectionItem collectionItem = collectionItems[dividedPosition];

				// The details fragment gets the same IDs and the chosen item, and inherits this
				// fragment's title.
				CollectionBasicDetailsFragment collectionFragment = CollectionBasicDetailsFragment.newInstance (AppId, FormId, collectionItem);
				
				collectionFragment.FragmentTitle = FragmentTitle;
				// Adding to the back stack lets Back return to this list.
				transaction.Replace (Resource.Id.parent_content, collectionFragment).AddToBackStack("dorronex");
				
					// Commit the transaction
					transaction.Commit();

				// Runs the committed replacement at once instead of waiting for the next cycle of
				// the main thread.
				this.Activity.SupportFragmentManager.ExecutePendingTransactions();
				}

			}
			
	}
}

/*
 * Shows the details of one chosen collection item in a fragment. newInstance puts the app, form
 * and collection ids into the arguments and keeps the item on the instance, and OnCreateView reads
 * the ids back and sets up a title bar and four hidden buttons. Each OnStart issues a request for
 * a DiscographyDetailsEntity, and its answer feeds LoadGeneralMediaDisplay, which builds or reuses
 * a media display, reveals one button per detail item, attaches handlers and loads a header or
 * icon image. DisplaySpecificData then writes an item's title and description, and the buttons
 * either switch items or swap in a comments list.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Graphics;
using Android.Graphics.Drawables;
using Dorronex.Core;

namespace MideRo
{
	public class CollectionBasicDetailsFragment : BaseFragment
	{
		
		/// <summary>
		/// Set only by newInstance and not stored in the arguments bundle, so it can be null; the
		/// image fallback below checks for that.
		/// </summary>
		public CollectionItem CollectionItem { get; set; } 

		/// <summary>
		/// Null until a request finishes with an entity; a later answer with no entity leaves the
		/// earlier value in place.
		/// </summary>
		public DiscographyDetailsEntity DiscDetails { get; private set; }


		/// <summary>
		/// Item i drives Buttons[i], and the touch handlers for buttons 0 to 2 read items 0 to 2.
		/// </summary>
		private DiscographyDetailItem[] DiscDetailsItems;
		/// <summary>
		/// Three category tabs at indexes 0 to 2 and the comments button at 3.
		/// </summary>
		private Button[] Buttons;

		/// <summary>
		/// The same normal and pressed drawable objects are shared by all four buttons and swapped
		/// to mark the selected one.
		/// </summary>
		private BitmapDrawable buttonBack;
		private BitmapDrawable buttonBackPressed;

		private LinearLayout buttonBar;

		/// <summary>
		/// The album id from the arguments, used to build the detail request URL.
		/// </summary>
		private int collectionID;

		public CollectionBasicDetailsFragment () { }

		/// <summary>
		/// chosen must be non-null, since its AlbumId is read into the bundle under the key
		/// collectionID.
		/// </summary>
		public static CollectionBasicDetailsFragment newInstance (int appID, int module, CollectionItem chosen)
		{
			CollectionBasicDetailsFragment f = new CollectionBasicDetailsFragment ();

			Bundle args = new Bundle ();
			args.PutInt ("appID", appID);
			args.PutInt ("formID", module);
			args.PutInt ("collectionID", chosen.AlbumId);

			f.CollectionItem = chosen;

			f.Arguments = args;

			return f;
		}

		public override View OnCreateView (LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			// attachToRoot is false so the fragment manager, not the inflater, adds the view to
			// the container.
			View v = inflater.Inflate (Resource.Layout.CollectionBasicDetailsFragmentLayout, container, false);

			RelativeLayout titleBar = v.FindViewById<RelativeLayout> (Resource.Id.collection_basic_details_title_bar);

			Bitmap phoneTitleBack = FileManager.GetTemplateBitmap ("title_bar");
			Drawable backImage = new BitmapDrawable (Resources, phoneTitleBack);

			TextView phoneTitleText = v.FindViewById<TextView> (Resource.Id.collection_basic_details_title_text);
			phoneTitleText.Text = FragmentTitle;

			titleBar.SetBackgroundDrawable (backImage);
			phoneTitleText.SetTypeface (Typeface.CreateFromAsset (Application.Context.Assets, "Roboto-Bold.ttf"), Android.Graphics.TypefaceStyle.Normal);


			buttonBar = v.FindViewById<LinearLayout> (Resource.Id.collection_basic_details_category_button_bar);

			//Set up default button
			Bitmap buttonBackBmp = FileManager.GetTemplateBitmap ("button_medium");
			buttonBack = new BitmapDrawable (Resources, buttonBackBmp);

			Bitmap buttonBackPressedBmp = FileManager.GetTemplateBitmap ("button_medium_press");
			buttonBackPressed = new BitmapDrawable (Resources, buttonBackPressedBmp);

			// All buttons start hidden with the normal background; LoadGeneralMediaDisplay reveals
			// only those that have items.
			Buttons = new Button[4];

			Buttons[0] = v.FindViewById (Resource.Id.catrgory_1) as Button;
			Buttons[1] = v.FindViewById (Resource.Id.catrgory_2) as Button;
			Buttons[2] = v.FindViewById (Resource.Id.catrgory_3) as Button;
			Buttons[3] = v.FindViewById (Resource.Id.comments_button) as Button;

			for (int i = 0; i < Buttons.Length; i++) {
				Buttons[i].SetBackgroundDrawable (buttonBack);
				Buttons[i].Visibility = ViewStates.Gone;
			}

			// AppId and FormId are read back here from the bundle because LoadData builds its URL
			// from them.
			Bundle data = this.Arguments;
			AppId = data.GetInt ("appID");
			FormId = data.GetInt ("formID");
			collectionID = data.GetInt ("collectionID");

			return v;		
		}

		/// <summary>
		/// Runs on every start, so each return to this fragment issues a fresh request and a fresh
		/// display pass.
		/// </summary>
		public override void OnStart ()
		{
			base.OnStart ();
			LoadData ();
		}

		private void LoadData ()
		{
			RequestManager requestManager = RequestManager.Instance;
			// The detail URL is built from the app id, form id and collection id read in
			// OnCreateView.
			Uri url = DebugUrls.DiscographyDetailUrl (AppId, FormId, collectionID);
			System.Console.WriteLine ("[HSF] URL is {0}", url);
			var dataRequest = new EntityRequest<DiscographyDetailsEntity> (url);

			var requestIsValid = (dataRequest != null);

			System.Console.WriteLine ("There is a valid request: {0}", requestIsValid);

			// The handler stores the entity and items before drawing, since
			// LoadGeneralMediaDisplay and the button handlers read those fields.
			dataRequest.RequestFinishedEventHandler += delegate (object sender, RequestFinishedEventArgs<DiscographyDetailsEntity> e) {
				// A view that is gone (screen left or on the back stack) gets no late answer.
				if (View == null) return;
				if (e.Entity == null) {
					System.Console.WriteLine ("There is no entity");
					return;
				}
				DiscDetails = e.Entity;
				DiscDetailsItems = e.Entity.Items;
				LoadGeneralMediaDisplay ();
			};
			// Only queues the request; all further work happens in the handler above when the
			// answer arrives.
			requestManager.AddRequest (dataRequest);
		}


		/// <summary>
		/// Builds the media area from DiscDetailsItems, which must hold at least one item since
		/// item 0 is read without a length check.
		/// </summary>
		private void LoadGeneralMediaDisplay ()
		{
			View generalMediaDisplay;
			
			// The id 12345 marks the inflated display so later passes find it in the activity;
			// newDisplay is true only on the first pass and gates every handler attachment below.
			bool newDisplay = Activity.FindViewById(12345) == null;
			if (newDisplay) {
				LayoutInflater inflater = (LayoutInflater)Activity.GetSystemService (Context.LayoutInflaterService);
				RelativeLayout detailsLayout = Activity.FindViewById (Resource.Id.collection_basic_details_layout) as RelativeLayout;
				generalMediaDisplay = inflater.Inflate(Resource.Layout.GeneralProductMediaDisplayLayout, detailsLayout, false);
				generalMediaDisplay.Id = 12345;
				detailsLayout.AddView (generalMediaDisplay);
			}
			else {
				generalMediaDisplay = Activity.FindViewById(12345);
				generalMediaDisplay.Visibility = ViewStates.Visible;
			}

			// The bar shows for two or more items, or for a single item with comments enabled so
			// the comments button has a place; one item without comments hides the whole bar.
			if (DiscDetailsItems.Length > 1 || ((DiscDetailsItems.Length == 1) && (DiscDetailsItems[0].CommentsEnabled))) {

				// An item index past the four buttons throws IndexOutOfRangeException, which is
				// logged while the loop goes on.
				for (int i = 0; i < DiscDetailsItems.Length; i++) {

					try {
						Buttons[i].Visibility = ViewStates.Visible;
						Buttons[i].Text = DiscDetailsItems[i].TabTitle ?? "";
						Buttons[i].SetTextStyle (TextStyleType.UltraLight);
						Buttons[i].SetTextSize (Android.Util.ComplexUnitType.Sp, 16);
						Buttons[i].SetTypeface (Typeface.CreateFromAsset (Application.Context.Assets, "Roboto-Bold.ttf"), Android.Graphics.TypefaceStyle.Normal);
					} catch (IndexOutOfRangeException e) {
						System.Console.WriteLine ("ERROR: " + e.StackTrace);
					}
				}
			} else {
				buttonBar.Visibility = ViewStates.Gone;
			}

			// Button 0 starts pressed because item 0 is the one shown at the end of this method.
			Buttons[0].SetBackgroundDrawable (buttonBackPressed);
			// A view loaded again (OnStart) keeps its handlers, so they are attached once per display.
			if (newDisplay) Buttons[0].Touch += delegate(object sender, View.TouchEventArgs e) {
				foreach (Button b in Buttons) {
					b.SetBackgroundDrawable (buttonBack);
				}
				Buttons[0].SetBackgroundDrawable (buttonBackPressed);
				DisplaySpecificData(DiscDetailsItems[0]);
			};

			if (newDisplay) Buttons[1].Touch += delegate(object sender, View.TouchEventArgs e) {
				foreach (Button b in Buttons) {
					b.SetBackgroundDrawable (buttonBack);
				}
				Buttons[1].SetBackgroundDrawable (buttonBackPressed);
				DisplaySpecificData(DiscDetailsItems[1]);
			};

			if (newDisplay) Buttons[2].Touch += delegate(object sender, View.TouchEventArgs e) {
				foreach (Button b in Buttons) {
					b.SetBackgroundDrawable (buttonBack);
				}
				Buttons[2].SetBackgroundDrawable (buttonBackPressed);
				DisplaySpecificData(DiscDetailsItems[2]);
			};


			// Whether comments are offered is decided from item 0 alone.
			if ((DiscDetailsItems.Length >= 1) && (DiscDetailsItems[0].CommentsEnabled)) {
				Buttons[3].Text = "Reacties";
				Buttons[3].SetTextStyle (TextStyleType.UltraLight);
				Buttons[3].SetTextSize (Android.Util.ComplexUnitType.Sp, 16);
				Buttons[3].Visibility = ViewStates.Visible;
				Buttons[3].SetTypeface (Typeface.CreateFromAsset (Application.Context.Assets, "Roboto-Bold.ttf"), Android.Graphics.TypefaceStyle.Normal);
				// Hides the media display, marks the comments button and replaces the details
				// layout with a comments list tagged "comment"; ExecutePendingTransactions runs
				// the swap at once instead of on a later loop pass.
				if (newDisplay) Buttons[3].Click += delegate (object sender, EventArgs e) {

					LinearLayout mediaDisplay = Activity.FindViewById(12345) as LinearLayout;
					mediaDisplay.Visibility = ViewStates.Invisible;

					foreach (Button b in Buttons) {
						b.SetBackgroundDrawable (buttonBack);
					}
					Buttons[3].SetBackgroundDrawable (buttonBackPressed);

					// Concatenating with an empty string turns the identifier into the string the
					// comments list takes.
					CommentsListFragment commentsFragment = CommentsListFragment.newInstance (AppId, FormId, DiscDetailsItems[0].Identifier+"");
					Android.Support.V4.App.FragmentTransaction ft = Activity.SupportFragmentManager.BeginTransaction();
					ft.SetCustomAnimations (Android.Resource.Animation.SlideInLeft, 
					                                         Android.Resource.Animation.SlideOutRight, Android.Resource.Animation.SlideInLeft, Android.Resource.Animation.SlideOutRight); 
					ft.Replace(Resource.Id.collection_basic_details_layout, commentsFragment, "comment");
					ft.Commit();
					Activity.SupportFragmentManager.ExecutePendingTransactions();
				};
			}


			//Product Header Image View
			Button headerFullSizeButton = generalMediaDisplay.FindViewById (Resource.Id.header_button) as Button;
			// Without a header URL the layout uses the buy button and a small icon image; with one
			// it hides the bar and icon and shows the full-size header.
			if (DiscDetailsItems[0].HeaderUrl == null) {
				System.Console.WriteLine ("Starting with Buy Button");
				headerFullSizeButton.Visibility = ViewStates.Gone;

				Button buyButton = generalMediaDisplay.FindViewById (Resource.Id.buy_button) as Button;
				
				if (DiscDetailsItems[0].BuyUrl != null) {
					
					Bitmap buyButtonBacking = FileManager.GetTemplateBitmap ("button_buy_small");
					BitmapDrawable buyButtonBackingDrawable = new BitmapDrawable (Resources, buyButtonBacking);
					buyButton.Visibility = ViewStates.Visible;
					buyButton.SetBackgroundDrawable (buyButtonBackingDrawable);
					buyButton.Text = "web";
					buyButton.SetTextStyle (TextStyleType.UltraLight);
					buyButton.SetTypeface (Typeface.CreateFromAsset (Application.Context.Assets, "Roboto-Bold.ttf"), Android.Graphics.TypefaceStyle.Normal);
					buyButton.SetTextSize (Android.Util.ComplexUnitType.Sp, 16);
					// The link view opens in the base container and is added to the back stack, so
					// the back key returns here.
					if (newDisplay) buyButton.Click += delegate (object sender, EventArgs e) {
						Android.Support.V4.App.FragmentTransaction ft = Activity.SupportFragmentManager.BeginTransaction();
						ft.SetCustomAnimations(Android.Resource.Animation.SlideInLeft, Android.Resource.Animation.SlideOutRight, Android.Resource.Animation.SlideInLeft, 
						                       Android.Resource.Animation.SlideOutRight);
						LinksDisplayFragment frag = new LinksDisplayFragment(DiscDetailsItems[0].BuyUrl+"");
						frag.FragmentTitle = FragmentTitle;
						ft.Replace(Resource.Id.fragment_container_base, frag).AddToBackStack("dorronex");
						ft.Commit();
						Activity.SupportFragmentManager.ExecutePendingTransactions();
					};
				}
				else {
					buyButton.Visibility = ViewStates.Gone;
				}
				Uri imageUrl;

				// If building the optimized URI throws, the raw ImageUrl is used, or null when
				// there is no CollectionItem, which leads to the no-image branch.
				try {
					imageUrl = CollectionItem.ImageUrl.OptimizedImageUri ();
				} catch (Exception e) {
					Console.WriteLine (e.StackTrace);
					imageUrl = CollectionItem == null ? null : CollectionItem.ImageUrl;
				}

				if (imageUrl != null) {

					System.Console.WriteLine ("URL is {0}", imageUrl);
					RequestManager requestManager = RequestManager.Instance;
					var dataRequest = new DataRequest (imageUrl);
					ImageView imageIcon = generalMediaDisplay.FindViewById (Resource.Id.product_header_image_icon) as ImageView;
					// Decodes the stream and fades from transparent to the bitmap over 250 ms; the
					// view change is run on the UI thread through RunOnUiThread.
					dataRequest.RequestFinishedEventHandler += delegate (object sender, RequestFinishedEventArgs e) {
						if (View == null) return;
						if (e.Stream == null) {
							System.Console.WriteLine ("Stream is null");
							return;
						}
						var image = new Image (e.Stream.ToArray ());

						TransitionDrawable td = new TransitionDrawable (new Drawable [] {
							new ColorDrawable (Android.Graphics.Color.Transparent),
							new BitmapDrawable (Resources, ((BitmapDrawable)image).Bitmap)
						});
						
						Activity.RunOnUiThread(() => {
							imageIcon.SetImageDrawable (td);
							td.StartTransition(250);
						});
					};
					requestManager.AddRequest (dataRequest);


					// Sizes the icon to 35 percent of the screen width, e.g. 1080 px wide gives
					// 378 px, with an 8 dp left margin and 5 dp on the other sides; posted so it
					// runs later through the view's queue.
					Action setIconImage = delegate {
						ImageView icon = Activity.FindViewById (Resource.Id.product_header_image_icon) as ImageView;
						int widthToUse = (int)(Resources.DisplayMetrics.WidthPixels * 0.35);
						LinearLayout.LayoutParams param = new LinearLayout.LayoutParams (widthToUse, LinearLayout.LayoutParams.MatchParent);
						int leftMarginInPixels = ConvertDpToPixels (8);
						param.SetMargins (leftMarginInPixels, ConvertDpToPixels (5), ConvertDpToPixels (5), ConvertDpToPixels (5));
						icon.LayoutParameters = param;
					};
					imageIcon.Post (setIconImage);
				} else {
					// With no image the icon area is removed and the title gets an 8 dp left
					// padding so it does not touch the edge.
					View iconLayout = generalMediaDisplay.FindViewById (Resource.Id.product_header_icon_layout);
					iconLayout.Visibility = ViewStates.Gone;
					TextView productHeaderTextView = generalMediaDisplay.FindViewById(Resource.Id.product_detail_type_text) as TextView;
					int pixels = ConvertDpToPixels(8);
					productHeaderTextView.SetPadding(pixels, ConvertDpToPixels(0), ConvertDpToPixels(0), ConvertDpToPixels(0));
				}
	
			} else {
				LinearLayout horizontalBar = generalMediaDisplay.FindViewById (Resource.Id.horizontal_line_layout) as LinearLayout;
				LinearLayout iconLayout = generalMediaDisplay.FindViewById (Resource.Id.product_header_icon_layout) as LinearLayout;

				horizontalBar.Visibility = ViewStates.Gone;
				iconLayout.Visibility = ViewStates.Gone;
				RequestManager requestManager = RequestManager.Instance;
				// The optimized header URI is computed twice, once for the request and once for
				// the log line.
				var dataRequest = new DataRequest (DiscDetailsItems[0].HeaderUrl.OptimizedImageUri ());
				System.Console.WriteLine ("URL is {0}", DiscDetailsItems[0].HeaderUrl.OptimizedImageUri ());
				ImageView headerImage = generalMediaDisplay.FindViewById (Resource.Id.header_full_size_image) as ImageView;
				headerImage.Visibility = ViewStates.Visible;
				// Same fade-in as the icon image, but applied to the full-size header image view.
				dataRequest.RequestFinishedEventHandler += delegate (object sender, RequestFinishedEventArgs e) {

					if (View == null) return;
					if (e.Stream == null) {
						System.Console.WriteLine ("Stream is null");
						return;
					}

					var image = new Image (e.Stream.ToArray ());

					TransitionDrawable td = new TransitionDrawable (new Drawable [] {
						new ColorDrawable (Android.Graphics.Color.Transparent),
						new BitmapDrawable (Resources, ((BitmapDrawable)image).Bitmap)
					});
					
					Activity.RunOnUiThread(() => {
						headerImage.SetImageDrawable (td);
						td.StartTransition(250);
					});
				};
				requestManager.AddRequest (dataRequest);

			}


			// The line image is set on each pass, then item 0 is shown as the default selection.
			ImageView horizontalLineToSet = generalMediaDisplay.FindViewById (Resource.Id.product_media_vertical_bar) as ImageView;
			Bitmap horizontalLine = FileManager.GetTemplateBitmap ("horizontal_line");
			Drawable verticalLineDrawable = new BitmapDrawable (Activity.Resources, horizontalLine);
			horizontalLineToSet.SetBackgroundDrawable (verticalLineDrawable);
			DisplaySpecificData (DiscDetailsItems [0]);
		}

		/// <summary>
		/// Converts dp to pixels by multiplying by screen density, e.g. 8 dp
		/// at density 2.0 gives 16 px; the result is truncated toward zero.
		/// </summary>
		private int ConvertDpToPixels(float dpValue)
		{
			return (int)(dpValue*Resources.DisplayMetrics.Density);
		}

		/// <summary>
		/// Removes any open comments list, inflates the media display again if it is missing from
		/// the activity, and writes the item's track title and description; views are found through
		/// the activity, so the first match in the whole activity is used.
		/// </summary>
		private void DisplaySpecificData (DiscographyDetailItem item)
		{

			Android.Support.V4.App.Fragment fragment = Activity.SupportFragmentManager.FindFragmentByTag("comment");
			if (fragment != null) {
				Android.Support.V4.App.FragmentTransaction ft = Activity.SupportFragmentManager.BeginTransaction();
				ft.Remove(fragment);
				ft.Commit();
				Activity.SupportFragmentManager.ExecutePendingTransactions();
			}

			View generalMediaDisplay;
			
			// The display can be missing here after the comments list has replaced the contents of
			// the details layout.
			if (Activity.FindViewById(12345) == null) {
				LayoutInflater inflater = (LayoutInflater)Activity.GetSystemService (Context.LayoutInflaterService);
				RelativeLayout detailsLayout = Activity.FindViewById (Resource.Id.collection_basic_details_layout) as RelativeLayout;
				generalMediaDisplay = inflater.Inflate(Resource.Layout.GeneralProductMediaDisplayLayout, detailsLayout, false);
				generalMediaDisplay.Id = 12345;
				detailsLayout.AddView (generalMediaDisplay);
			}
			else {
				generalMediaDisplay = Activity.FindViewById(12345);
				generalMediaDisplay.Visibility = ViewStates.Visible;
			}

			TextView productHeaderTextView = Activity.FindViewById(Resource.Id.product_detail_type_text) as TextView;
			productHeaderTextView.SetText (item.TrackTitle, TextView.BufferType.Normal);
			productHeaderTextView.SetTextStyle (TextStyleType.Light);
			productHeaderTextView.SetTypeface (Typeface.CreateFromAsset (Activity.Assets, "Roboto-Regular.ttf"), Android.Graphics.TypefaceStyle.Normal);

			TextView productDescription = Activity.FindViewById(Resource.Id.product_detail_display_text) as TextView;
			productDescription.SetText (item.Description, TextView.BufferType.Normal);
			productDescription.SetTextStyle (TextStyleType.ExtraLight);
			// Link color is set to the normal text color so links in the description look like the
			// rest of the text.
			productDescription.SetLinkTextColor (productDescription.TextColors);
			productDescription.SetTypeface (Typeface.CreateFromAsset (Activity.Assets, "Roboto-Regular.ttf"), Android.Graphics.TypefaceStyle.Normal);
		}
	}
}

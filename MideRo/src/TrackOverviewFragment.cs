using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Json;
using System.Text;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Widget;
using Android.Graphics;
using Android.Graphics.Drawables;

using Dorronex.Core;
using Android.Support.V4.App;
using Android.Support.V4.View;
using Android.Net;

namespace MideRo
{
	/// <summary>
	/// Track detail screen with up to three info tabs, a comments tab and a buy button. The tabs
	/// are driven by the loaded DetailsEntity items.
	/// </summary>
	public class TrackOverviewFragment : BaseFragment
	{
		public MusicMediaItem MediaItem { get; set; }
		public MusicMediaDetailsEntity DetailsEntity { get; private set; }
		private Button button1;
		private Button button2;
		private Button button3;
		private Button button4;

		private int mediaID;

		private BitmapDrawable buttonBackD;
		private BitmapDrawable buttonBackPressed;

		private Button[] Buttons;
		private String buyURL;
		private System.Uri savedImageUri;
		private int shownPosition;

		public TrackOverviewFragment (){

		}

		/// <summary>
		/// The buy URL is stored only when it is longer than five characters. LoadMediaDisplay
		/// repeats the same length check before it shows the buy button.
		/// </summary>
		public static TrackOverviewFragment newInstance (int appID, int module, MusicMediaItem mediaItem)
		{

			var fragment = new TrackOverviewFragment ();
			Bundle args = new Bundle();
			args.PutInt("appID", appID);
			args.PutInt("formID", module);
			args.PutInt ("mediaID", mediaItem.MediaId);

			if (mediaItem.BuyUrlAlternative != null && mediaItem.BuyUrlAlternative.ToString ().Length > 5) {
				args.PutString ("buyurl", mediaItem.BuyUrlAlternative.ToString ());
			}
			
			fragment.Arguments = args;
			return fragment;

		}

		public override View OnCreateView (LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{

			var view = inflater.Inflate(Resource.Layout.frag_track_overview, container, false);

			var titleBar = view.FindViewById<RelativeLayout>(Resource.Id.titleLayout);
			var titleBarBitmap = FileManager.GetTemplateBitmap ("title_bar");
			var titleBarBackground = new BitmapDrawable (Resources, titleBarBitmap);
			var title = view.FindViewById<TextView> (Resource.Id.tx_titleBar);
			title.Text = FragmentTitle;

			titleBar.SetBackgroundDrawable (titleBarBackground);

			title.SetTypeface (Typeface.CreateFromAsset (Android.App.Application.Context.Assets, "Roboto-Bold.ttf"), Android.Graphics.TypefaceStyle.Normal);

            //borders for 'pressed' and 'non-pressed' button
			var buttonBitmapNotPressed = FileManager.GetTemplateBitmap ("button_medium");
			buttonBackD = new BitmapDrawable (Resources, buttonBitmapNotPressed);
			var buttonBitmapPressed = FileManager.GetTemplateBitmap ("button_medium_press");
			buttonBackPressed = new BitmapDrawable (Resources, buttonBitmapPressed);

			//first button
			button1 = view.FindViewById (Resource.Id.tabButtonPage1) as Button;
			button2 = view.FindViewById (Resource.Id.tabButtonPage2) as Button;
			button3 = view.FindViewById (Resource.Id.tabButtonPage3) as Button;
			button4 = view.FindViewById (Resource.Id.tabButtonPage4) as Button;
			// Keeps all four buttons in tab order, so a click handler can reset every background
			// and then mark only its own button as pressed.
			Buttons = new Button[4];
			Buttons [0] = button1;
			Buttons [1] = button2;
			Buttons [2] = button3;
			Buttons [3] = button4;

			button1.SetBackgroundDrawable(buttonBackD);
			button2.SetBackgroundDrawable(buttonBackD);
			button3.SetBackgroundDrawable(buttonBackD);
			button4.SetBackgroundDrawable(buttonBackD);
			//button 4 is reacties
			button4.Click += (object sender, EventArgs e) => {
			// Hides the shared media display that LoadMediaDisplay tagged with id 12345, so the
			// comments list shows in its place in the same container; before it is loaded the tap does nothing.
			var musicDisplayLayout = this.Activity.FindViewById(12345) as LinearLayout;
				if (musicDisplayLayout == null) return;
				musicDisplayLayout.Visibility = ViewStates.Invisible;
					var fragment = CommentsListFragment.newInstance(this.AppId,this.FormId, mediaID.ToString() ?? "");
					fragment.FragmentTitle = "Reacties";
					Android.Support.V4.App.FragmentTransaction transaction = Activity.SupportFragmentManager.BeginTransaction();
					transaction.SetCustomAnimations(Android.Resource.Animation.SlideInLeft, Android.Resource.Animation.SlideOutRight, Android.Resource.Animation.SlideInLeft, Android.Resource.Animation.SlideOutRight);
					transaction.Replace(Resource.Id.commentContainer, fragment,"comment");
					transaction.Commit();
					// Runs the replace at once, so a later lookup of the "comment" tag finds this
					// fragment.
					Activity.SupportFragmentManager.ExecutePendingTransactions();
			};

			//here we get the arguments that contain the appid, formid, media id and buy url
			Bundle arguments = Arguments;
			// The arguments are read after the click handlers are attached. This is fine because
			// the handlers only read these fields when clicked.
			AppId = arguments.GetInt ("appID");
			FormId = arguments.GetInt("formID");
			mediaID = arguments.GetInt ("mediaID");
			buyURL = arguments.GetString ("buyurl");

			return view;
		}

		public override void OnStart ()
		{
			base.OnStart ();
			// Runs on every start. Each load adds another set of click handlers to the tab
			// buttons, so one click can run its handler more than once.
			LoadData ();
		}

		void LoadData ()
		{
			var requestManager = RequestManager.Instance;
			var url = DebugUrls.MusicMediaDetailsUrl (AppId,FormId,mediaID);
			//getting the data

			System.Console.WriteLine(string.Format("[HSF] URL is {0}", url));

			var request = new EntityRequest<MusicMediaDetailsEntity> (url);

			var valid = request != null;
			Console.WriteLine ("There is a valid request: {0}", valid);

			//when entity is loaded
			request.RequestFinishedEventHandler += (sender, e) => {
							
				// A view that is gone (screen left or on the back stack) gets no late answer.
				if (View == null) return;

				// On a failed load the buttons keep their default look and no tab is displayed.
				if (e.Entity == null) {
					Console.WriteLine ("There is no entity");
					return;
				}
				DetailsEntity = e.Entity;


				// Items[0] must exist from here on. Comment visibility and the first tab both
				// depend on it.
				Console.WriteLine ("Desc: " + DetailsEntity.Items [0].CommentsEnabled);

				//set buttons text
				if (DetailsEntity.Items [0].TabTitle != null) {
					button1.Text = DetailsEntity.Items [0].TabTitle ?? "";
					button1.SetTextStyle (TextStyleType.SmallButton);
					button1.SetTextSize (ComplexUnitType.Dip, 16);
					button1.SetTypeface (Typeface.CreateFromAsset (Android.App.Application.Context.Assets, "Roboto-Bold.ttf"), Android.Graphics.TypefaceStyle.Normal);
				} else {
					//default is info
					button1.Text = "Info";
					button1.SetTextStyle (TextStyleType.SmallButton);
					button1.SetTextSize (ComplexUnitType.Dip, 16);
					button1.SetTypeface (Typeface.CreateFromAsset (Android.App.Application.Context.Assets, "Roboto-Bold.ttf"), Android.Graphics.TypefaceStyle.Normal);
				}

				// Tab 1 is shown as selected because LoadMediaDisplay(0) runs at the end of this
				// handler.
				Buttons [0].SetBackgroundDrawable (buttonBackPressed);
				//button for tab 1
				button1.Click += (object clickSender, EventArgs ex) => {
					LoadMediaDisplay(0);
					foreach (Button button in Buttons) {
						button.SetBackgroundDrawable(buttonBackD);
					}

					Buttons [0].SetBackgroundDrawable (buttonBackPressed);
				};



				// Tabs 2 and 3 show only when their item exists and has a title. Their click
				// handlers are attached even when the button is hidden.
				if (DetailsEntity.Items.Length > 1 && DetailsEntity.Items [1].TabTitle != null) {
					button2.Text = DetailsEntity.Items [1].TabTitle ?? "";
					button2.SetTextStyle(TextStyleType.SmallButton);
					button2.SetTextSize (ComplexUnitType.Dip, 16);
					button2.SetTypeface (Typeface.CreateFromAsset (Android.App.Application.Context.Assets, "Roboto-Bold.ttf"), Android.Graphics.TypefaceStyle.Normal);
				} else {
					button2.Visibility = ViewStates.Gone;
				}

				//button for tab 2
				button2.Click += (object clickSender, EventArgs ex) => {
					LoadMediaDisplay(1);
					foreach (Button button in Buttons) {
						button.SetBackgroundDrawable(buttonBackD);
					}
					Buttons [1].SetBackgroundDrawable (buttonBackPressed);
				};

				if(DetailsEntity.Items.Length > 2 && DetailsEntity.Items[2].TabTitle != null){
					button3.Text = DetailsEntity.Items[2].TabTitle ?? "";
					button3.SetTextStyle(TextStyleType.SmallButton);
					button3.SetTextSize (ComplexUnitType.Dip, 16);
					button3.SetTypeface (Typeface.CreateFromAsset (Android.App.Application.Context.Assets, "Roboto-Bold.ttf"), Android.Graphics.TypefaceStyle.Normal);
				} else {
					button3.Visibility = ViewStates.Gone;
				}

				//button for tab 3
				button3.Click += (object clickSender, EventArgs ex) => {
					LoadMediaDisplay(2);
					foreach (Button button in Buttons) {
						button.SetBackgroundDrawable(buttonBackD);
					}
					Buttons [2].SetBackgroundDrawable (buttonBackPressed);
				};

				// Whether comments are enabled is read only from the first item.
				if( DetailsEntity.Items[0].CommentsEnabled){
						button4.Text = "Reacties";
						button4.SetTextStyle(TextStyleType.SmallButton);
						button4.SetTextSize (ComplexUnitType.Dip, 16);
						button4.SetTypeface (Typeface.CreateFromAsset (Android.App.Application.Context.Assets, "Roboto-Bold.ttf"), Android.Graphics.TypefaceStyle.Normal);
				}else{
					button4.Visibility = ViewStates.Gone;
				}
				
				//button for tab 4
				button4.Click += (object clickSender, EventArgs ex) => {
					foreach (Button button in Buttons) {
						button.SetBackgroundDrawable(buttonBackD);
					}
					Buttons [3].SetBackgroundDrawable (buttonBackPressed);
				};

				//load in correct tab for media display
				LoadMediaDisplay(0);
				
				//if there is only one item causes the tab buttons to disappear
				if (DetailsEntity.Items.Length == 1) {
					button1.Visibility = ViewStates.Gone;
					var buttonLayout = this.Activity.FindViewById<LinearLayout> (Resource.Id.buttonLayout);
					buttonLayout.Visibility = ViewStates.Gone;
				}

			};

			requestManager.AddRequest (request);
		}
		
		//converts the position to a tab, sets in the information for a media piece
		void LoadMediaDisplay (int position)
		{
				//if there is a detail fragment then it will be placed over this tab till removed
                //the comments list fragment is removed (if it exists) so that when switching tabs the list is removed
                var commentList = Activity.SupportFragmentManager.FindFragmentByTag("comment");

				// Removes the comments list before a tab switch. Otherwise it would stay over the
				// newly shown media display.
				if (commentList != null) {

					var transaction = Activity.SupportFragmentManager.BeginTransaction ();
					transaction.Remove (commentList);
					transaction.Commit ();
					Activity.SupportFragmentManager.ExecutePendingTransactions ();

				}
				
				View musicDisplay;
				LayoutInflater inflater = (LayoutInflater)Activity.GetSystemService(Context.LayoutInflaterService);
				//if there is no view yet we create one, otherwise the existing one is reused
				bool newDisplay = this.Activity.FindViewById (12345) == null;
				if (newDisplay) {
					
					var layout = this.Activity.FindViewById (Resource.Id.commentContainer) as RelativeLayout;


					musicDisplay = inflater.Inflate(Resource.Layout.ListItemMusicMediaDisplay, layout , false);
					// The fixed id 12345 lets later calls and the comments button find this same
					// view, so it is created only once per container.
					musicDisplay.Id = 12345;
					layout.AddView (musicDisplay);
				} else {
					musicDisplay = this.Activity.FindViewById (12345);
					musicDisplay.Visibility = ViewStates.Visible;
				}


				Console.WriteLine ("Starting with Title");
				// sets the title
				var txttitle = musicDisplay.FindViewById (Resource.Id.mediaTitle) as TextView;
				txttitle.SetText(DetailsEntity.Items[position].TrackTitle, TextView.BufferType.Normal);
				txttitle.SetTextStyle (TextStyleType.Title2);
				txttitle.SetTypeface (Typeface.CreateFromAsset (Activity.Assets, "Roboto-Regular.ttf"), Android.Graphics.TypefaceStyle.Normal);

				Console.WriteLine ("Starting with Description");
				//sets the description
				var description = musicDisplay.FindViewById(Resource.Id.description) as TextView;
				description.SetText (DetailsEntity.Items[position].Description, TextView.BufferType.Normal);
				description.SetTextStyle (TextStyleType.MediumButton);
				description.SetLinkTextColor (description.TextColors);
				description.SetTypeface (Typeface.CreateFromAsset (Activity.Assets, "Roboto-Regular.ttf"), Android.Graphics.TypefaceStyle.Normal);
	


				Console.WriteLine("Starting with Play Button");
				//setting play button
				var playButton = musicDisplay.FindViewById (Resource.Id.mediaPlayButton) as Button;
				var playButtonBitmap = FileManager.GetTemplateBitmap("button_play");
				var buttonPlayBack = new BitmapDrawable(Resources,playButtonBitmap);
				playButton.SetBackgroundDrawable (buttonPlayBack);
				shownPosition = position;
				// The reused display keeps its play handler, which plays the shown tab's track.
				if (newDisplay) playButton.Click += (sender, e) => {
					var item = DetailsEntity.Items [shownPosition];
					if (! item.PlayEnabled || item.TrackUrl == null) return;
					// Play is ignored while a track plays, so the service is stopped first.
					Activity.StartService (new Intent (StreamingBackgroundService.ActionStop));
					new Handler ().PostDelayed (() => {
						Intent iPlay = new Intent (StreamingBackgroundService.ActionPlay);
						iPlay.PutExtra ("url", item.TrackUrl.ToString ());
						Activity.StartService (iPlay);
					}, 500);
				};

				Console.WriteLine("Starting with Buy Button");
				//buy button
			var buyButton = musicDisplay.FindViewById (Resource.Id.mediaBuyButton) as Button;

			if ( buyURL != null && buyURL.Length > 5) {

				var buyButtonBitmap = FileManager.GetTemplateBitmap ("button_small");
				var buttonBuyBack = new BitmapDrawable (Resources, buyButtonBitmap);
				buyButton.SetBackgroundDrawable (buttonBuyBack);
				buyButton.SetTextStyle (TextStyleType.SmallButton);
				buyButton.SetTypeface (Typeface.CreateFromAsset (Android.App.Application.Context.Assets, "Roboto-Bold.ttf"), Android.Graphics.TypefaceStyle.Normal);
				buyButton.SetTextSize (ComplexUnitType.Dip, 16);

				// The reused display keeps its buy handler, so it is attached only once.
				if (newDisplay) buyButton.Click += (sender, e) => {

					Android.Support.V4.App.FragmentTransaction transaction = Activity.SupportFragmentManager.BeginTransaction();
					transaction.SetCustomAnimations(Android.Resource.Animation.SlideInLeft, Android.Resource.Animation.SlideOutRight, Android.Resource.Animation.SlideInLeft, Android.Resource.Animation.SlideOutRight);
					LinksDisplayFragment fragment = new LinksDisplayFragment(buyURL);
					fragment.FragmentTitle = FragmentTitle;
					transaction.Replace (Resource.Id.fragmentContainer, fragment).AddToBackStack ("dorronex");
					transaction.Commit ();
					Activity.SupportFragmentManager.ExecutePendingTransactions ();
				};
			} else {
				buyButton.Visibility = ViewStates.Gone;
			}

				Console.WriteLine("Starting with Album art");
				//setting image

				//loading the image and setting it 
                var uri = DetailsEntity.Items[position].ImageUrl == null ? null : WidgetExtensions.OptimizedImageUri(DetailsEntity.Items[position].ImageUrl);
				// Fetches the image again only for a new display or when the optimized URI changes.
				// Going back to a tab with the same art keeps the image that is already shown.
				if (uri != null && (newDisplay || savedImageUri == null || ! savedImageUri.ToString().Equals(uri.ToString(),StringComparison.Ordinal))) {
				
					
					savedImageUri = uri;
					Console.WriteLine(string.Format("URL is {0}", uri));

					var imageIcon = musicDisplay.FindViewById(Resource.Id.mediaImage) as ImageView;

					var requestManager = RequestManager.Instance;

					var request = new DataRequest (uri);

					request.RequestFinishedEventHandler += (sender, e) => {

							if (View == null) return;
							if (e.Stream == null) {
							Console.WriteLine("Stream is null");
								return;
							}

							var image = new Dorronex.Core.Image (e.Stream.ToArray ());

							//changes from transparent to new image transitions for fade in effect
							TransitionDrawable td = new TransitionDrawable(new Drawable[] {
							new ColorDrawable(Android.Graphics.Color.Transparent),
							new BitmapDrawable(Resources,image.Bitmap),
						});

							// The request may finish off the UI thread, so the drawable is set
							// through RunOnUiThread. The 250 ms transition fades in from
							// transparent.
							this.Activity.RunOnUiThread (() =>  {
								imageIcon.SetImageDrawable (td);
								td.StartTransition (250);
							});

						};

				requestManager.AddRequest (request);


				Action layoutUIupdate = () => {
					// The image takes 35% of the screen width. For example, on a 1080 px screen it
					// is 378 px wide.
					int imageWidth = (int)(Resources.DisplayMetrics.WidthPixels *  0.35);
					var layoutParams = new LinearLayout.LayoutParams(imageWidth,LinearLayout.LayoutParams.MatchParent);
					int padding = ConvertDpToPixels (8);
					
					layoutParams.SetMargins(padding,ConvertDpToPixels(5),ConvertDpToPixels(5),ConvertDpToPixels(5));
					
					imageIcon.LayoutParameters = layoutParams;
				};			

				// The layout change is posted so it applies after the current layout pass of the
				// image view.
				imageIcon.Post(layoutUIupdate);
				}


				//sets the line on top of the page

				var horizontalLine = musicDisplay.FindViewById (Resource.Id.linkLine1) as ImageView;

				var horizontalLineBitmap = FileManager.GetTemplateBitmap("horizontal_line");
				var horizontalLineBack = new BitmapDrawable(Resources,horizontalLineBitmap);
				horizontalLine.SetBackgroundDrawable (horizontalLineBack);
				

		}

		/// <summary>
		/// This multiplies by density, so the value goes from dp to pixels. For
		/// example, 8 at density 2.0 gives 16 px.
		/// </summary>
		int ConvertDpToPixels(float dpValue)
		{
			return (int)((dpValue) * Resources.DisplayMetrics.Density);
		}
	}
}

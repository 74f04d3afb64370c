/*
 * Fills a screen of event details from the AgendaEventEntity in AgendaEntity, which must be set
 * before the fragment starts. Each OnStart finds the views through the Activity, writes the text
 * fields and reformats the start date, then loads the event image in the background with a
 * fade-in. It then sets up the ticket and route buttons. The ticket button opens a dialog whose
 * handlers either show the event website in another fragment or open the dialer. setUpLocation
 * fills loc from the stored coordinates or from a Geocoder lookup.
 */
using System;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.App;
using Android.Support.V4.View;
using Android.Views;
using Android.Widget;
using Android.Content.Res;

using Dorronex.Core;
using Android.Support.V4.Content;
using Android.Graphics;
using Android.Graphics.Drawables;

using Android.Net;
using Android.Telephony;

using Android.Gms.Maps;
using Android.Gms.Maps.Model;
using Android.Locations;

namespace MideRo
{
	public class AgendaEventInfoFragment : BaseFragment
	{
		#region Properties

		/// <summary>
		/// Read by every setup method and click handler without a null check, so it must be
		/// assigned before OnStart.
		/// </summary>
		public AgendaEventEntity AgendaEntity {
			get;
			set;
		}

		public int eventID {
			get;
			private set;
		}

		LatLng loc;
		#endregion

		#region Init
		public AgendaEventInfoFragment()
		{

		}		

		public static AgendaEventInfoFragment newInstance()
		{
			return new AgendaEventInfoFragment();
		}

		public override Android.Views.View OnCreateView (Android.Views.LayoutInflater inflater, Android.Views.ViewGroup container, Android.OS.Bundle savedInstanceState)
		{
			Android.Views.View view = inflater.Inflate (Resource.Layout.AgendaEventInfo, container, false);

			return view;
		}

		/// <summary>
		/// Views are looked up through Activity.FindViewById rather than the fragment's own view,
		/// so setup runs here, once the inflated layout is part of the activity's hierarchy.
		/// </summary>
		public override void OnStart ()
		{
			base.OnStart ();

			SetTextView ();

			setEventImage ();

			SetButtons ();
		}
		#endregion


		#region Handles

		void SetTextView()
		{
			TextView txtvDescription = Activity.FindViewById<TextView> (Resource.Id.txtvDescription);
			txtvDescription.Text = AgendaEntity.Description;
			txtvDescription.SetTextStyle (TextStyleType.TextBodyContent);
			txtvDescription.SetLinkTextColor (txtvDescription.TextColors);
			txtvDescription.SetTypeface (Typeface.CreateFromAsset (Activity.Assets, "Roboto-Regular.ttf"), TypefaceStyle.Normal);

			TextView txtvAddress = Activity.FindViewById<TextView> (Resource.Id.txtvAddress);
			txtvAddress.Text = AgendaEntity.Address;
			txtvAddress.SetTextStyle (TextStyleType.TextBodyContent);
			txtvAddress.SetTypeface (Typeface.CreateFromAsset (Activity.Assets, "Roboto-Regular.ttf"), TypefaceStyle.Normal);

			TextView txtvCity = Activity.FindViewById<TextView> (Resource.Id.txtvCity);
			txtvCity.Text = AgendaEntity.City;
			txtvCity.SetTextStyle (TextStyleType.TextBodyContent);
			txtvCity.SetTypeface (Typeface.CreateFromAsset (Activity.Assets, "Roboto-Regular.ttf"), TypefaceStyle.Normal);

			TextView txtvName = Activity.FindViewById<TextView> (Resource.Id.txtvName);
			txtvName.Text = AgendaEntity.Name;
			txtvName.SetTextStyle (TextStyleType.Headline);
			txtvName.SetTextSize(Android.Util.ComplexUnitType.Dip, 18);
			txtvName.SetTypeface (Typeface.CreateFromAsset (Activity.Assets, "Roboto-Regular.ttf"), TypefaceStyle.Normal);

			TextView txtvDate = Activity.FindViewById<TextView> (Resource.Id.txtvDate);

			// StartDate must match this pattern exactly under the invariant culture; if parsing
			// fails, date keeps DateTime's default value and that is what gets shown.
			string inputFormat = "MMM d, yyyy - HH:mm";
			DateTime date;
			DateTime.TryParseExact (AgendaEntity.StartDate, inputFormat, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out date);

			// Gives a two-digit day, the Dutch month abbreviation and the year on one line, then
			// "Start: " and the 24-hour time on a second line.
			txtvDate.Text = date.ToString("dd MMM, yyyy", new System.Globalization.CultureInfo("nl-NL")) + "\nStart: " + date.ToString("HH:mm");

			txtvDate.SetTextStyle (TextStyleType.TextBodyContent);
			txtvDate.SetTypeface (Typeface.CreateFromAsset (Activity.Assets, "Roboto-Regular.ttf"), TypefaceStyle.Normal);
		}

		void setEventImage()
		{
			var imageIcon = Activity.FindViewById (Resource.Id.imageView2) as ImageView;

			if (AgendaEntity.ImageUrl != null) {

				System.Uri uri;
				// Only URLs containing "dorronex" are passed through
				// WidgetExtensions.OptimizedImageUri; any other URL is requested as it is.
				if (AgendaEntity.ImageUrl.ToString ().Contains ("dorronex")) {
					uri = WidgetExtensions.OptimizedImageUri (AgendaEntity.ImageUrl);

				} else {
					uri = AgendaEntity.ImageUrl;
				}

				Console.WriteLine ("URL is {0}", uri);

				RequestManager manager = RequestManager.Instance;

				DataRequest request = new DataRequest (uri);
				// Runs when the request finishes; view changes are marshalled to the UI thread
				// below. A fragment detached in the meantime has no Activity and shows nothing.
				request.RequestFinishedEventHandler += (sender, e) => {

					if (Activity == null) return;

					if (e.Stream == null) {
						Console.WriteLine ("Stream is null");
						return;
					}

					var image = new Image (e.Stream.ToArray ());

					// Cross-fades from transparent to the downloaded bitmap, so the image fades in
					// over 250 ms instead of appearing all at once.
					TransitionDrawable td = new TransitionDrawable (
						new Drawable[] { 
					new ColorDrawable (Android.Graphics.Color.Transparent), 
					new BitmapDrawable(this.Resources, ((BitmapDrawable)image).Bitmap)});

					Activity.RunOnUiThread (() => {						
						imageIcon.SetImageDrawable (td);
						td.StartTransition (250);
					});


				};

				manager.AddRequest (request);

				// Makes the image 31% of the screen width with full parent height, so a
				// 1080-pixel-wide screen gives 334 pixels (334.8 truncated). Posting it queues the
				// change on the view's message queue rather than applying it straight away.
				Action changeSize = () => {
					int size = (int)(Resources.DisplayMetrics.WidthPixels * 0.31);
					var parms = new LinearLayout.LayoutParams (size, LinearLayout.LayoutParams.MatchParent);
					imageIcon.LayoutParameters = parms;
				};
				imageIcon.Post (changeSize);


			} else {
				// Without an image URL, the whole image area is hidden and no request is made.
				var imageLayout = Activity.FindViewById (Resource.Id.imageLayout) as LinearLayout;
				imageLayout.Visibility = ViewStates.Gone;
			}

			// The separator line gets its template bitmap whether or not there is an event image.
			var imageSeperator = Activity.FindViewById (Resource.Id.imageView1) as ImageView;
			var lineBitmap = FileManager.GetTemplateBitmap ("horizontal_line");
			Drawable d = new BitmapDrawable (Resources, lineBitmap);
			imageSeperator.SetBackgroundDrawable (d);
		
		}

		int ConvertDpToPixels(float dpValue)
		{
			// Multiplies by density, so this turns dp into pixels: 10 at density 2.0 gives 20.
			return (int) ((dpValue) * Resources.DisplayMetrics.Density);
		}

		void SetButtons()
		{
			var bgImage = FileManager.GetTemplateBitmap ("button_small");
			Drawable d = new BitmapDrawable (Resources, bgImage);


			var buyButton = Activity.FindViewById (Resource.Id.btnBuy) as Button;
			buyButton.SetBackgroundDrawable (d);
			buyButton.SetTextStyle (TextStyleType.ButtonDialog);
			buyButton.SetTypeface (Typeface.CreateFromAsset (global::Android.App.Application.Context.Assets, "Roboto-Bold.ttf"), TypefaceStyle.Normal);
			buyButton.SetTextSize (Android.Util.ComplexUnitType.Dip, 16);
			buyButton.Text = "Ticket";

			var context = Activity;

			var ticketsButton = Activity.FindViewById<Button> (Resource.Id.btnBuy);

			// OnStart runs again on the same views when the app comes back, so the click handlers
			// are attached once per view.
			bool newView = buttonsView != View;
			buttonsView = View;

			// && binds tighter than ||, so the button is hidden when there is no phone number and
			// the website URL is null or renders as an empty string.
			if (AgendaEntity.WebsiteUrl == null && AgendaEntity.PhoneNumber.Length == 0 || (AgendaEntity.PhoneNumber.Length == 0 && AgendaEntity.WebsiteUrl.ToString().Length == 0)) {

				ticketsButton.Visibility = ViewStates.Gone;

			} else if (newView) {

				ticketsButton.Click += (object sender, EventArgs e) => {
					dlgAlert = new AlertDialog.Builder (context).Create ();
					dlgAlert.SetTitle("Koop tickets via:");

					// Website goes in the first (positive) dialog slot and phone in the second
					// (negative) slot. A one-character phone number adds no phone option, so the
					// dialog can end up with only one button.
					if(AgendaEntity.WebsiteUrl != null ){
						dlgAlert.SetButton("Website", handleSiteButton);
					}
						
					if (AgendaEntity.PhoneNumber != null && AgendaEntity.PhoneNumber.Length > 1) {
						dlgAlert.SetButton2("Telefoon", handleTelephoneButton);
					}
					dlgAlert.Show();
				};
			}

			var routeButton = Activity.FindViewById (Resource.Id.btnRoute) as Button;
			// Shown when either the address or the city is non-empty; otherwise the route button
			// is hidden.
			if(AgendaEntity.Address.Length > 0 || AgendaEntity.City.Length > 0) {
				
				routeButton.Text = "Route";
				routeButton.SetBackgroundDrawable (d);
				routeButton.SetTextStyle (TextStyleType.ButtonDialog);
				routeButton.SetTypeface (Typeface.CreateFromAsset (global::Android.App.Application.Context.Assets, "Roboto-Bold.ttf"), TypefaceStyle.Normal);
				routeButton.SetTextSize (Android.Util.ComplexUnitType.Dip, 16);

				if (newView) routeButton.Click += (object sender, EventArgs e) =>  {

					// Joins address and city with "+" and swaps spaces for "+". An address "Main
					// Street 1" in city "Old Town" gives the query "Main+Street+1+Old+Town".
					var formattedAddress = AgendaEntity.Address + "+" + AgendaEntity.City;
					formattedAddress = formattedAddress.Replace (" ", "+");
					var url = "geo:0,0?q=" + formattedAddress;
					var geoUri = Android.Net.Uri.Parse (url);
					var mapIntent = new Intent (Intent.ActionView, geoUri);

					// Tries the Google Maps activity by class name first. If it is not installed,
					// any app that handles the geo URI is tried, and if none exists a toast asks
					// the user to install a maps app.
					mapIntent.SetClassName ("com.google.android.apps.maps", "com.google.android.maps.MapsActivity");
					try {
						StartActivity (mapIntent);
					} catch (Android.Content.ActivityNotFoundException) {
						try {
							Intent unrestrictedIntent = new Intent (Intent.ActionView, Android.Net.Uri.Parse (url));

							StartActivity (unrestrictedIntent);
						} catch (Android.Content.ActivityNotFoundException) {
							Toast.MakeText (this.Activity, "Kan locatie niet tonen. Installeer een kaartenapplicatie zoals Google Maps.", ToastLength.Long).Show ();                     
						}
					}
				};
			}else{
				routeButton.Visibility = ViewStates.Gone;
			}


		}

		/// <summary>
		/// Acts only when the address has more than four characters and the city more than one. A
		/// stored latitude of zero or below counts as missing, so the Geocoder is asked for one
		/// match and the first result is used.
		/// </summary>
		async void setUpLocation(){
			if(AgendaEntity.Address.Length > 4 && AgendaEntity.City.Length > 1){

				if(AgendaEntity.GeoLocation.Value.Latitude <= 0){
					Geocoder geocoder = new Geocoder (Activity);
					var adresses = await geocoder.GetFromLocationNameAsync ("Amsterdam", 1);
					var list = adresses;
					loc = new LatLng (list [0].Latitude, list [0].Longitude);
				}else{
					loc = new LatLng (AgendaEntity.GeoLocation.Value.Latitude, AgendaEntity.GeoLocation.Value.Longitude);
				}
			}
		}

		/// <summary>
		/// Holds whichever dialog was shown last; the dialog handlers below dismiss through this
		/// field.
		/// </summary>
		AlertDialog dlgAlert;
		View buttonsView;
		/// <summary>
		/// Swaps the content frame for a LinksDisplayFragment showing the website, adds it to the
		/// back stack so Back returns here, and runs the transaction at once before closing the
		/// dialog.
		/// </summary>
		void handleSiteButton(Object sender, DialogClickEventArgs e)
		{
			Android.Support.V4.App.FragmentTransaction transaction = Activity.SupportFragmentManager.BeginTransaction ();

			transaction.SetCustomAnimations(global::Android.Resource.Animation.SlideInLeft, global::Android.Resource.Animation.SlideOutRight, global::Android.Resource.Animation.SlideInLeft, global::Android.Resource.Animation.SlideOutRight);

			var fragment = new LinksDisplayFragment (AgendaEntity.WebsiteUrl.ToString());
			fragment.FragmentTitle = AgendaEntity.Name;
			transaction.Replace (Resource.Id.content_frame, fragment).AddToBackStack ("dorronex");

			transaction.Commit ();
			Activity.SupportFragmentManager.ExecutePendingTransactions ();
			dlgAlert.Dismiss();
		}

		void handleTelephoneButton(Object sender, DialogClickEventArgs e)
		{
			var telephonyManager = ((TelephonyManager)((Context)this.Activity).GetSystemService(Context.TelephonyService));

			// Devices with no phone radio get an explanatory dialog. This replaces dlgAlert, so
			// its OK button dismisses the new dialog.
			if (telephonyManager.PhoneType == PhoneType.None) {
				dlgAlert =  new AlertDialog.Builder(this.Activity).Create();
				dlgAlert.SetTitle("Bellen niet mogelijk");
				dlgAlert.SetMessage("U kunt geen telefoongesprekken plegen met dit toestel.");
				dlgAlert.SetButton("OK",(s, ex) =>
				{
					dlgAlert.Dismiss();
				});
				dlgAlert.Show();
			}
			else if (telephonyManager.PhoneType == PhoneType.Gsm || telephonyManager.PhoneType == PhoneType.Cdma) {
				// ActionDial opens the dialer with the number filled in and leaves placing the
				// call to the user. Phone types other than None, GSM and CDMA fall through with no
				// action.
				var callIntent = new Intent();
				callIntent.SetAction(Intent.ActionDial);
				callIntent.SetData(Android.Net.Uri.Parse("tel:" + AgendaEntity.PhoneNumber));
				StartActivity(callIntent);
				dlgAlert.Dismiss();
			}
		}

		#endregion


	}
}

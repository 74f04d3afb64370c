using System;
using System.Net;
using System.IO;

using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Graphics;
using Android.Content;
using Android.Graphics.Drawables;
using Android.Util;

using Dorronex.Core;

using Android.Support.V4.App;
using System.Json;

namespace MideRo
{
	/// <summary>
	/// This is the fragment used as the container for the agenda subviews.
	/// </summary>
	public class AgendaOverviewFragment : BaseFragment
	{
		private Button[] Buttons;
		private BitmapDrawable buttonBack, buttonBackPressed;
		private bool showingFuture;
		private LinearLayout buttonBar;
		private JsonValue headerjson = JsonValue.Parse ("{\"name\":\"header\", \"id\":\"0\",\"datecompute\":\"2000-01-01T00:00:00\"}"); 
		public AgendaOverviewFragment()
			: base()
		{
		}

		public static AgendaOverviewFragment newInstance(int appID, int module) 
		{
			AgendaOverviewFragment f = new AgendaOverviewFragment();
			
			Bundle args = new Bundle();
			args.PutInt("appID", appID);
			args.PutInt ("formID", module);
			f.Arguments = args;
			
			return f;
		}

		public override View OnCreateView(Android.Views.LayoutInflater inflater, Android.Views.ViewGroup container, Android.OS.Bundle savedInstanceState) 
		{
			View v = inflater.Inflate(Resource.Layout.agenda_fragment, container, false);

			RelativeLayout titleBar = v.FindViewById<RelativeLayout> (Resource.Id.agenda_title_bar);

			var backgroundIm = FileManager.GetTemplateBitmap ("title_bar");
			Drawable d = new BitmapDrawable (Resources, backgroundIm);

			var text = v.FindViewById<TextView>(Resource.Id.agenda_title_text);
			text.Text = FragmentTitle;

			titleBar.SetBackgroundDrawable (d);
			text.SetTypeface (Typeface.CreateFromAsset (Android.App.Application.Context.Assets, "Roboto-Bold.ttf"), Android.Graphics.TypefaceStyle.Normal);

			Bundle args = this.Arguments;
			AppId = args.GetInt("appID");
			FormId = args.GetInt ("formID");

			buttonBar = v.FindViewById<LinearLayout>(Resource.Id.button_bar);
			var buttonBitmap = FileManager.GetTemplateBitmap ("button_medium");
			buttonBack = new BitmapDrawable (Resources, buttonBitmap);
			var buttonPressedBitmap = FileManager.GetTemplateBitmap ("button_medium_press");
			buttonBackPressed = new BitmapDrawable (Resources, buttonPressedBitmap);

			// Four button slots exist in the layout. Only the first two are ever shown; all of
			// them start hidden.
			Buttons = new Button[4];
			Buttons [0] = v.FindViewById (Resource.Id.button1) as Button;
			Buttons [1] = v.FindViewById (Resource.Id.button2) as Button;
			Buttons [2] = v.FindViewById (Resource.Id.button3) as Button;
			Buttons [3] = v.FindViewById (Resource.Id.button4) as Button;

			for (int i = 0; i < Buttons.Length; ++i)
			{
				Buttons[i].SetBackgroundDrawable(buttonBack);	
				Buttons[i].Visibility = ViewStates.Gone;
			}
		
			return v;
		}

		public override void OnStart()
		{
			base.OnStart ();
			var handler = new Handler ();
			// The agenda is set up 400 ms after start instead of at once. isFutureEnabled and
			// isPastEnabled make blocking HTTP calls, so initAgenda runs them on a pool thread.
			handler.PostDelayed (() => {
				initAgenda();
			}, 400);
		}

		/// <summary>
		/// Starts the agende and determines whether to the past or future fragments.
		/// </summary>
		private async void initAgenda()
		{
			// The rest goes on here on the main thread; a network error leaves both parts off, as
			// a disabled agenda, and a fragment left in the meantime loads nothing.
			bool fut = false, past = false;
			try {
				fut = await System.Threading.Tasks.Task.Run (() => isFutureEnabled ());
				past = await System.Threading.Tasks.Task.Run (() => isPastEnabled ());
			} catch (WebException) {
			}
			if (Activity == null) return;
			Console.WriteLine ("future enabled is {0} and pastenabled is {1}", fut, past);
			// When only one part is enabled, the button bar is hidden and that part is shown
			// directly. When neither is enabled, nothing is loaded and the buttons stay hidden.
			if (fut == false && past == true) {
				buttonBar.Visibility = ViewStates.Gone;
				LoadAgendaFragment(AgendaType.Past);
			}
			else if (fut == true && past == false)
			{
				buttonBar.Visibility = ViewStates.Gone;
				LoadAgendaFragment(AgendaType.Future);
			} 
			else if (fut == true && past == true)
			{
				// When both parts are enabled, two of the four buttons are shown. The first one
				// starts out pressed, because the future list is loaded first.
				Buttons[0].Visibility = ViewStates.Visible;
				Buttons[0].Text = "Huidig";
				Buttons[0].SetTextStyle(TextStyleType.Button);
				Buttons[0].SetTypeface (Typeface.CreateFromAsset (Android.App.Application.Context.Assets, "Roboto-Bold.ttf"), Android.Graphics.TypefaceStyle.Normal);
				Buttons[0].SetTextSize(ComplexUnitType.Sp, 16);
				Buttons[0].SetBackgroundDrawable(buttonBackPressed);

				Buttons[1].Visibility = ViewStates.Visible;
				Buttons[1].Text = "Verleden";
				Buttons[1].SetTextStyle(TextStyleType.Button);
				Buttons[1].SetTextSize(ComplexUnitType.Sp, 16);
				Buttons[1].SetTypeface (Typeface.CreateFromAsset (Android.App.Application.Context.Assets, "Roboto-Bold.ttf"), Android.Graphics.TypefaceStyle.Normal);

				// Touch fires on every touch event, not only on a click. The showingFuture check
				// stops the list from being reloaded while it is already showing.
				Buttons[0].Touch += (sender, e) => {
					if (showingFuture == false) {
						foreach (Button b in Buttons) {
							b.SetBackgroundDrawable (buttonBack);	
						}
						Buttons [0].SetBackgroundDrawable (buttonBackPressed);
						LoadAgendaFragment(AgendaType.Future);
					}
				};
				
				Buttons[1].Touch += (sender, e) => {
					if (showingFuture == true) {
						foreach (Button b in Buttons) {
							b.SetBackgroundDrawable (buttonBack);	
						}
						Buttons [1].SetBackgroundDrawable (buttonBackPressed);
						LoadAgendaFragment(AgendaType.Past);
					}
				};
				LoadAgendaFragment(AgendaType.Future);
			}
		}

		/// <summary>
		/// This method instantiantes the appropriate setting for the Agenda.
		/// The type determines whether this is the past fragment or the future fragment.
		/// </summary>
		/// <param name="type">Type.</param>
		private void LoadAgendaFragment(AgendaType type)
		{
			// showingFuture must be set before the list fragment is created, because it is passed
			// on as that fragment's Future argument.
			if (type == AgendaType.Future) {
				showingFuture = true;
			} else {
				showingFuture = false;
			}
			Android.Support.V4.App.FragmentTransaction ft = Activity.SupportFragmentManager.BeginTransaction();
			ft.SetCustomAnimations (Android.Resource.Animation.FadeIn, Android.Resource.Animation.FadeOut, Android.Resource.Animation.FadeIn, Android.Resource.Animation.FadeOut);
			var fragment = AgendaListFragment.newInstance (AppId, FormId, showingFuture);
			fragment.FragmentTitle = FragmentTitle;
			// Replace discards the previous list fragment. It is not added to the back stack, so
			// switching between views does not pile up history.
			ft.Replace (Resource.Id.agenda_fragment_container, fragment);
			ft.Commit ();
		}

		/// <summary>
		/// This determines whether the future part of this particular agenda is enabled.
		/// </summary>
		/// <returns><c>true</c>, if future enabled was enabled, <c>false</c> otherwise.</returns>
		private bool isFutureEnabled()
		{
			var url = DebugUrls.AgendaFutureUrl (AppId, FormId);
			Console.WriteLine (url.ToString ());
			var request = (HttpWebRequest)WebRequest.Create(url);
			var response = request.GetResponse();
			var responseStream = response.GetResponseStream();
			using (var reader = new StreamReader(responseStream))
			{
				var body = reader.ReadToEnd();

				// An empty or whitespace-only body means the part is disabled, as does the literal
				// text "disabled" in any letter case. Any other body counts as enabled. Network
				// errors are not caught here.
				if (string.IsNullOrWhiteSpace (body)) {
					Console.Out.WriteLine ("Response contained empty body...");
					return false;
				}
				else if (body.Equals ("disabled", StringComparison.OrdinalIgnoreCase)) {
					return false;
				}
				else {
					return true;
				}
			}
		}

		/// <summary>
		/// This determines whether the past part of this particular agenda is enabled.
		/// </summary>
		/// <returns><c>true</c>, if past enabled was enabled, <c>false</c> otherwise.</returns>
		private bool isPastEnabled()
		{
			// Same rules as isFutureEnabled, applied to the past-events URL.
			var url = DebugUrls.AgendaPastUrl (AppId, FormId);

			var request = (HttpWebRequest)WebRequest.Create(url);
			var response = request.GetResponse();
			var responseStream = response.GetResponseStream();
			using (var reader = new StreamReader(responseStream))
			{
				var body = reader.ReadToEnd();

				if (string.IsNullOrWhiteSpace (body)) {
					Console.Out.WriteLine ("Response contained empty body...");
					return false;
				}
				else if (body.Equals ("disabled", StringComparison.OrdinalIgnoreCase)) {
					return false;
				}
				else {
					return true;
				}
			}
		}
	}
}

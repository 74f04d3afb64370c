/*
 * Shows the details of one match in a fragment. newInstance turns a MatchItem into a Bundle of
 * strings and one flag, formatting the times and date in the Dutch culture. OnCreateView reads
 * that Bundle back into fields, so the keys in both methods must stay identical. OnCreateView also
 * inflates the layout, styles the title bar and puts the date in the title. OnViewCreated then
 * calls SetMatchDetails, which fills each row from the fields and hides the rows whose value is
 * missing.
 */
using System;
using Android.OS;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Widget;
using Android.Views;
using Dorronex.Core;
using System.Globalization;

namespace MideRo
{
	public class MatchDetailsScreen : BaseFragment
	{
		/// <summary>
		/// Set only in OnCreateView from the arguments; the time and date strings stay null when
		/// newInstance left their keys out because the match had no such time.
		/// </summary>
		private string matchDate;
		private string departureTime;
		private string startTime;

		private string matchType;

		private string referree;
		private string guestClub;
		private string hostClub;
		private string guestTeam;
		private string hostTeam;
		private string Field;
		private string homeTeamLockerRoom;
		private string guestTeamLockerRoom;

		private string otherInfo;

		/// <summary>
		/// True only when the match is marked cancelled; a missing key reads as false.
		/// </summary>
		private bool cancelled;

		public override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);
		}

		/// <summary>
		/// Builds the fragment with all match data in its arguments, so it can be recreated from
		/// the Bundle alone. The match must not be null, but its times are optional.
		/// </summary>
		public static MatchDetailsScreen newInstance(int appID, int module, MatchItem match) // Eigenlijk geen optioneel item, dus goed om aan te geven. 
		{
			MatchDetailsScreen fragment = new MatchDetailsScreen();

			Bundle args = new Bundle();
			args.PutInt("appID", appID);
			args.PutInt("formID", module);

			// Departure time is stored only when present, as a 24-hour HH:mm string such as 19:30;
			// otherwise OnCreateView reads null and the row is hidden.
			if (match.DepartureTime != null)
			{
				string departureTime = match.DepartureTime.Value.ToString("HH:mm", new CultureInfo("nl-NL"));
				args.PutString("departureTime", departureTime);
			}

			// The start time supplies both the start string and the date. The date has the Dutch
			// full month name, a comma and the year, and without a start time neither key is
			// written.
			if (match.StartTime != null)
			{
				string startTime = match.StartTime.Value.ToString("HH:mm", new CultureInfo("nl-NL"));
				string matchDate = match.StartTime.Value.ToString("dd MMMM, yyyy", new CultureInfo("nl-NL"));

				args.PutString("matchDate", matchDate);
				args.PutString("startTime", startTime);
			}

			args.PutString("matchType", match.MatchType);
			args.PutString("referree", match.Referee);
			args.PutString("guestClub", match.GuestClub);
			args.PutString("hostClub", match.HostClub);
			args.PutString("guestTeam", match.GuestTeam);
			args.PutString("hostTeam", match.HostTeam);
			args.PutString("Field", match.Field);
			args.PutString("homeTeamLockerRoom", match.HostTeamLockerRoom);
			args.PutString("guestTeamLockerRoom", match.GuestTeamLockerRoom);

			args.PutString("otherInfo", match.OtherInfo);

			// Read back in OnCreateView under the same key, cancel.
			args.PutBoolean("cancel", match.Cancelled);
			
			fragment.Arguments = args;
			return fragment;
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			// The layout is inflated without attaching, and the framework adds it to the
			// container.
			var view = inflater.Inflate(Resource.Layout.match_details, container, false);
			
			RelativeLayout titleBar = view.FindViewById<RelativeLayout>(Resource.Id.titlebar);
			Bitmap temp_titleBar = FileManager.GetTemplateBitmap("title_bar");
			Drawable drawable_titleBar = new BitmapDrawable(Resources, temp_titleBar);
			TextView title = view.FindViewById<TextView>(Resource.Id.title);
			titleBar.SetBackgroundDrawable(drawable_titleBar);
			// The bold Roboto face is loaded from the app's assets each time the view is created.
			title.SetTypeface(Typeface.CreateFromAsset(Android.App.Application.Context.Assets, "Roboto-Bold.ttf"), TypefaceStyle.Normal);
			
			Bundle extras = this.Arguments;
			// AppId and FormId are set from the arguments written by newInstance.
			AppId = extras.GetInt("appID");
			FormId = extras.GetInt("formID");
			
			this.matchDate = extras.GetString("matchDate");
			this.departureTime = extras.GetString("departureTime");
			this.startTime = extras.GetString("startTime");
			this.matchType = extras.GetString("matchType");
			
			this.referree = extras.GetString("referree");
			this.guestClub = extras.GetString("guestClub");
			this.hostClub = extras.GetString("hostClub");
			this.guestTeam = extras.GetString("guestTeam");
			this.hostTeam = extras.GetString("hostTeam");
			this.Field = extras.GetString("Field");
			this.homeTeamLockerRoom = extras.GetString("homeTeamLockerRoom");
			this.guestTeamLockerRoom = extras.GetString("guestTeamLockerRoom");
			
			this.otherInfo = extras.GetString("otherInfo");
			
			this.cancelled = extras.GetBoolean ("cancel");
			
			// The title shows only the text before the first comma, that is, the day and month
			// without the year; with no start time there is no date and the title keeps its layout
			// text.
			if (this.matchDate != null)
				title.Text = this.matchDate.Split(",".ToCharArray())[0];

			return view;
		}

		public override void OnStart()
		{
			base.OnStart();

		}

		public override void OnViewCreated(View view, Bundle savedInstanceState)
		{
			base.OnViewCreated(view, savedInstanceState);

			// SetMatchDetails finds its views through the hosting activity, not through the view
			// passed in here.
			SetMatchDetails(); 
		}

		/// <summary>
		/// Fills each labelled row from the fields. Every row follows one pattern: when its value
		/// is present, the value and its title get text style 3 and regular Roboto; otherwise the
		/// whole row is set to Gone so no empty line shows. The team line is always shown.
		/// </summary>
		private void SetMatchDetails()
		{
			// Teams vs. Team
			var labelTeams = Activity.FindViewById<TextView>(Resource.Id.label_teams);
			// The team line shows the host first, as "A - B"; a missing team name comes out as an
			// empty side.
			labelTeams.Text = this.hostTeam + " - " + this.guestTeam;
			labelTeams.SetTextStyle(TextStyleType.Style1);
			labelTeams.SetTypeface(Typeface.CreateFromAsset(Activity.Assets, "Roboto-Regular.ttf"), TypefaceStyle.Normal);
		
			// Datum
			var labelMatchDate = Activity.FindViewById<TextView>(Resource.Id.label_matchDate);
			// The date label is always visible and is empty when there was no start time.
			labelMatchDate.Text = matchDate;
			labelMatchDate.SetTextStyle(TextStyleType.Style3);
			labelMatchDate.SetTypeface(Typeface.CreateFromAsset(Activity.Assets, "Roboto-Regular.ttf"), TypefaceStyle.Normal);
		
			// Vertrek
			var labelDepartureTime = Activity.FindViewById<TextView>(Resource.Id.label_departureTime);
			var departureTimeTitle = Activity.FindViewById<TextView>(Resource.Id.label_departureTime_title);
			// The departure, start time and competition rows are hidden only on null; an empty
			// string still shows the row.
			if(departureTime != null)
			{
				labelDepartureTime.Text = departureTime;
				labelDepartureTime.SetTextStyle(TextStyleType.Style3);
				departureTimeTitle.SetTextStyle(TextStyleType.Style3);
				departureTimeTitle.SetTypeface(Typeface.CreateFromAsset(Activity.Assets, "Roboto-Regular.ttf"), TypefaceStyle.Normal);
				labelDepartureTime.SetTypeface(Typeface.CreateFromAsset(Activity.Assets, "Roboto-Regular.ttf"), TypefaceStyle.Normal);
			}
			else
			{
				LinearLayout departureTimeLayout = Activity.FindViewById<LinearLayout>(Resource.Id.row_departureTime);
				departureTimeLayout.Visibility = ViewStates.Gone;
			}
		
			// Aanvang
			var startTimeTitle = Activity.FindViewById<TextView>(Resource.Id.label_startTime_title);
			var labelStartTime = Activity.FindViewById<TextView>(Resource.Id.label_startTime);
			if(startTime != null)
			{ 
				labelStartTime.Text = startTime;
				labelStartTime.SetTextStyle(TextStyleType.Style3);
				startTimeTitle.SetTextStyle(TextStyleType.Style3);
				startTimeTitle.SetTypeface(Typeface.CreateFromAsset(Activity.Assets, "Roboto-Regular.ttf"), TypefaceStyle.Normal);
				labelStartTime.SetTypeface(Typeface.CreateFromAsset(Activity.Assets, "Roboto-Regular.ttf"), TypefaceStyle.Normal);
			}
			else
			{
				LinearLayout startTimeLayout = Activity.FindViewById<LinearLayout>(Resource.Id.row_startTime);
				startTimeLayout.Visibility = ViewStates.Gone;
			}
		
			// Competition
			var matchTypeTitle = Activity.FindViewById<TextView>(Resource.Id.label_competition_title);
			var labelMatchType = Activity.FindViewById<TextView>(Resource.Id.label_competition);
			if(matchType != null)
			{
				labelMatchType.Text = matchType;
				labelMatchType.SetTextStyle(TextStyleType.Style3);
				matchTypeTitle.SetTextStyle(TextStyleType.Style3);
				matchTypeTitle.SetTypeface(Typeface.CreateFromAsset(Activity.Assets, "Roboto-Regular.ttf"), TypefaceStyle.Normal);
				labelMatchType.SetTypeface(Typeface.CreateFromAsset(Activity.Assets, "Roboto-Regular.ttf"), TypefaceStyle.Normal);
			}
			else
			{
				LinearLayout competitionTypeLayout = Activity.FindViewById<LinearLayout>(Resource.Id.row_competition_type);
				competitionTypeLayout.Visibility = ViewStates.Gone;
			}
		
			// Locatie Aanduiding
			var fieldTitle = Activity.FindViewById<TextView>(Resource.Id.label_field_title);
			var labelField = Activity.FindViewById<TextView>(Resource.Id.label_field);
			// The field, referee and other info rows are hidden on null or empty text.
			if(Field != null && Field.Length > 0)
			{
				labelField.Text = Field;
				labelField.SetTextStyle(TextStyleType.Style3);
				labelField.SetTypeface(Typeface.CreateFromAsset(Activity.Assets, "Roboto-Regular.ttf"), TypefaceStyle.Normal);
				fieldTitle.SetTextStyle(TextStyleType.Style3);
				fieldTitle.SetTypeface(Typeface.CreateFromAsset(Activity.Assets, "Roboto-Regular.ttf"), TypefaceStyle.Normal);
			}
			else
			{
				LinearLayout fieldLayout = Activity.FindViewById<LinearLayout>(Resource.Id.row_field);
				fieldLayout.Visibility = ViewStates.Gone;
			}
		
			// Scheidsrechter
			var refereeTitle = Activity.FindViewById<TextView>(Resource.Id.label_referree_title);
			var labelReferee = Activity.FindViewById<TextView>(Resource.Id.label_referree);
			if(referree != null && referree.Length > 0)
			{
				labelReferee.Text = referree;
				labelReferee.SetTextStyle(TextStyleType.Style3);
				refereeTitle.SetTextStyle(TextStyleType.Style3);
				labelReferee.SetTypeface(Typeface.CreateFromAsset(Activity.Assets, "Roboto-Regular.ttf"), TypefaceStyle.Normal);
				refereeTitle.SetTypeface(Typeface.CreateFromAsset(Activity.Assets, "Roboto-Regular.ttf"), TypefaceStyle.Normal);
			}
			else
			{
				LinearLayout refereeLayout = Activity.FindViewById<LinearLayout>(Resource.Id.row_referee);
				refereeLayout.Visibility = ViewStates.Gone;
			}
		
			// Geannuleerd
			var cancelTextTitle = Activity.FindViewById<TextView>(Resource.Id.label_cancelled_title);
			var cancelText = Activity.FindViewById<TextView>(Resource.Id.label_cancelled);
			// The cancelled row appears only for cancelled matches and then shows the fixed text
			// Ja.
			if(cancelled)
			{
				cancelTextTitle.SetTextStyle(TextStyleType.Style3);
				cancelText.SetTextStyle(TextStyleType.Style3);
				cancelTextTitle.SetTypeface(Typeface.CreateFromAsset(Activity.Assets, "Roboto-Regular.ttf"), TypefaceStyle.Normal);
				cancelText.SetTypeface(Typeface.CreateFromAsset(Activity.Assets, "Roboto-Regular.ttf"), TypefaceStyle.Normal);
				cancelText.Text = "Ja";
			}
			else
			{
				LinearLayout cancelledLayout = Activity.FindViewById<LinearLayout>(Resource.Id.row_cancelled);
				cancelledLayout.Visibility = ViewStates.Gone;
			}
			
			var otherInfoTitle = Activity.FindViewById<TextView>(Resource.Id.label_otherinfo_title);
			var otherInfoText = Activity.FindViewById<TextView>(Resource.Id.label_otherinfo);
			if(otherInfo != null && otherInfo.Length > 0)
			{
				otherInfoText.Text = otherInfo;
				otherInfoText.SetTextStyle(TextStyleType.Style3);
				otherInfoTitle.SetTextStyle(TextStyleType.Style3);
				otherInfoText.SetTypeface(Typeface.CreateFromAsset(Activity.Assets, "Roboto-Regular.ttf"), TypefaceStyle.Normal);
				otherInfoTitle.SetTypeface(Typeface.CreateFromAsset(Activity.Assets, "Roboto-Regular.ttf"), TypefaceStyle.Normal);
			}
			else
			{
				LinearLayout otherInfoLayout = Activity.FindViewById<LinearLayout>(Resource.Id.row_otherinfo);
				otherInfoLayout.Visibility = ViewStates.Gone;
			}
		
			// The separator line uses the template bitmap from FileManager as its background.
			ImageView horizontalLine = Activity.FindViewById<ImageView>(Resource.Id.horizontal_line);
			Bitmap horizontalLineImage = FileManager.GetTemplateBitmap("horizontal_line");
			Drawable horizontalLineDrawable = new BitmapDrawable(Activity.Resources, horizontalLineImage);
			horizontalLine.SetBackgroundDrawable(horizontalLineDrawable);
		}

	}
}

/*
 * Shows one team's detail screen: a title bar with the team name, up to four tab buttons, and a
 * child area (teamMatchesHolder) whose fragment is swapped per tab. newInstance packs the IDs and
 * the name into the arguments bundle. OnCreateView unpacks them, starts a results request and
 * builds the header and buttons, all of them hidden at first. The request's handler then chooses
 * which tabs become visible from teamID and from whether any results came back. OnViewCreated
 * places the matches fragment as the first content, which is why the first button starts in the
 * pressed look.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Views;
using Android.Widget;
using Dorronex.Core;
using Android.Webkit;
using Android.Support.V4.App;

namespace MideRo
{
    public class TeamDetailsOverviewFragment : BaseFragment 
    {
        /// <summary>
        /// Set from the "eventID" argument. -1 comes from the "Alle Teams" entry of the team list
        /// in TeamsOverviewFragment, and positive values come from a real team.
        /// </summary>
        public int teamID { get; private set; }

        public int chosenTab { get; private set; }

        /// <summary>
        /// Holds the same four buttons as button1–button4, indexed 0–3, so the click handlers can
        /// reset them all in a loop and mark one as pressed by its tab position.
        /// </summary>
        private Button[] buttons = new Button[4];

        // Teams Button
        Button button1;
        Button button2;
        Button button3;
        Button button4;

        /// <summary>
        /// Each drawable is a single instance set on several buttons; the pressed one marks the
        /// active tab.
        /// </summary>
        BitmapDrawable buttonBack;
        BitmapDrawable buttonBackPressed;

        bool hasResults = true;

        /// <summary>
        /// The team's Identifier is stored under the "eventID" key and the module under "formID".
        /// OnCreateView reads them back under the same keys, so the key names on both sides must
        /// stay in step.
        /// </summary>
        public static TeamDetailsOverviewFragment newInstance(int appID, int module, TeamItem team)
        {
            TeamDetailsOverviewFragment fragment = new TeamDetailsOverviewFragment();

            Bundle args = new Bundle();
            args.PutInt("appID", appID);
            args.PutInt("formID", module);
            args.PutInt("eventID", team.Identifier);
            args.PutString("name", team.Name);
            
            fragment.Arguments = args;

            return fragment;
        }
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container,
               Bundle savedInstanceState)
        {
            Bundle args = this.Arguments;

            // Arguments are read here rather than in OnCreate, so AppId, FormId and teamID only
            // hold their values once the view is being built.
            AppId = args.GetInt("appID");
            FormId = args.GetInt("formID");
            teamID = args.GetInt("eventID");

            if (teamID < 0)
            {
                hasResults = false;
            }

            // The request starts before the layout is inflated, but its handler uses
            // button1–button4 and buttons, which are assigned further down this method.
            LoadTeamResults();

            View v = inflater.Inflate(Resource.Layout.TeamDetailsTemplate, container, false);

            // Title background and text
            RelativeLayout mTopLayout = v.FindViewById<RelativeLayout>(Resource.Id.topTeam);
            Bitmap viewBackground = Dorronex.Core.FileManager.GetTemplateBitmap("title_bar");
            Drawable titleBackground = new BitmapDrawable(this.Resources, viewBackground);

            TextView mTop = v.FindViewById<TextView>(Resource.Id.mTeamsTopText);
            mTop.Text = args.GetString("name");

            mTopLayout.SetBackgroundDrawable(titleBackground);
            mTop.SetTypeface(Typeface.CreateFromAsset(Android.App.Application.Context.Assets, "Roboto-Bold.ttf"), TypefaceStyle.Normal);


            // Buttons
            Bitmap buttonbg = Dorronex.Core.FileManager.GetTemplateBitmap("button_medium");
            buttonBack = new BitmapDrawable(this.Resources, buttonbg);

            Bitmap buttonbgPress = Dorronex.Core.FileManager.GetTemplateBitmap("button_medium_press");
            buttonBackPressed = new BitmapDrawable(this.Resources, buttonbgPress);

            button1 = v.FindViewById(Resource.Id.button_one) as Button;
            button2 = v.FindViewById(Resource.Id.button_two) as Button;
            button3 = v.FindViewById(Resource.Id.button_three) as Button;
            button4 = v.FindViewById(Resource.Id.button_four) as Button;

            buttons[0] = button1;
            buttons[1] = button2;
            buttons[2] = button3;
            buttons[3] = button4;

            // Every tab starts hidden; only the results handler in LoadTeamResults makes any of
            // them visible.
            for (int i = 0; i < 4; i++)
            {
                buttons[i].Visibility = ViewStates.Gone;
            }

            // The fourth button gets the background but no text and is hidden again below, so at
            // most three tabs ever show.
            button1.SetBackgroundDrawable(buttonBack);
            button2.SetBackgroundDrawable(buttonBack);
            button3.SetBackgroundDrawable(buttonBack);
            button4.SetBackgroundDrawable(buttonBack);

            button1.Text = "Programma";
            button1.SetTextStyle(TextStyleType.Normal);
            button1.SetTextSize(Android.Util.ComplexUnitType.Dip, 16);
            button1.SetTypeface(Typeface.CreateFromAsset(Android.App.Application.Context.Assets, "Roboto-Bold.ttf"), TypefaceStyle.Normal);

            button2.Text = "Uitslagen";
            button2.SetTextStyle(TextStyleType.Normal);
            button2.SetTextSize(Android.Util.ComplexUnitType.Dip, 16);
            button2.SetTypeface(Typeface.CreateFromAsset(Android.App.Application.Context.Assets, "Roboto-Bold.ttf"), TypefaceStyle.Normal);

            button3.Text = "Stand";
            button3.SetTextStyle(TextStyleType.Normal);
            button3.SetTextSize(Android.Util.ComplexUnitType.Dip, 16);
            button3.SetTypeface(Typeface.CreateFromAsset(Android.App.Application.Context.Assets, "Roboto-Bold.ttf"), TypefaceStyle.Normal);

            // Each tab handler follows the same pattern. It replaces the child fragment in
            // teamMatchesHolder, runs the transaction at once with ExecutePendingTransactions,
            // then resets every button's background and marks only its own index as pressed.
            button1.Click += (sender, e) =>
            {
                FragmentTransaction transaction = Activity.SupportFragmentManager.BeginTransaction();
                transaction.SetCustomAnimations(Android.Resource.Animation.SlideInLeft, Android.Resource.Animation.SlideOutRight, Android.Resource.Animation.SlideInLeft, Android.Resource.Animation.SlideOutRight);

                TeamMatchesOverview fragment = TeamMatchesOverview.newInstance(AppId, FormId, teamID);

                transaction.Replace(Resource.Id.teamMatchesHolder, fragment);
                transaction.Commit();
                Activity.SupportFragmentManager.ExecutePendingTransactions();

                foreach (Button b in buttons)
                {
                   b.SetBackgroundDrawable(buttonBack);
                }

                buttons[0].SetBackgroundDrawable(buttonBackPressed);

            };


            button2.Click += (sender, e) =>
            {
                FragmentTransaction transaction = Activity.SupportFragmentManager.BeginTransaction();
                transaction.SetCustomAnimations(Android.Resource.Animation.SlideInLeft, Android.Resource.Animation.SlideOutRight, Android.Resource.Animation.SlideInLeft, Android.Resource.Animation.SlideOutRight);

                TeamResultsOverview fragment = TeamResultsOverview.newInstance(AppId, FormId, teamID);

                transaction.Replace(Resource.Id.teamMatchesHolder, fragment);
                transaction.Commit();
                Activity.SupportFragmentManager.ExecutePendingTransactions();

                foreach (Button b in buttons)
                {
                    b.SetBackgroundDrawable(buttonBack);
                }

                buttons[1].SetBackgroundDrawable(buttonBackPressed);
            };

            button3.Click += (sender, e) =>
            {
                FragmentTransaction transaction = Activity.SupportFragmentManager.BeginTransaction();
                transaction.SetCustomAnimations(Android.Resource.Animation.SlideInLeft, Android.Resource.Animation.SlideOutRight, Android.Resource.Animation.SlideInLeft, Android.Resource.Animation.SlideOutRight);

                TeamStandingOverview fragment = TeamStandingOverview.newInstance(AppId, FormId, teamID);

                transaction.Replace(Resource.Id.teamMatchesHolder, fragment);
                transaction.Commit();
                Activity.SupportFragmentManager.ExecutePendingTransactions();

                foreach (Button b in buttons)
                {
                    b.SetBackgroundDrawable(buttonBack);
                }

                buttons[2].SetBackgroundDrawable(buttonBackPressed);
            };
            button4.Visibility = ViewStates.Gone;

            // Matches the fragment that OnViewCreated places first, so the first tab shows as
            // active without a click.
            buttons[0].SetBackgroundDrawable(buttonBackPressed);


            return v;

        }

        /// <summary>
        /// Asks for the sport's results by FormId, not by team. Only whether any results came back
        /// is used, and it decides which tabs are visible.
        /// </summary>
        private void LoadTeamResults () 
        {
            var manager = RequestManager.Instance;

            var location = EntityUrls.SportResultsUrl(FormId);
            Console.WriteLine("Link is {0}", location.ToString());
            var request = new EntityRequest<ResultsEntity> (location);

            request.RequestFinishedEventHandler += (object sender, RequestFinishedEventArgs<ResultsEntity> e) => {
                // The fragment may be detached by the time the response arrives. Activity is then
                // null and the view lookups below would fail, so the result is dropped.
                if (Activity == null) return;
                // Retrieve entity from EventArgs when everything is done
                if (e.Entity == null || e.Entity.Results.Length == 0)
                {
                    // For the all-teams entry (teamID < 0) with no results, the whole button row
                    // is hidden.
                    Console.WriteLine("TeamsOverview is leeg");

                    if (teamID < 0)
                    {
                        var layout = Activity.FindViewById<LinearLayout>(Resource.Id.buttonholder);
                        layout.Visibility = ViewStates.Gone;
                    }
                }
                else if (teamID < 0)
                {
                    button1.Visibility = ViewStates.Visible;
                    button2.Visibility = ViewStates.Visible;
                    button3.Visibility = ViewStates.Gone;
                    button4.Visibility = ViewStates.Gone;
                }

                // A real team shows the first three tabs whether or not results exist. A teamID of
                // exactly 0 meets neither this check nor the negative ones, so for it the tabs
                // stay hidden.
                if (teamID > 0)
                {
                    for (int i = 0; i < 3; i++)
                    {
                        buttons[i].Visibility = ViewStates.Visible;
                    }
                    
                }
            };

            // Send request through manager
            manager.AddRequest(request);
        }

        public override void OnStart()
		{
			base.OnStart();



		}

        /// <summary>
        /// Places the matches fragment as the first tab content. Unlike the button handlers, it
        /// does not force the transaction to run at once.
        /// </summary>
        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            FragmentTransaction transaction = Activity.SupportFragmentManager.BeginTransaction();
            TeamMatchesOverview fragment = TeamMatchesOverview.newInstance(AppId, FormId, teamID);

            transaction.Replace(Resource.Id.teamMatchesHolder, fragment);
            transaction.Commit();
        }

    }

}

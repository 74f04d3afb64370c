/*
 * Lets the user pick teams of one sport and keeps that pick on disk per sport. In normal mode the
 * list shows the saved teams, and a tap opens that team's details. The teams button or the hint
 * row switches into selection mode, which lists every fetched team plus an "Alle Teams" entry with
 * Identifier -1, and taps there flip each entry's IsChecked. A second press of the button collects
 * the checked entries, saves them under a FormId-specific file name and returns to normal mode.
 * settingTeams tracks the mode, and RetrievedTeams and loadedTeamItems are the two lists the modes
 * work on.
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
using System.Collections.Generic;
using System.Linq;

namespace MideRo
{
    /// <summary>
    /// Forwards WebView progress updates to an optional callback; when no callback is set, updates
    /// are ignored.
    /// </summary>
    internal class WebChromeClientDelegator : WebChromeClient
    {
        public Action<WebView, int> ProgressChanged;

        public override void OnProgressChanged(WebView view, int newProgress)
        {
            if (ProgressChanged != null)
                ProgressChanged(view, newProgress);
        }
    }

    public class TeamsOverviewFragment : BaseListFragment 
    {
        // Adapter for teams
        TeamsAdapter adapter;

        // All teams in one sport
        List<TeamItem> RetrievedTeams;

        // Teams hint label
        LinearLayout SelectTeamsHintLabel;

        // Teams Button
        Button teamsButton;

        /// <summary>
        /// Replaced by "selectedTeams" plus FormId in OnViewCreated, e.g. FormId 12 gives
        /// "selectedTeams12", so each sport keeps its own saved selection.
        /// </summary>
        private string StoredTeamsFileName = "selectedTeams";
        /// <summary>
        /// The saved selection. It starts empty, so LoadTeams can check Count even when the stored
        /// object is not a List&lt;TeamItem&gt;.
        /// </summary>
        private List<TeamItem> loadedTeamItems = new List<TeamItem>();

        /// <summary>
        /// True while the list shows all teams for picking. It decides whether a tap toggles a team
        /// or opens its details, and whether the button starts or finishes selection.
        /// </summary>
        bool settingTeams = false;

        Bitmap viewBackgroundNormal;

        BitmapDrawable normal;

        public static TeamsOverviewFragment newInstance(int appID, int module)
        {
            TeamsOverviewFragment fragment = new TeamsOverviewFragment();

            Bundle args = new Bundle();
            args.PutInt("appID", appID);
            args.PutInt("formID", module);
            fragment.Arguments = args;

            return fragment;
        }

        public override void OnCreate(Bundle savedInstanceState)
        {

            base.OnCreate(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container,
             Bundle savedInstanceState)
        {
            View v = inflater.Inflate(Resource.Layout.FragmentLayout, container, false);

            

            RelativeLayout mTopLayout = v.FindViewById<RelativeLayout>(Resource.Id.top);
            Bitmap viewBackground = Dorronex.Core.FileManager.GetTemplateBitmap("title_bar");
            Drawable topDrawable = new BitmapDrawable(this.Resources, viewBackground);

            TextView mTop = v.FindViewById<TextView>(Resource.Id.mTopText);
            mTop.Text = this.FragmentTitle;

            mTopLayout.SetBackgroundDrawable(topDrawable);
            mTop.SetTypeface(Typeface.CreateFromAsset(Android.App.Application.Context.Assets, "Roboto-Bold.ttf"), TypefaceStyle.Normal);
            Bundle args = this.Arguments;

            // AppId and FormId are set here, before OnViewCreated, which needs FormId for the file
            // name and the request URL.
            AppId = args.GetInt("appID");
            FormId = args.GetInt("formID");

            return v;

        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            //Teams label
            SelectTeamsHintLabel = Activity.LayoutInflater.Inflate(Resource.Layout.TeamsSelectTextTemplate, null) as LinearLayout;

            viewBackgroundNormal = Dorronex.Core.FileManager.GetTemplateBitmap("button_listpage_77px");
            normal = new BitmapDrawable(this.Activity.Resources, viewBackgroundNormal);

            SelectTeamsHintLabel.SetBackgroundDrawable(normal);

            TextView hintlabel = SelectTeamsHintLabel.FindViewById(Resource.Id.TeamsSelectTextLabel) as TextView;
            hintlabel.Text = "Selecteer één of meerdere teams...";
            hintlabel.SetTextStyle(TextStyleType.Normal);
            hintlabel.SetTypeface(Typeface.CreateFromAsset(Activity.Assets, "Roboto-Regular.ttf"), TypefaceStyle.Normal);

            View checkbox = SelectTeamsHintLabel.FindViewById(Resource.Id.TeamsCheckbox);
            checkbox.Visibility = ViewStates.Gone;

            //Select Teams button
            LinearLayout holder = Activity.FindViewById(Resource.Id.sportsTeamHintHolder) as LinearLayout;
            SelectTeamsHintLabel.Click += (sender, e) => 
            {
                teamsClick();
            }; 

            // Index 1 puts the hint after the holder's first child.
            holder.AddView(SelectTeamsHintLabel, 1);

            //Teams button
            teamsButton = Activity.FindViewById(Resource.Id.teamsButton) as Button;

            teamsButton.Click += (sender, e) => 
            {
                teamsClick();
            };

            //Load file with saved teams 
            StoredTeamsFileName = "selectedTeams" + FormId;
            // Must run after the file name is set from FormId. LoadTeams also sets the visibility
            // of SelectTeamsHintLabel, so the hint has to be inflated before this call.
            LoadTeams();

            //Rest
            var manager = RequestManager.Instance;

            var location = EntityUrls.SportTeamsUrl(FormId);
            Console.WriteLine("URL is {0}", location);
            var request = new EntityRequest<TeamsEntity> (location);

            // Until this handler runs RetrievedTeams is null, and the teams button does nothing.
            request.RequestFinishedEventHandler += (object sender, RequestFinishedEventArgs<TeamsEntity> e) => {
                // Retrieve entity from EventArgs when everything is done
                if (e.Entity == null)
                    Console.WriteLine("TeamsOverview is leeg");
                
                List<TeamItem> newTeams = new List<TeamItem>();

                // A null entity still yields a list that holds just the all-teams entry, so
                // selection mode can open even when the fetch returns nothing.
                foreach (TeamItem item in (e.Entity != null ? e.Entity.Teams : new TeamItem[0]))
                {
                    newTeams.Add(item);
                    Console.WriteLine(item);

                    // Fetched teams that are in the saved selection are marked checked, so
                    // selection mode opens with them ticked.
                    TeamItem found = loadedTeamItems.FirstOrDefault(i => i.Identifier == item.Identifier); 
                    if(found != null)
                        item.IsChecked = true;
                 
                }

                // Synthetic entry at position 0 with Identifier -1. handleClickedTeam checks for
                // -1, and the detail fragment treats a negative ID as all teams.
                TeamItem allteams = new TeamItem();
                allteams.Name = "Alle Teams";
                allteams.Identifier = -1;

                newTeams.Insert(0, allteams);

                RetrievedTeams = newTeams;

                // This second pass runs after the insert, so a saved all-teams entry also gets its
                // IsChecked back. It copies the saved flag rather than forcing true.
                foreach (TeamItem item in RetrievedTeams)
                {
                    foreach(TeamItem loaded in loadedTeamItems)
                    {
                        if(item.Identifier == loaded.Identifier)
                            item.IsChecked = loaded.IsChecked;
                    }
                }

            };

            // Send request through manager
            manager.AddRequest(request);
        }

        // Load saved teams file
        private void LoadTeams()
        {
            // The file's contents are used only if they form a List<TeamItem>; otherwise the
            // current list stays.
            var clubs = FileManager.LoadTemplateObject(StoredTeamsFileName);
            if (clubs is List<TeamItem>)
            {
                loadedTeamItems = clubs as List<TeamItem>;
            }

            // With saved teams, shows them without checkboxes and hides the hint. With none, hides
            // the list so only the hint and the button remain.
            if (loadedTeamItems.Count > 0)
            {
                adapter = new TeamsAdapter(Activity, loadedTeamItems, new List<TeamItem>());
                ListView.Adapter = adapter;

                SelectTeamsHintLabel.Visibility = ViewStates.Gone;
            }
            else
                ListView.Visibility = ViewStates.Gone;

        }

        // Launches overview to change teams selection
        private void teamsClick()
        {
            if (RetrievedTeams == null) return;
            if (!settingTeams) // If one selects teams
            {
                    // The chosen list is loadedTeamItems, so saved teams get a visible checkbox.
                    // The list is made visible again in case LoadTeams hid it.
                    adapter = new TeamsAdapter(Activity, RetrievedTeams, loadedTeamItems);
                    ListView.Visibility = ViewStates.Visible;
                    ListView.Adapter = adapter;

                    SelectTeamsHintLabel.Visibility = ViewStates.Gone;
                    teamsButton.Text = "Done";
                    settingTeams = true;
            }
            else // If done selecting teams
            {
                // Rebuilt from IsChecked rather than from the old list, so teams unticked during
                // selection drop out. Example: saved {A, B}, the user unticks B and ticks C, and
                // the result is {A, C} in fetched order.
                loadedTeamItems = new List<TeamItem>();
                foreach (TeamItem item in RetrievedTeams)
                {
                    if (item.IsChecked)
                    { 
                        loadedTeamItems.Add(item);
                    }
                }

                // Both branches save, so an empty pick overwrites the file, and the next LoadTeams
                // finds no teams.
                if (loadedTeamItems.Count > 0)
                {
                    adapter = new TeamsAdapter(Activity, loadedTeamItems, new List<TeamItem>());
                    ListView.Adapter = adapter;

                    SelectTeamsHintLabel.Visibility = ViewStates.Gone;

                    FileManager.StoreTemplateObject(loadedTeamItems, StoredTeamsFileName);
                }
                else
                { 
                    adapter = new TeamsAdapter(Activity, new List<TeamItem>(), new List<TeamItem>());
                    ListView.Adapter = adapter;

                    SelectTeamsHintLabel.Visibility = ViewStates.Visible;
                    ListView.Visibility = ViewStates.Gone;

                    FileManager.StoreTemplateObject(loadedTeamItems, StoredTeamsFileName);
                }

                teamsButton.Text = "Teams";
                settingTeams = false;
            }
        }

        public override void OnListItemClick(ListView l, View v, int position, long id)
        {
            base.OnListItemClick(l, v, position, id);
            Console.WriteLine("Clicked {0}", position);

            if (settingTeams)
            {
                // Determine selected team
                handleClickedTeam(position);

                // Checkbox handling
                CheckBox checkbox = v.FindViewById(Resource.Id.TeamsCheckbox) as CheckBox;

                if (checkbox.Visibility == ViewStates.Visible)
                { 
                    checkbox.Visibility = ViewStates.Gone;
                }

                else
                {
                    checkbox.Visibility = ViewStates.Visible;
                    checkbox.Checked = true;
                }

            }
            else 
            { 
                FragmentTransaction transaction = Activity.SupportFragmentManager.BeginTransaction();
                transaction.SetCustomAnimations(Android.Resource.Animation.SlideInLeft, Android.Resource.Animation.SlideOutRight, Android.Resource.Animation.SlideInLeft, Android.Resource.Animation.SlideOutRight);
               
                    // In normal mode the list's adapter holds loadedTeamItems, so position indexes
                    // that list.
                    TeamDetailsOverviewFragment teamsfragment = TeamDetailsOverviewFragment.newInstance(AppId, FormId, loadedTeamItems[position]);
                    teamsfragment.FragmentTitle = FragmentTitle;
                    // Added to the back stack so that Back returns to this list.
                    transaction.Replace(Resource.Id.fragmentHolder, teamsfragment).AddToBackStack("dorronex");
                
                transaction.Commit();
                Activity.SupportFragmentManager.ExecutePendingTransactions();
            }   
        }

        private void handleClickedTeam(int position)
        {
            // position maps straight into RetrievedTeams because the selection adapter was built
            // on that list, with the all-teams entry at 0.
            TeamItem clicked = RetrievedTeams[position];

            if (clicked.Identifier == -1)
            {
                clicked.IsChecked = !clicked.IsChecked;
            }
            else
            {
                // Flips clicked once for each entry sharing its Identifier; with unique
                // identifiers that is exactly one flip.
                foreach (TeamItem item in RetrievedTeams)
                {
                    if (item.Identifier == clicked.Identifier)
                        clicked.IsChecked = !clicked.IsChecked;
                }
            }
            RetrievedTeams[position] = clicked;
        }

        /// <summary>
        /// Requests a team's matches and shows a toast with how many came back; a null entity only
        /// logs and returns.
        /// </summary>
        private void LoadTeamMatches(TeamItem team)
        {
            var manager = RequestManager.Instance;

            var location = EntityUrls.SportMatchesUrl(FormId, team);

            var request = new EntityRequest<MatchesEntity> (location);

            request.RequestFinishedEventHandler += (object sender, RequestFinishedEventArgs<MatchesEntity> e) => {
                // Retrieve entity from EventArgs when everything is done
                if (e.Entity == null)
                {
                    Console.WriteLine("TeamsOverview is leeg");
                    return;
                }
                
                List<MatchItem> newMatches = new List<MatchItem>();

                foreach (MatchItem item in e.Entity.Matches)
                {
                    newMatches.Add(item);

                    Console.WriteLine(item);
                }
                Toast.MakeText(this.Activity, "Team heeft "+newMatches.Count+" matches de komende tijd.", ToastLength.Long).Show();
            };


            // Send request through manager
            manager.AddRequest(request);
        }

    }

}

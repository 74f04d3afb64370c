/*
 * Fetches league standings for a module and team and lists them in the order the server sends,
 * under a fixed header row. OnCreateView styles that header row and reads back the ids that
 * newInstance stored in the arguments. OnViewCreated then starts the request, and its finished
 * handler fills a StandingsAdapter and sets it on the ListView.
 */
using System;
using System.Json;
using System.Collections.Generic;


using Android.OS;

using Android.Support.V4.App;

using Android.Views;
using Android.Widget;
using Android.Graphics;
using Android.Graphics.Drawables;

using Dorronex.Core;

using Android.Preferences;
using Android.App;


namespace MideRo
{
	/// <summary>
	/// Shows the league standings table with styled column headers above the rows.
	/// </summary>
	public class TeamStandingOverview : BaseListFragment
	{
		TeamsAdapter adapter;
        String StoredTeamsFileName = "selectedTeams";
        List<TeamItem> loadedTeamItems = new List<TeamItem>();
		
		/// <summary>
		/// Read from the arguments in OnCreateView and passed on to the standings url.
		/// </summary>
		int teamID;
		public static TeamStandingOverview newInstance(int appID, int module, int teamID)
		{
			TeamStandingOverview f = new TeamStandingOverview();
			
			// Supply index input as an argument.
			Bundle args = new Bundle();
			args.PutInt("appID", appID);
			args.PutInt("formID", module);
			// teamID is passed to the standings url as is, with no separate case for 0.
			args.PutInt("teamID",teamID);
			f.Arguments = args;
			return f;
		}

		public override void OnCreate (Bundle savedInstanceState)
		{
			base.OnCreate (savedInstanceState);
		}
		public override View OnCreateView(LayoutInflater inflater, ViewGroup container,
		                                  Bundle savedInstanceState)
		{
			// The column titles live in this layout, outside the list rows, so they stay above the
			// table.
			View view = inflater.Inflate(Resource.Layout.activity_standing, container, false);
			
			RelativeLayout banner = view.FindViewById<RelativeLayout>(Resource.Id.TopBannerLeftContainer);
			
			Bitmap banner_agenda = FileManager.GetTemplateBitmap("banner_agenda");
			
			Drawable dbanner_agenda = new BitmapDrawable(Resources,banner_agenda);

			
			// Each column title gets the Header text style and a bold typeface, which is created
			// again from the asset for every column.
			var name = view.FindViewById(Resource.Id.standingsName) as TextView;
			name.SetTextStyle(TextStyleType.Header);
			name.SetTypeface(Typeface.CreateFromAsset(Activity.Assets, "Roboto-Bold.ttf"), TypefaceStyle.Normal);
			
			var gamesPlayed = view.FindViewById(Resource.Id.gamesPlayedTextcol) as TextView;
			gamesPlayed.SetTextStyle(TextStyleType.Header);
			gamesPlayed.SetTypeface(Typeface.CreateFromAsset(Activity.Assets, "Roboto-Bold.ttf"), TypefaceStyle.Normal);

			var draws = view.FindViewById(Resource.Id.DrawsTextCol) as TextView;
			draws.SetTextStyle(TextStyleType.Header);
			draws.SetTypeface(Typeface.CreateFromAsset(Activity.Assets, "Roboto-Bold.ttf"), TypefaceStyle.Normal);
			
			var Losses = view.FindViewById(Resource.Id.LossesTextCol) as TextView;
			Losses.SetTextStyle(TextStyleType.Header);
			Losses.SetTypeface(Typeface.CreateFromAsset(Activity.Assets, "Roboto-Bold.ttf"), TypefaceStyle.Normal);
			
			var Points = view.FindViewById(Resource.Id.PointsTextCol) as TextView;
			Points.SetTextStyle(TextStyleType.Header);
			Points.SetTypeface(Typeface.CreateFromAsset(Activity.Assets, "Roboto-Bold.ttf"), TypefaceStyle.Normal);
			
			var Ratings = view.FindViewById(Resource.Id.RatingsTextCol) as TextView;
			Ratings.SetTextStyle(TextStyleType.Header);
			Ratings.SetTypeface(Typeface.CreateFromAsset(Activity.Assets, "Roboto-Bold.ttf"), TypefaceStyle.Normal);
			
			var Rank = view.FindViewById(Resource.Id.RankTextCol) as TextView;
			Rank.SetTextStyle(TextStyleType.Header);
			Rank.SetTypeface(Typeface.CreateFromAsset(Activity.Assets, "Roboto-Bold.ttf"), TypefaceStyle.Normal);

			// The header banner is given the agenda bitmap used for date headers on the other
			// screens.
			banner.SetBackgroundDrawable(dbanner_agenda);
			
			// Arguments is null unless the fragment was built through newInstance or had arguments
			// set, and then reading from it fails.
			Bundle args = Arguments;
			
			AppId = args.GetInt("appID");
			FormId = args.GetInt("formID");
			teamID = args.GetInt("teamID");
			return view;
		}
		
		
		public override void  OnViewCreated(View view, Bundle savedInstanceState)
		{
			base.OnViewCreated(view, savedInstanceState);
			LoadTeamStandings(teamID);
		}
		
		
		public override void OnListItemClick (ListView l, View v, int position, long id)
		{
			base.OnListItemClick (l, v, position, id);
		}
		
		/// <summary>
		/// Only queues the request; the table stays empty until the finished handler sets the
		/// adapter.
		/// </summary>
		private void LoadTeamStandings(int team){
			RequestManager manager = RequestManager.Instance;

			// One url call serves every team value, with no separate module-wide case.
			Uri url = EntityUrls.SportStandingsUrl(FormId,team);

			Console.WriteLine("Link is {0}",url.ToString());
			var standingsRequest = new EntityRequest<StandingsEntity>(url);
			standingsRequest.RequestFinishedEventHandler += (sender, e) => {
				// No entity leaves the table without an adapter.
				if (e.Entity == null)
				{
					Console.WriteLine("TeamsOverview is leeg");
					return;
				}
				// A new adapter is built for each finished request and replaces the previous one.
				StandingsAdapter standingsAdapter = new StandingsAdapter();
				foreach (StandingItem standing in e.Entity.Standings)
				{
					// Rows keep the server's order; no sorting or banners are added here.
					standingsAdapter.addItem(standing);
				}
				// Assigning the adapter is what makes the rows appear.
				ListView.Adapter = standingsAdapter;
			};
			
			// The request runs later; the handler above fires when it finishes.
			manager.AddRequest(standingsRequest); 
		}	

	}
}

/*
 * Fetches past results for one team, or for the whole module, and lists them with date header rows
 * and banner separator rows. newInstance puts the app, module and team ids into the fragment
 * arguments. OnCreateView reads them back, and OnViewCreated starts the request. When the request
 * finishes, its handler builds a ResultsAdapter by appending headers, ResultItems and banners in
 * display order, then gives it to the ListView. The adapter tells banners apart by their positions
 * in mSeparatorsSet, and tells results from headers by the type of the stored object.
 */
using System;
using System.Json;
using System.Collections;
using System.Collections.Generic;


using Android.OS;

using Android.Support.V4.App;

using Android.Views;
using Android.Widget;
using Android.Graphics;
using Android.Graphics.Drawables;

using Java.Util;
using ArrayList = System.Collections.ArrayList;

using Dorronex.Core;

using Android.Preferences;
using Android.App;
using System.Linq;
using Android.Content;


namespace MideRo
{
	/// <summary>
	/// Shows past results with a date header before each date group, plus banner rows.
	/// </summary>
	public class TeamResultsOverview : BaseListFragment
	{
		TeamsAdapter adapter;
        String StoredTeamsFileName = "selectedTeams";
        List<TeamItem> loadedTeamItems = new List<TeamItem>();
		
		/// <summary>
		/// Read from the arguments in OnCreateView; a value of 0 or less picks the module-wide
		/// results url in LoadTeamResults.
		/// </summary>
		int teamID;
		/// <summary>
		/// The bundle keys must match the ones OnCreateView reads; the module id is stored under
		/// "formID".
		/// </summary>
		public static TeamResultsOverview newInstance(int appID, int module, int teamID)
		{
			TeamResultsOverview f = new TeamResultsOverview();
			
			// Supply index input as an argument.
			Bundle args = new Bundle();
			args.PutInt("appID", appID);
			args.PutInt("formID", module);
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
			View view = inflater.Inflate(Resource.Layout.activity_sport_teams, container, false);

			// The shared teams layout has a stats section, which this screen hides.
			var statsComment = view.FindViewById<RelativeLayout> (Resource.Id.sportsEventStats);
			statsComment.Visibility = Android.Views.ViewStates.Gone;
			Bundle args = Arguments;
			
			AppId = args.GetInt("appID");
			FormId = args.GetInt("formID");
			teamID = args.GetInt("teamID");
			return view;
		}
		
		
		public override void  OnViewCreated(View view, Bundle savedInstanceState)
		{
			base.OnViewCreated(view, savedInstanceState);
			LoadTeamResults(teamID);
		}
		
		
		public override void OnListItemClick (ListView l, View v, int position, long id)
		{
			base.OnListItemClick (l, v, position, id);
		}
		
		/// <summary>
		/// Only builds the url and queues the request; the list stays empty until the finished
		/// handler runs and sets the adapter.
		/// </summary>
		private void LoadTeamResults(int team){
			RequestManager manager = RequestManager.Instance;
			Uri url = null;
			if (team > 0)
			{
				url = EntityUrls.SportResultsUrl(FormId,team);
			} else {
				url = EntityUrls.SportResultsUrl(FormId);
			}
			Console.WriteLine("Link is {0}",url.ToString());
			var resultsRequest = new EntityRequest<ResultsEntity>(url);
			resultsRequest.RequestFinishedEventHandler += (sender, e) => {
				// With no entity, the ListView keeps whatever adapter it had, if any.
				if (e.Entity == null)
				{
					Console.WriteLine("TeamsOverview is leeg");
					return;
				}
				ResultsAdapter resultsAdapter = new ResultsAdapter();

				
				// Starting at MaxValue makes the first result always open a header; reading
				// MatchDate.Value throws if a result has no date.
				DateTime newDate = DateTime.MaxValue;
				foreach (ResultItem result in e.Entity.Results )
				{
					// A header is added only when a result is earlier than every one before it, so
					// results are expected newest first; a later date gets no header of its own.
					if (result.MatchDate.Value < newDate)
					{
						newDate = result.MatchDate.Value;
						// addHeader drops a header whose date part is already listed, e.g. a 14:00
						// result after a 20:00 one on the same day lowers newDate, but no second
						// header appears.
						resultsAdapter.addHeader(newDate.ToString());
					}
					// addMatch appends a banner after every third result, so with 5 results there
					// is a banner after the third and a closing one at the end.
					resultsAdapter.addMatch(result);
				}
				// Fewer than three results, zero included, get one banner at the end.
				if (resultsAdapter.MatchesAdded() < 3)
				{
					
					resultsAdapter.addBanner("");	
				}
				// Past three results a closing banner is added when the count is not a multiple of
				// three, where addMatch already appended one.
				if (resultsAdapter.MatchesAdded() > 3 && resultsAdapter.MatchesAdded() > 3 && resultsAdapter.MatchesAdded() % 3 > 0)
				{
					resultsAdapter.addBanner("");
				}

				// Assigning the adapter is what shows the rows; Invalidate then asks for a redraw.
				ListView.Adapter = resultsAdapter;
				ListView.Invalidate();
			};
			
			// The request is only queued here; the handler above runs later, when it finishes.
			manager.AddRequest(resultsRequest); 
		}	



	}
	
	/// <summary>
	/// Same row model as MatchesAdapter: results, date header strings, and banner positions in
	/// mSeparatorsSet.
	/// </summary>
	class ResultsAdapter : BaseAdapter {
		const int TYPE_ITEM = 0;
		const int TYPE_SEPARATOR = 1;
		const int TYPE_MAX_COUNT = TYPE_SEPARATOR + 1;  
		
		
		/// <summary>
		/// Holds ResultItems, header strings and banner strings in display order; banners and
		/// headers are both strings, so only mSeparatorsSet tells them apart.
		/// </summary>
		ArrayList mData = new ArrayList();
		/// <summary>
		/// Date keys of the headers already added, used to drop duplicate headers.
		/// </summary>
		ArrayList headers = new ArrayList();
		LayoutInflater mInflater;
		/// <summary>
		/// Counts ResultItems only, not headers or banners; it drives the banner after every third
		/// result.
		/// </summary>
		int matchesAdded = 0;
		
		/// <summary>
		/// Positions in mData that hold banners, stored in a Java TreeSet.
		/// </summary>
		TreeSet mSeparatorsSet = new TreeSet();

		public ResultsAdapter() {
			mInflater = (LayoutInflater)Application.Context.GetSystemService(Context.LayoutInflaterService);
		}
		
		/// <summary>
		/// Returns null for every position; GetView reads row data from mData by position instead.
		/// </summary>
		public override Java.Lang.Object GetItem (int position)
		{
			return null;
		}
		
		
		//obligatory item count
		public override int Count {
			get {return mData.Count;}    
		}
		
		//needed to load and recycle items
		public override long GetItemId (int position)
		{
			// The position doubles as the id.
			return position;
		}
		
		//Add single elements to the end of the array
		public  void addMatch(ResultItem match) {
			mData.Add (match);
			matchesAdded++;
			NotifyDataSetChanged();
			if (matchesAdded % 3 == 0)
			{
				addBanner("");
			}
		}
		
		public  void addHeader(string header) {
			string headerKey = header.Split(" ".ToCharArray())[0];
			if (!headers.Contains(headerKey))
			{
				headers.Add (headerKey);
				mData.Add (header);
				NotifyDataSetChanged();
			}
		}
		
		
		
		public  void addBanner(string header) {
			
			
			AppDefaultsManager defaultsManager = AppDefaultsManager.Instance;
			
			BannerItem item = defaultsManager.getBanner();
			// A banner whose text key matches an existing header key is not added.
			if (item != null && !headers.Contains(header.Split(" ".ToCharArray())[0]))
			{
				mData.Add (header);
				// The recorded index is the row just appended, and it stays correct only while
				// rows are appended and never inserted or removed.
				mSeparatorsSet.Add (mData.Count - 1);

				NotifyDataSetChanged();
				
			}
		}

		public int MatchesAdded()
		{
			return matchesAdded;
		}	

		
		//get the things behind the item type
		public override int GetItemViewType (int position)
		{
			return (mSeparatorsSet.Contains(position) ? TYPE_SEPARATOR : TYPE_ITEM);
		}
		
		public override int ViewTypeCount {
			get { return TYPE_MAX_COUNT; }
		}
		
		//get the view for the item
		public override Android.Views.View GetView(int position, Android.Views.View convertView, ViewGroup parent)
		{
			int type = GetItemViewType(position);
			
			

			View view = null;
			
			
			
			// convertView is never reused, so each call inflates a new view and loads its bitmaps
			// again.
			switch (type)
			{
			case TYPE_ITEM: //normal item
				var item = mData[position];
				// TYPE_ITEM covers both results and header strings, which are told apart by the
				// stored object's type.
				if (item is ResultItem)
				{
					ResultItem match = mData[position] as ResultItem;
					view = mInflater.Inflate(Resource.Layout.activity_result_item, parent, false) as LinearLayout;
					RelativeLayout row = view.FindViewById(Resource.Id.listMain) as RelativeLayout;
					
					Bitmap button_listpage_77px = FileManager.GetTemplateBitmap("button_listpage_77px");
					
					Drawable dbutton_listpage_77px = new BitmapDrawable(Application.Context.Resources,button_listpage_77px);
					
					row.SetBackgroundDrawable(dbutton_listpage_77px);

					var hostTeam = view.FindViewById(Resource.Id.hostTeam) as TextView;
					hostTeam.SetTextStyle(TextStyleType.Listitem);
					hostTeam.SetText(match.HomeTeam + " - " + match.GuestTeam, TextView.BufferType.Normal);
					hostTeam.SetTypeface(Typeface.CreateFromAsset(global::Android.App.Application.Context.Assets, "Roboto-Regular.ttf"), TypefaceStyle.Normal);

					var score = view.FindViewById(Resource.Id.scoreText) as TextView;
					score.SetTextStyle(TextStyleType.Listitem);
					score.SetText(match.HomeTeamScore + " - " + match.GuestTeamScore, TextView.BufferType.Normal);
					score.SetTypeface(Typeface.CreateFromAsset(global::Android.App.Application.Context.Assets, "Roboto-Regular.ttf"), TypefaceStyle.Normal);
				} else if (item is String)
				{
					string header = mData[position] as string;
					view = mInflater.Inflate(Resource.Layout.SportResultHeader, parent, false) as RelativeLayout;
					
					Bitmap banner_agenda = FileManager.GetTemplateBitmap("banner_agenda");
					
					Drawable dbanner_agenda = new BitmapDrawable(Application.Context.Resources,banner_agenda);
					
					view.SetBackgroundDrawable(dbanner_agenda);
					var title = view.FindViewById(Resource.Id.HeaderText) as TextView;
					
					// The header text was made by DateTime.ToString and is parsed back here; it is
					// shown as the day and the full month name in the nl-NL culture.
					title.SetText(DateTime.Parse(header).ToString ("d MMMM", new System.Globalization.CultureInfo("nl-NL")), TextView.BufferType.Normal);
					title.SetTextStyle(TextStyleType.Header);
					title.SetTypeface(Typeface.CreateFromAsset(global::Android.App.Application.Context.Assets, "Roboto-Bold.ttf"), TypefaceStyle.Normal);
				}
				break;
				
			case TYPE_SEPARATOR: //advert item
				view = mInflater.Inflate(Resource.Layout.template_banner, parent, false) as LinearLayout;
				
				var img = view.FindViewById(Resource.Id.ContentImage) as ImageView;


				Bitmap horizontal_line = FileManager.GetTemplateBitmap("horizontal_line");
				
				Drawable dhorizontal_line = new BitmapDrawable(Application.Context.Resources,horizontal_line);

				
				img.SetBackgroundDrawable(dhorizontal_line);
				break;
			}
			
			return view;
		}
	}
}

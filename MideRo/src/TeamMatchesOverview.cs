/*
 * Shows a date-grouped list of sports matches for one team, or for the whole module when no team
 * is given, and opens a match's details on tap. newInstance packs the ids into the fragment
 * arguments, and OnCreateView reads them back. OnViewCreated then starts a request. Its completion
 * handler sorts the matches, fills a fresh MatchesAdapter with date headers, matches and banner
 * rows, and installs it on the list. MatchesAdapter keeps every row in one mixed list and tracks
 * banner positions separately so row types can be told apart.
 */
using System;
using System.Json;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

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
using Android.Content;


namespace MideRo
{
	public class TeamMatchesOverview : BaseListFragment
	{
		TeamsAdapter adapter;
        String StoredTeamsFileName = "selectedTeams";
		
		/// <summary>
		/// Team whose matches are shown; zero or less means all matches of the module.
		/// </summary>
		int teamID;
		/// <summary>
		/// The module argument is stored under the "formID" key, which OnCreateView reads back into
		/// FormId.
		/// </summary>
		public static TeamMatchesOverview newInstance(int appID, int module, int teamID)
		{
			TeamMatchesOverview f = new TeamMatchesOverview();
			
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

			var statsComment = view.FindViewById<RelativeLayout> (Resource.Id.sportsEventStats);
			statsComment.Visibility = Android.Views.ViewStates.Gone;
			Bundle args = Arguments;
			
			// The ids are read here, before OnViewCreated uses FormId and teamID to build the
			// request URL.
			AppId = args.GetInt("appID");
			FormId = args.GetInt("formID");
			teamID = args.GetInt("teamID");
			return view;
		}
		
		
		public override void  OnViewCreated(View view, Bundle savedInstanceState)
		{
			base.OnViewCreated(view, savedInstanceState);
			LoadTeamMatches(teamID);
			
		}
		
		/// <summary>
		/// Every match handed to the adapter in LoadTeamMatches is appended here as well.
		/// </summary>
		private List<MatchItem> loadedMatches = new List<MatchItem>();
		public override void OnListItemClick (ListView l, View v, int position, long id)
		{
			base.OnListItemClick (l, v, position, id);
			Console.WriteLine("Clicked on position {0}",position);

			RelativeLayout row = v.FindViewById(Resource.Id.listMain) as RelativeLayout;
			// Date header and banner rows have no listMain and open nothing.
			if (row == null) return;
			
			// Gives the tapped row its pressed background before navigating away.
			Bitmap listMain = FileManager.GetTemplateBitmap("button_listpage_77px_press");
			
			Drawable dlistMain = new BitmapDrawable(Resources,listMain);

			row.SetBackgroundDrawable(dlistMain);

			Android.Support.V4.App.FragmentTransaction transaction = Activity.SupportFragmentManager.BeginTransaction ();
			transaction.SetCustomAnimations(Android.Resource.Animation.SlideInLeft,Android.Resource.Animation.SlideOutRight,Android.Resource.Animation.SlideInLeft,Android.Resource.Animation.SlideOutRight);
				// The position indexes the adapter's mixed row list directly, since its GetItem
				// returns null for every row.
				MatchItem match = ((MatchesAdapter)ListView.Adapter).mData[position] as MatchItem;
				MatchDetailsScreen newFragment = MatchDetailsScreen.newInstance(AppId,FormId,match);
			transaction.Replace (Resource.Id.sportMainFrame, newFragment).AddToBackStack("dorronex");
			transaction.Commit ();
			// Runs the replace right away instead of leaving the commit to be processed later.
			Activity.SupportFragmentManager.ExecutePendingTransactions ();
		}
		
		private void LoadTeamMatches(int team){
			RequestManager manager = RequestManager.Instance;
			Uri url = null;
			// A positive team id selects the team-specific URL; otherwise the module-wide match
			// list is requested.
			if (team > 0)
			{
				url = EntityUrls.SportMatchesUrl(FormId,team);
			} else {
				url = EntityUrls.SportMatchesUrl(FormId);
			}
			Console.WriteLine("Link is {0}",url.ToString());
			var matchesRequest = new EntityRequest<MatchesEntity>(url);
			matchesRequest.RequestFinishedEventHandler += (sender, e) => {
				// A null entity leaves the list as it was.
				if (e.Entity == null)
				{
					Console.WriteLine("TeamsOverview is leeg");
					return;
				}
				MatchesAdapter tmpAdapter = new MatchesAdapter();

				DateTime? oldDate = null;
				List<MatchItem> matches = e.Entity.Matches.ToList<MatchItem>();

				// Sorting by start time makes the headers below come out in chronological order;
				// StartTime.Value throws if a match has no start time.
				matches.Sort(delegate(MatchItem first, MatchItem second)
				            {
					return DateTime.Compare(first.StartTime.Value, second.StartTime.Value);
				});
				foreach (MatchItem m in matches)
				{
					// A header is added for the first match and whenever the month or day differs
					// from the last header's date. The year is not compared, and addHeader also
					// drops a header whose key was seen before.
					if (oldDate == null)
					{
						tmpAdapter.addHeader(m.StartTime.ToString());
						oldDate = m.StartTime;
					} else
					{
					if (oldDate.Value.Month != m.StartTime.Value.Month ||
					    oldDate.Value.Day != m.StartTime.Value.Day)
					{
						tmpAdapter.addHeader(m.StartTime.ToString());
						oldDate = m.StartTime;
					}
					}

					loadedMatches.Add(m);
					System.Console.WriteLine("Match op {0} met {1}",m.StartTime,m.GuestTeam);
					tmpAdapter.addMatch(m);
				}

				// addMatch already inserts a banner after every third match, so these checks add
				// one more at the end when the matches don't fill a group of three. For example, 5
				// matches get a banner after the 3rd from addMatch and one here, since 5 % 3 = 2.
				// 3 matches get only the banner from addMatch, and 0 matches get none.
				if (tmpAdapter.addedItems() > 0 && tmpAdapter.addedItems() < 3)
				{
					tmpAdapter.addBanner("");	
				}
				if (tmpAdapter.addedItems() > 3 && tmpAdapter.addedItems() > 3 && tmpAdapter.addedItems() % 3 > 0)
				{
					int leftovers =	tmpAdapter.addedItems() % 3;
					tmpAdapter.addBanner("");
				}

				// A new adapter replaces any earlier one rather than updating it in place.
				ListView.Adapter = tmpAdapter;
				ListView.Invalidate();
			};
			
			manager.AddRequest(matchesRequest); 
		}	
		
	}

	/// <summary>
	/// Rows in mData are MatchItems, header strings and empty banner placeholders, and banner
	/// positions are kept in mSeparatorsSet.
	/// </summary>
	class MatchesAdapter : BaseAdapter {
		const int TYPE_ITEM = 0;
		const int TYPE_SEPARATOR = 1;
		const int TYPE_MAX_COUNT = TYPE_SEPARATOR + 1;  
		
		
		/// <summary>
		/// TeamMatchesOverview's click handler reads this directly, so each index here must equal
		/// its list position.
		/// </summary>
		internal ArrayList mData = new ArrayList();
		/// <summary>
		/// Header keys already added, used to skip duplicate date headers.
		/// </summary>
		ArrayList headers = new ArrayList();
		LayoutInflater mInflater;
		/// <summary>
		/// Counts matches only, not headers or banners. It drives both the every-third banner and
		/// the trailing-banner checks in the fragment.
		/// </summary>
		int matchesAdded = 0;
		
		TreeSet mSeparatorsSet = new TreeSet();
		
		private Drawable rowBack;
		private Drawable headerBack;
		private Drawable seperator;

		public MatchesAdapter() {
			mInflater = (LayoutInflater)Application.Context.GetSystemService(Context.LayoutInflaterService);
			Bitmap button_listpage_77px = FileManager.GetTemplateBitmap("button_listpage_77px");
			
			rowBack = new BitmapDrawable(Application.Context.Resources,button_listpage_77px);

			Bitmap banner_agenda = FileManager.GetTemplateBitmap("banner_agenda");
			
			headerBack = new BitmapDrawable(Application.Context.Resources,banner_agenda);

			Bitmap horizontal_line = FileManager.GetTemplateBitmap("horizontal_line");
			
			seperator = new BitmapDrawable(Application.Context.Resources,horizontal_line);
		}
		
		public override Java.Lang.Object GetItem (int position)
		{
			return null;
		}

		
		public int addedItems()
		{
			return matchesAdded;
		}	
		
		//obligatory item count
		public override int Count {
			get {return mData.Count;}    
		}
		
		//needed to load and recycle items
		public override long GetItemId (int position)
		{
			return position;
		}
		
		//Add single elements to the end of the array
		public  void addMatch(MatchItem match) {
			mData.Add (match);
			matchesAdded++;
			NotifyDataSetChanged();
			// Every third match is followed by a banner row, e.g. after matches 3, 6 and 9.
			if (matchesAdded % 3 == 0)
			{
				addBanner("");
			}
		}
		
		public  void addHeader(string header) {
			// The key is the text before the first space of the start-time string. When that text
			// is the date, matches at different times on one date share one header.
			string headerKey = header.Split(" ".ToCharArray())[0];
			if (!headers.Contains(headerKey))
			{
				headers.Add (headerKey);
				mData.Add (header);
				NotifyDataSetChanged();
			}
		}
		
		
		
		public  void addBanner(string header) {
			
			// Nothing is added when no banner is available, so both the row count and later row
			// positions depend on this call.
			BannerItem item = AppDefaultsManager.Instance.getBanner();
			if (item != null)
			{
				mData.Add (header);
				// Recording the new index makes GetItemViewType report the row as a separator, so
				// the empty placeholder string is never parsed as a header date.
				int tmpPosition = mData.Count - 1;
				mSeparatorsSet.Add (tmpPosition);
				NotifyDataSetChanged();
			}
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
			// A new view is inflated on every call, and convertView is not reused.
			int type = GetItemViewType(position);
			
			View view = null;
			
			
			

			switch (type)
			{
			case TYPE_SEPARATOR: //advert item
				view = mInflater.Inflate(Resource.Layout.template_banner, parent, false) as LinearLayout;
				
				var img = view.FindViewById(Resource.Id.ContentImage) as ImageView;
				// The banner row shows the horizontal line image as its background.
				img.SetBackgroundDrawable(seperator);

				break;

			default: //normal item

				// Non-banner rows are either a MatchItem or a header string made by
				// DateTime.ToString; any other row leaves view null.
				var item = mData[position];
				if (item is MatchItem)
				{
					MatchItem match = mData[position] as MatchItem;
					view = mInflater.Inflate(Resource.Layout.activity_match_item, parent, false) as RelativeLayout;
					RelativeLayout row = view.FindViewById(Resource.Id.listMain) as RelativeLayout;
					
					row.SetBackgroundDrawable(rowBack);
					
					var title = view.FindViewById(Resource.Id.MatchTitle) as TextView;
					title.SetTextStyle(TextStyleType.Listitem);
					title.SetTypeface(Typeface.CreateFromAsset(global::Android.App.Application.Context.Assets, "Roboto-Regular.ttf"), TypefaceStyle.Normal);
					

					RelativeLayout previewSection = view.FindViewById(Resource.Id.previewContainer) as RelativeLayout;
					previewSection.Visibility = ViewStates.Gone;

					// The row text is the 24-hour start time followed by host and guest, e.g.
					// "19:30    Home - Away".
					title.SetText(match.StartTime.Value.ToString("HH:mm", new System.Globalization.CultureInfo("nl-NL")) + "    "+ match.HostTeam + " - " + match.GuestTeam, TextView.BufferType.Normal);

					var arrowImage = view.FindViewById(Resource.Id.ListArrow) as ImageView;
					arrowImage.SetImageBitmap(FileManager.GetTemplateBitmap("listbutton_arrow"));
				} else if (item is String)
				{
					string header = mData[position] as string;
					view = mInflater.Inflate(Resource.Layout.SportResultHeader, parent, false) as RelativeLayout;
					view.SetBackgroundDrawable(headerBack);
					
					var title = view.FindViewById(Resource.Id.HeaderText) as TextView;
					
					// The header string is parsed back with the current culture, the one that
					// formatted it. It is then shown as the day and full Dutch month name, e.g. "5
					// maart".
					title.SetText(DateTime.Parse(header).ToString ("d MMMM", new System.Globalization.CultureInfo("nl-NL")), TextView.BufferType.Normal);
					title.SetTextStyle(TextStyleType.Header);
					title.SetTypeface(Typeface.CreateFromAsset(global::Android.App.Application.Context.Assets, "Roboto-Bold.ttf"), TypefaceStyle.Normal);
				}
				break;
			}
			
			return view;
		}
	}


}

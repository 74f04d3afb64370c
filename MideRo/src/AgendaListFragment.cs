using System;
using System.Collections.Generic;

using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Support.V4.App;

using Dorronex.Core;
using System.Json;

namespace MideRo
{
	/// <summary>
	/// This is the fragment containing the agenda list.
	/// </summary>
	public class AgendaListFragment : BaseListFragment 
	{
		AgendaEntity AgendaEntity;
		private bool future;
		private List<AgendaEventItem> events;
		private List<AgendaEventItem> actualEvents;
		private AgendaListAdapter adapt;
		/// <summary>
		/// Template JSON for the month header rows. Its name and date are placeholders; the name is
		/// overwritten with the section title.
		/// </summary>
		private JsonValue headerjson = JsonValue.Parse ("{\"name\":\"header\", \"id\":\"-1\",\"datecompute\":\"2000-01-01T00:00:00\"}"); 
		public AgendaListFragment() : base()
		{
		}

		public static AgendaListFragment newInstance(int appID, int Module, bool future) 
		{
			AgendaListFragment f = new AgendaListFragment();

			Bundle args = new Bundle();
			args.PutInt("appID", appID);
			args.PutInt("formID", Module);
			args.PutBoolean("Future", future);
			f.Arguments = args;

			return f;
		}
		
		public override void OnCreate(Bundle savedInstanceState) 
		{
			base.OnCreate(savedInstanceState);
		}
		
		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) 
		{
			View v = inflater.Inflate(Resource.Layout.list_fragment, container, false);
			RelativeLayout listLayout = v.FindViewById<RelativeLayout>(Resource.Id.list_layout);
			listLayout.Visibility = ViewStates.Gone;

			Bundle args = this.Arguments;
			AppId = args.GetInt("appID");
			FormId = args.GetInt("formID");
			future = args.GetBoolean ("Future");
			
			return v;
		}

		public override void OnStart()
		{
			base.OnStart ();
			// The Future argument picks which endpoint is requested. The request is sent again on
			// every OnStart.
			if (future == true) {
				LoadDataFuture ();
			}
			else if (future == false)
			{
				LoadDataPast();
			}

		}

		/// <summary>
		/// Starts the Request for the future events.
		/// This is called when the fragment is loaded up.
		/// </summary>
		private void LoadDataFuture()
		{
			RequestManager manager = RequestManager.Instance;
			var url = DebugUrls.AgendaFutureUrl (AppId, FormId);
			var request = new EntityRequest<AgendaFutureEntity>(url);
			bool validRequest = request != null;
			Console.WriteLine ("There is a valid request: {0}", validRequest);	

			request.RequestFinishedEventHandler += OnFutureRequestFinished;
			
			manager.AddRequest<AgendaFutureEntity>(request);	
		}

		/// <summary>
		/// Starts the Request for the past events.
		/// This is called when the fragment is loaded up.
		/// </summary>
		private void LoadDataPast()
		{
			RequestManager manager = RequestManager.Instance;
			var url = DebugUrls.AgendaPastUrl (AppId, FormId);
			var request = new EntityRequest<AgendaPastEntity>(url);
			bool validRequest = request != null;
			Console.WriteLine ("There is a valid request: {0}", validRequest);	
			
			request.RequestFinishedEventHandler += OnPastRequestFinished;
			
			manager.AddRequest<AgendaPastEntity>(request);	
		}

		/// <summary>
		/// This event is triggered when a member of the ListView is clicked.
		/// </summary>
		/// <param name="l">L.</param>
		/// <param name="v">V.</param>
		/// <param name="position">Position.</param>
		/// <param name="id">Identifier.</param>
		public override void OnListItemClick(Android.Widget.ListView l, View v, int position, long id) 
		{
			// Only event rows (view type 0) open details. Header and banner rows are ignored.
			if (ListAdapter.GetItemViewType (position) == 0) {
				var collectionBack = v.FindViewById (Resource.Id.collection_item_background) as RelativeLayout;
				var pressedImage = FileManager.GetTemplateBitmap("button_listpage_77px_press");
				Drawable d = new BitmapDrawable (Resources, pressedImage);
				collectionBack.SetBackgroundDrawable (d);
				// The pressed background is only a brief visual cue, so it is cleared after 500
				// ms.
				Handler handler = new Handler ();
				handler.PostDelayed ((Action)(() => { 
					collectionBack.SetBackgroundDrawable (null);
				}), 500);

				Android.Support.V4.App.FragmentTransaction ft = Activity.SupportFragmentManager.BeginTransaction();
				ft.SetCustomAnimations (Android.Resource.Animation.SlideInLeft, Android.Resource.Animation.SlideOutRight, Android.Resource.Animation.SlideInLeft, Android.Resource.Animation.SlideOutRight);

				// The adapter position counts headers and banners as well. getItemPosition turns
				// it into the number of event rows before it, which is the index into
				// actualEvents. Both lists must be filled in the same order for this to pick the
				// tapped event.
				var pos = adapt.getItemPosition (position);
				var item = actualEvents [pos];
				var eventFragment = AgendaEventOverviewFragment.newInstance (AppId, FormId, item.EventId);
				eventFragment.FragmentTitle = FragmentTitle;
				ft.Replace (Resource.Id.cont, eventFragment).AddToBackStack ("dorronex");
				ft.Commit ();
				// Runs the transaction at once, so the detail fragment is in place before this
				// handler returns.
				Activity.SupportFragmentManager.ExecutePendingTransactions ();
			}
		}

		/// <summary>
		/// This event is triggered when the request for the future events has finished.
		/// </summary>
		/// <param name="sender">Sender.</param>
		/// <param name="e">E.</param>
		private void OnFutureRequestFinished(Object sender, RequestFinishedEventArgs<AgendaFutureEntity> e)
		{
			// With no entity the list is left unset, so the layout keeps its initial state.
			if (e.Entity == null) {
				Console.WriteLine ("There is no entity");
				return;
			}
			AgendaEntity = e.Entity;

			events = new List<AgendaEventItem> ();
			actualEvents = new List<AgendaEventItem> ();
			adapt = new AgendaListAdapter ();
			foreach (AgendaEventSection section in AgendaEntity.Sections)
			{
				var sectionHeader = new AgendaEventItem (headerjson);
				Console.WriteLine (section.Title);
				sectionHeader.Name = section.Title;
				var sectionTitle = sectionHeader.Name;
				char[] delimiters = new char[] { ' '};
				string[] split = sectionTitle.Split (delimiters);
				// The section title is split on single spaces and its first two words are used, so
				// a title with no space throws IndexOutOfRangeException here; words after the
				// second are dropped.
				sectionHeader.Name = Utils.getDutchMonth(split[0]) + " " + split[1];
				events.Add (sectionHeader);
				adapt.addHeader (sectionHeader);
				foreach (AgendaEventItem item in section.Items) {
					events.Add (item);
					actualEvents.Add (item);
					adapt.addItem (item);
				}
			}
			// eventsAdded counts only event rows, not headers or banners. With fewer than 3
			// events no automatic banner was added, so one is appended at the end.
			if (adapt.addedItems () < 3) {
				adapt.addBanner ("");
			}
			// addItem already inserts a banner after every third event, so the count is checked
			// again here before another banner is appended. For example, 7 events gives 7 % 3 = 1,
			// so a banner is appended; 6 events gives 0, so none is. Both checks against 3 are the
			// same test.
			if (adapt.addedItems () > 3 && adapt.addedItems() > 3 && adapt.addedItems() % 3 > 0) {
				adapt.addBanner ("");
			}
			ListAdapter = adapt;
			foreach (AgendaEventItem item in events)
			{
				Console.WriteLine ("Agenda details {0} {1}", item.Name, item.Date.ToString());
			}
		}

		/// <summary>
		/// This event is triggered when the request for the past events has finished.
		/// </summary>
		/// <param name="sender">Sender.</param>
		/// <param name="e">E.</param>
		private void OnPastRequestFinished(Object sender, RequestFinishedEventArgs<AgendaPastEntity> e)
		{
			if (e.Entity == null) {
				Console.WriteLine ("There is no entity");
				return;
			}
			AgendaEntity = e.Entity;
			
			events = new List<AgendaEventItem> ();
			actualEvents = new List<AgendaEventItem> ();
			adapt = new AgendaListAdapter ();
			foreach (AgendaEventSection section in AgendaEntity.Sections)
			{
				var sectionHeader = new AgendaEventItem (headerjson);
				Console.WriteLine (section.Title);
				sectionHeader.Name = section.Title;
				var sectionTitle = sectionHeader.Name;
				char[] delimiters = new char[] { ' '};
				string[] split = sectionTitle.Split (delimiters);
				sectionHeader.Name = Utils.getDutchMonth(split[0]) + " " + split[1];
				events.Add (sectionHeader);
				adapt.addHeader (sectionHeader);
				foreach (AgendaEventItem item in section.Items) {
					events.Add (item);
					actualEvents.Add (item);
					adapt.addItem (item);
				}
			}
			if (adapt.addedItems () < 3) {
				adapt.addBanner ("");
			}
			if (adapt.addedItems () > 3 && adapt.addedItems() > 3 && adapt.addedItems() % 3 > 0) {
				adapt.addBanner ("");
			}
			ListAdapter = adapt;
			foreach (AgendaEventItem item in events)
			{
				Console.WriteLine ("Agenda details {0} {1}", item.Name, item.Date.ToString());
			}
		}
	}
}

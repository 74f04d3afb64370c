/*
 * newInstance packs the app, form and event ids into the arguments bundle. OnCreateView styles the
 * title bar and reads those ids back, and OnStart then requests the event's entity. When the
 * entity arrives, a fresh info fragment gets the ids, the title and the entity, and replaces
 * whatever sits in the info container. A null entity is only logged and leaves the container as it
 * was.
 */
using System;

using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Support.V4.App;

using Dorronex.Core;

namespace MideRo
{
	/// <summary>
	/// An agenda event's page: loads the event's details and shows them through an
	/// AgendaEventInfoFragment below the title bar.
	/// </summary>
	public class AgendaEventOverviewFragment : BaseFragment
	{
		public int EventId { get; private set; }

		public AgendaEventOverviewFragment() : base()
		{
		}

		public static AgendaEventOverviewFragment newInstance(int appID, int module, int eventID)
		{
			AgendaEventOverviewFragment fragment = new AgendaEventOverviewFragment();

			Bundle args = new Bundle();
			args.PutInt("appID", appID);
			// The module number goes under the key "formID", which is the key OnCreateView reads
			// it back from.
			args.PutInt("formID", module);
			args.PutInt("eventID", eventID);
			fragment.Arguments = args;

			return fragment;
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			View v = inflater.Inflate(Resource.Layout.AgendaEventOverview, container, false);

			RelativeLayout titleBar = v.FindViewById<RelativeLayout> (Resource.Id.agendaEventTitleBar);
			Drawable d = new BitmapDrawable (Resources, FileManager.GetTemplateBitmap ("title_bar"));
			var text = v.FindViewById<TextView> (Resource.Id.agendaEventTitleText);
			text.Text = FragmentTitle;
			titleBar.SetBackgroundDrawable (d);
			text.SetTypeface (Typeface.CreateFromAsset (Android.App.Application.Context.Assets, "Roboto-Bold.ttf"), TypefaceStyle.Normal);

			Bundle args = this.Arguments;
			// OnCreateView runs before OnStart, so the ids are already set when LoadData builds
			// its URL from them.
			AppId = args.GetInt("appID");
			FormId = args.GetInt("formID");
			EventId = args.GetInt("eventID");

			return v;
		}

		public override void OnStart()
		{
			base.OnStart ();
			// This runs on every start, so coming back to this page sends a new request and
			// replaces the info fragment again.
			LoadData ();
		}

		void LoadData()
		{
			RequestManager manager = RequestManager.Instance;
			var url = DebugUrls.AgendaEventUrl (AppId, FormId, EventId);
			Console.WriteLine ("[HSF] URL is {0}", url);
			var request = new EntityRequest<AgendaEventEntity>(url);

			request.RequestFinishedEventHandler += (sender, e) => {
				if (e.Entity == null) {
					Console.WriteLine ("There is no entity");
					return;
				}
				var fragment = AgendaEventInfoFragment.newInstance ();
				fragment.AppId = AppId;
				fragment.FormId = FormId;
				fragment.FragmentTitle = FragmentTitle;
				fragment.AgendaEntity = e.Entity;

				Android.Support.V4.App.FragmentTransaction ft = Activity.SupportFragmentManager.BeginTransaction();
				ft.Replace (Resource.Id.agendaEventInfoContainer, fragment);
				ft.Commit ();
				// Runs the queued replacement at once instead of leaving it for a later pass of
				// the main loop.
				Activity.SupportFragmentManager.ExecutePendingTransactions ();
			};

			manager.AddRequest<AgendaEventEntity>(request);
		}
	}
}

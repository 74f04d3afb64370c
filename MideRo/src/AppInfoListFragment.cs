/*
 * OnCreateView styles the title bar, reads the app and form ids, and builds the about and accounts
 * rows hidden, each wired to open its own page. OnStart requests the app info entity. When the
 * entity arrives it is kept in AppInfo, and its ShowAbout and ShowAccount flags set the rows'
 * visibility. Open hands the ids and title to the chosen page and pushes it onto the back stack
 * with slide animations, so Back returns to this list.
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
	/// The app info section: a row for the about page and a row for the accounts page, each shown
	/// only when the app info entity's flag allows it.
	/// </summary>
	public class AppInfoListFragment : BaseFragment
	{
		/// <summary>
		/// Null until a request finishes with an entity. The about row's click reads it when
		/// tapped, not when wired, and the row only becomes visible after this is set.
		/// </summary>
		AppInfoEntity AppInfo;
		RelativeLayout aboutRow, accountsRow;

		public AppInfoListFragment() : base()
		{
		}

		public static AppInfoListFragment newInstance(int appID, int module)
		{
			AppInfoListFragment f = new AppInfoListFragment();

			Bundle args = new Bundle();
			args.PutInt("appID", appID);
			args.PutInt("formID", module);
			f.Arguments = args;

			return f;
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			View v = inflater.Inflate(Resource.Layout.AppInfoList, container, false);

			RelativeLayout titleBar = v.FindViewById<RelativeLayout> (Resource.Id.appInfoTitleBar);
			Drawable titleBackground = new BitmapDrawable (Resources, FileManager.GetTemplateBitmap ("title_bar"));
			var text = v.FindViewById<TextView> (Resource.Id.appInfoTitleText);
			text.Text = FragmentTitle;
			titleBar.SetBackgroundDrawable (titleBackground);
			text.SetTypeface (Typeface.CreateFromAsset (Android.App.Application.Context.Assets, "Roboto-Bold.ttf"), TypefaceStyle.Normal);

			Bundle args = this.Arguments;
			AppId = args.GetInt("appID");
			FormId = args.GetInt("formID");

			// Both rows stay hidden until the entity says which of them to show.
			aboutRow = SetRow (v, Resource.Id.appInfoAboutRow, Resource.Id.appInfoAboutText, Resource.Id.appInfoAboutArrow, "Over deze app");
			aboutRow.Click += (sender, e) => Open (new AppInfoAbout (AppInfo));
			accountsRow = SetRow (v, Resource.Id.appInfoAccountsRow, Resource.Id.appInfoAccountsText, Resource.Id.appInfoAccountsArrow, "Accounts");
			accountsRow.Click += (sender, e) => Open (AppInfoAccounts.newInstance ());

			return v;
		}

		public override void OnStart()
		{
			base.OnStart ();
			LoadData ();
		}

		/// <summary>
		/// Serves both rows. It gives the row its list-button background and hides it, sets the
		/// title's text, style and font, and sets the arrow image. It then returns the row so the
		/// caller can keep it and attach its click.
		/// </summary>
		RelativeLayout SetRow(View v, int rowId, int textId, int arrowId, string title)
		{
			var row = v.FindViewById<RelativeLayout> (rowId);
			row.SetBackgroundDrawable (new BitmapDrawable (Resources, FileManager.GetTemplateBitmap ("button_listpage_77px")));
			row.Visibility = ViewStates.Gone;

			var text = v.FindViewById<TextView> (textId);
			text.Text = title;
			text.SetTextStyle (TextStyleType.ListTitles);
			text.SetTypeface (Typeface.CreateFromAsset (Android.App.Application.Context.Assets, "Roboto-Regular.ttf"), TypefaceStyle.Normal);

			v.FindViewById<ImageView> (arrowId).SetImageBitmap (FileManager.GetTemplateBitmap ("listbutton_arrow"));
			return row;
		}

		void LoadData()
		{
			RequestManager manager = RequestManager.Instance;
			var url = DebugUrls.AppInfoUrl (AppId, FormId);
			Console.WriteLine ("[HSF] URL is {0}", url);
			var request = new EntityRequest<AppInfoEntity>(url);

			request.RequestFinishedEventHandler += (sender, e) => {
				if (e.Entity == null) {
					Console.WriteLine ("There is no entity");
					return;
				}
				AppInfo = e.Entity;
				// Each flag sets its row on its own. Because the request repeats on every start, a
				// later response can hide a row that an earlier one showed.
				aboutRow.Visibility = AppInfo.ShowAbout ? ViewStates.Visible : ViewStates.Gone;
				accountsRow.Visibility = AppInfo.ShowAccount ? ViewStates.Visible : ViewStates.Gone;
			};

			manager.AddRequest<AppInfoEntity>(request);
		}

		void Open(BaseFragment fragment)
		{
			fragment.AppId = AppId;
			fragment.FormId = FormId;
			fragment.FragmentTitle = FragmentTitle;

			Android.Support.V4.App.FragmentTransaction ft = Activity.SupportFragmentManager.BeginTransaction();
			ft.SetCustomAnimations (Android.Resource.Animation.SlideInLeft, Android.Resource.Animation.SlideOutRight, Android.Resource.Animation.SlideInLeft, Android.Resource.Animation.SlideOutRight);
			// AddToBackStack lets Back undo this replacement and bring the list back. The third
			// and fourth animation arguments play on that pop.
			ft.Replace (Resource.Id.fragment_container, fragment).AddToBackStack ("dorronex");
			ft.Commit ();
			Activity.SupportFragmentManager.ExecutePendingTransactions ();
		}
	}
}

/*
 * Shows a news screen that first downloads a form's news configuration, then hosts either the
 * official news list or the Twitter users list in its NewsFragment container. newInstance stores
 * the app and form ids in Arguments, and OnCreateView reads them back while preparing the title
 * and four hidden buttons. OnStart then schedules LoadData. When both feeds are enabled, the first
 * two buttons switch between child fragments, and ShowingNews tracks which one is on screen so a
 * tap on the current tab does nothing. FragmentTitle must be set before the view is created,
 * because it is read there and passed on to each child fragment.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Support;
using Android.Support.V4;
using Android.Support.V4.App;
using Android.Util;
using Dorronex.Core;
namespace MideRo
{
	public class NewsOverviewFragment : BaseFragment
	{
		Button[] Buttons;
		public NewsConfigEntity NewsConfig { get; private set; }
		BitmapDrawable buttonBack, buttonBackPressed;
		bool ShowingNews;
		LinearLayout buttonBar;
		
		public NewsOverviewFragment() : base() {}
		
		public static NewsOverviewFragment newInstance(int appID, int formID){
			// Declare new fragment instance
			var fragment = new NewsOverviewFragment();
			// The ids travel in the Arguments bundle, which Android keeps when it recreates the
			// fragment.
			Bundle args = new Bundle();
			args.PutInt("appID", appID);
			args.PutInt("formID", formID);
			fragment.Arguments = args;
			return fragment;
		}
		
		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState){			
			// Load and inflate fragment and define controls			
			View v = inflater.Inflate(Resource.Layout.NewsOverviewFragment, container, false);
			RelativeLayout titleBar = v.FindViewById<RelativeLayout>(Resource.Id.newsTitleBar);
			
			// Title Background
			Bitmap titleBitmap = FileManager.GetTemplateBitmap("title_bar");			
			Drawable titleBackground = new BitmapDrawable(Resources, titleBitmap);
			TextView title = v.FindViewById<TextView>(Resource.Id.newsTitleText);
			title.Text = FragmentTitle;
			titleBar.SetBackgroundDrawable(titleBackground);
			title.SetTypeface(Typeface.CreateFromAsset(Android.App.Application.Context.Assets, "Roboto-Bold.ttf"), TypefaceStyle.Normal);
			
			// The fragment must be created through newInstance, because otherwise Arguments is
			// null here.
			Bundle args = Arguments;
        	
			AppId = args.GetInt("appID");
        	FormId = args.GetInt("formID");
        	
        	buttonBar = v.FindViewById<LinearLayout>(Resource.Id.buttonBar);
			
			Bitmap buttonBackBitmap = FileManager.GetTemplateBitmap("button_medium");
			buttonBack = new BitmapDrawable(Resources, buttonBackBitmap);
			Bitmap buttonBackPressedBitmap = FileManager.GetTemplateBitmap("button_medium_press");
			buttonBackPressed = new BitmapDrawable(Resources, buttonBackPressedBitmap);
			// All four buttons start hidden with the normal background. LoadData reveals only the
			// first two, and only when both feeds are enabled.
			Buttons = new Button[4];
			Buttons[0] = v.FindViewById (Resource.Id.Button0) as Button;
			Buttons[1] = v.FindViewById (Resource.Id.Button1) as Button;
			Buttons[2] = v.FindViewById (Resource.Id.Button2) as Button;
			Buttons[3] = v.FindViewById (Resource.Id.Button3) as Button;
			for(int i = 0; i < Buttons.Length; i++){
				Buttons[i].SetBackgroundDrawable(buttonBack);
				Buttons[i].Visibility = ViewStates.Gone;
			}
			return v;					
		}
		
		public override void OnStart(){
			base.OnStart();
			
			var handler = new Handler();
			// LoadData runs 400 ms after every start, so each return to the started state sends a
			// new configuration request.
			handler.PostDelayed(() => { LoadData(); }, 400);
		}
		
		void LoadData(){
			var manager = RequestManager.Instance;
			var url = DebugUrls.NewsConfigUrl(AppId, FormId);
			Console.WriteLine("[HSF] URL is {0}", url);
			var getConfigRequest = new EntityRequest<NewsConfigEntity>(url);
			bool isValid = getConfigRequest != null;
			Console.WriteLine("There is a valid request: {0}", isValid);
			getConfigRequest.RequestFinishedEventHandler += delegate(object sender, RequestFinishedEventArgs<NewsConfigEntity> e) {
				// Without a configuration, the buttons stay hidden and no child fragment is
				// loaded.
				if(e.Entity == null){
					Console.WriteLine("There is no entity");
					return;
				}			
				NewsConfig = e.Entity;
			
				// Both flags set shows the Officieel/Twitter buttons and opens official news.
				// Exactly one flag set hides the bar and opens that feed. Neither set leaves the
				// container empty.
				if(NewsConfig.ShowOfficial && NewsConfig.ShowTwitter){
					Buttons[0].Visibility = ViewStates.Visible;
					Buttons[0].Text = "Officieel";
					Buttons[0].SetTextStyle(TextStyleType.Normal);
					Buttons[0].SetTypeface(Typeface.CreateFromAsset(Android.App.Application.Context.Assets, "Roboto-Bold.ttf"), TypefaceStyle.Normal);
					Buttons[0].SetTextSize(ComplexUnitType.Dip, 16);
					// The official tab starts highlighted because LoadNewsFragment is called at
					// the end of this branch.
					Buttons[0].SetBackgroundDrawable(buttonBackPressed);
					
					Buttons[1].Visibility = ViewStates.Visible;
					Buttons[1].Text = "Twitter";
					Buttons[1].SetTextStyle(TextStyleType.Normal);
					Buttons[1].SetTypeface(Typeface.CreateFromAsset(Android.App.Application.Context.Assets, "Roboto-Bold.ttf"), TypefaceStyle.Normal);
					Buttons[1].SetTextSize(ComplexUnitType.Dip, 16);
					
					
					Buttons[0].Click += delegate(object buttonSender, EventArgs buttonArgs) {
						// Acts only while Twitter is showing, so tapping the active tab does not
						// reload it. All buttons are reset to the normal background before the
						// tapped one is marked.
						if(ShowingNews == false){
							foreach(Button b in Buttons){
								b.SetBackgroundDrawable(buttonBack);	
							}
							Buttons[0].SetBackgroundDrawable(buttonBackPressed);
							LoadNewsFragment();
						}			
					};
					Buttons[1].Click += delegate(object buttonSender, EventArgs buttonArgs) {
						// Mirrors the official tab: acts only while news is showing.
						if(ShowingNews == true){
							foreach(Button b in Buttons){
								b.SetBackgroundDrawable(buttonBack);	
							}
							Buttons[1].SetBackgroundDrawable(buttonBackPressed);
							LoadTwitterFragment();
						}			
					};
					LoadNewsFragment();
				}
				else if(NewsConfig.ShowOfficial && !NewsConfig.ShowTwitter){
					
					buttonBar.Visibility = ViewStates.Gone;
					LoadNewsFragment();
				}
				else if(!NewsConfig.ShowOfficial && NewsConfig.ShowTwitter){
					LoadTwitterFragment();
					buttonBar.Visibility = ViewStates.Gone;
				}
				
			}; 
			
			manager.AddRequest(getConfigRequest);
		}
		
		void LoadNewsFragment(){
			// Set before the swap so both button handlers see the new tab immediately.
			ShowingNews = true;
			// The configuration is passed through newInstance here, while LoadTwitterFragment sets
			// it as a property after creating its child.
			NewsListFragment newsFragment = NewsListFragment.newInstance(AppId, FormId, NewsConfig);
			newsFragment.FragmentTitle = FragmentTitle;
			// The fragment must be attached, since Activity is dereferenced. Replace removes
			// whichever child currently fills NewsFragment.
			Android.Support.V4.App.FragmentTransaction transaction = this.Activity.SupportFragmentManager.BeginTransaction();
			transaction.SetCustomAnimations(Android.Resource.Animation.FadeIn, Android.Resource.Animation.FadeOut, Android.Resource.Animation.FadeIn, Android.Resource.Animation.FadeOut);
			transaction.Replace(Resource.Id.NewsFragment, newsFragment);
			transaction.Commit();
			// Runs the committed transaction right away instead of on a later main-loop pass.
			this.Activity.SupportFragmentManager.ExecutePendingTransactions();
		}
		
		void LoadTwitterFragment(){
			ShowingNews = false;
			TwitterUsersFragment twitterFragment = TwitterUsersFragment.newInstance(AppId, FormId);
			twitterFragment.FragmentTitle = FragmentTitle;
			twitterFragment.NewsConfig = this.NewsConfig;
			Android.Support.V4.App.FragmentTransaction transaction = this.Activity.SupportFragmentManager.BeginTransaction();
			transaction.SetCustomAnimations(Android.Resource.Animation.FadeIn, Android.Resource.Animation.FadeOut, Android.Resource.Animation.FadeIn, Android.Resource.Animation.FadeOut);
			transaction.Replace(Resource.Id.NewsFragment, twitterFragment);
			transaction.Commit();
			this.Activity.SupportFragmentManager.ExecutePendingTransactions();
		}
	}
}

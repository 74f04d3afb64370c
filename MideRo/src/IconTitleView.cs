/*
 * Builds a tappable menu tile from the iconitempure layout that shows a module's title and
 * template icon, and opens that module's screen when tapped. The constructor taking a ModuleItem
 * fills in the title, font and both icon bitmaps and attaches the touch handler. The plain
 * constructor only inflates the layout and finds the views, which leaves AppModule unset and adds
 * no touch handling. HandleClick reads AppModule and AppId, so SetAppId and a module must be in
 * place before the user taps. The target fragment is chosen by the module id and, for media
 * modules, also by media type.
 */
using System;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Util;
using Android.Graphics.Drawables;
using Android.Graphics;
using Android.Support.V4.App;
using Dorronex.Core;
using Android.OS;

namespace MideRo
{
	class IconTitleView : LinearLayout
	{
		public ImageView Icon { get; private set; }
		public TextView Title { get; private set; }
		public ModuleItem AppModule { get; private set; }
		/// <summary>
		/// Kept so HandleClick can cast it to FragmentActivity and reach its fragment manager. The
		/// view must therefore be created with such an activity.
		/// </summary>
		Context context { get; set; }

		public int AppId { get; private set; }

		Bitmap iconNormal { get; set; }
		Bitmap iconPressed { get; set; }

		public IconTitleView (Context context, IAttributeSet attrs, ModuleItem module) : base (context, attrs)
		{
			this.context = context;
			LayoutInflater inflater = (LayoutInflater)context.GetSystemService (Context.LayoutInflaterService);

			inflater.Inflate (Resource.Layout.iconitempure, this, true);
			Icon = FindViewById<ImageView> (Resource.Id.BioIcon);
			Title = FindViewById<TextView> (Resource.Id.BioTitle);
			AppModule = module;

			// The title text comes from the module. GetTitle reads it back later, so SetTitle also
			// changes the title given to the fragment that a tap opens.
			Title.Text = module.Title;
			Title.SetTextStyle (TextStyleType.IconTitle);

			Title.SetTypeface (Typeface.CreateFromAsset (context.Assets, "Roboto-Regular.ttf"), TypefaceStyle.Normal);

			// Both icon states are loaded once here and swapped by the touch handler below.
			this.iconNormal = FileManager.GetTemplateBitmap (module.IconName);
			string pressedIconName = module.IconName + "_press";
			this.iconPressed = FileManager.GetTemplateBitmap (pressedIconName);
			Icon.SetImageBitmap (iconNormal);

			Touch += (object sender, View.TouchEventArgs e) => {
				// On press, the pressed icon shows and a reset to the normal icon is scheduled for
				// 500 ms later, which happens even if no release arrives. On release, the normal
				// icon returns and the click is handled. Other actions, such as move or cancel,
				// change nothing.
				if (e.Event.Action == MotionEventActions.Down) {
					
					Icon.SetImageBitmap (iconPressed);

					// A Handler created without a looper binds to the current thread, here the one
					// delivering touch events, so the delayed reset runs on that thread.
					Handler handler = new Handler();
					handler.PostDelayed(() => { 
						Icon.SetImageBitmap (iconNormal);
					}, 500);
				}
				else if (e.Event.Action == MotionEventActions.Up) {
					Icon.SetImageBitmap (iconNormal);

					HandleClick();
				}
			};

		}

		public IconTitleView (Context context, IAttributeSet attrs)
			: base (context, attrs)
		{
			this.context = context;
			LayoutInflater inflater = (LayoutInflater)context.GetSystemService (Context.LayoutInflaterService);

			inflater.Inflate (Resource.Layout.iconitempure, this, true);

			Icon = FindViewById<ImageView> (Resource.Id.BioIcon);
			Title = FindViewById<TextView> (Resource.Id.BioTitle);
		}
		
		/// <summary>
		/// AppId is 0 until this is called, and HandleClick passes it to each target fragment.
		/// </summary>
		public void SetAppId(int AppId)
		{
			this.AppId = AppId;
		}

		public void SetTitle(string title)
		{
			this.Title.Text = title;
		}
		
		public void SetIcon(Android.Graphics.Drawables.Drawable icon) {

			Icon.SetImageDrawable (icon);

		}

		public void SetIcon(Bitmap icon) {

			Icon.SetImageBitmap (icon);

		}

		public string GetTitle() {
			return this.Title.Text;
		}

		/// <summary>
		/// Replaces the module that HandleClick reads, but does not reload the title or the icons.
		/// </summary>
		public void SetModuleItem(ModuleItem module) {
			this.AppModule = module;
		}

		/// <summary>
		/// Each case follows one pattern: create the fragment, give it this tile's title, replace
		/// fragment_container with slide animations under the back-stack name "dorronex", commit,
		/// and execute pending transactions so the change is immediate. A module id with no case
		/// begins a transaction that is never committed, so the tap does nothing.
		/// </summary>
		void HandleClick ()
		{
			var transaction = ((FragmentActivity)context).SupportFragmentManager.BeginTransaction ();
			transaction.SetCustomAnimations (Android.Resource.Animation.SlideInLeft, Android.Resource.Animation.SlideOutRight,
			                                 Android.Resource.Animation.SlideInLeft, Android.Resource.Animation.SlideOutRight);
			
			switch (this.AppModule.ModuleId) {
			case 6:
				NewsOverviewFragment newsFragment = NewsOverviewFragment.newInstance (AppId, this.AppModule.FormId);
				newsFragment.FragmentTitle = this.GetTitle ();
				
				transaction.Replace (Resource.Id.fragment_container, newsFragment).AddToBackStack ("dorronex");
				transaction.Commit ();
				((FragmentActivity)context).SupportFragmentManager.ExecutePendingTransactions ();
				break;
			
			case 2:
				BiographyFragment biographyFragment = BiographyFragment.newInstance (AppId, this.AppModule.FormId);
				biographyFragment.FragmentTitle = this.GetTitle ();
				
				transaction.Replace (Resource.Id.fragment_container, biographyFragment).AddToBackStack ("dorronex");
				transaction.Commit ();
				((FragmentActivity)context).SupportFragmentManager.ExecutePendingTransactions ();
				break;
			
			case 14:
				TeamsOverviewFragment teamsFragment = TeamsOverviewFragment.newInstance (AppId, this.AppModule.FormId);
				teamsFragment.FragmentTitle = this.GetTitle ();
				
				transaction.Replace (Resource.Id.fragment_container, teamsFragment).AddToBackStack ("dorronex");
				transaction.Commit ();
				((FragmentActivity)context).SupportFragmentManager.ExecutePendingTransactions ();
				break;
			
			case 3:
				// Module id 3 branches on MediaType, compared case-insensitively against Music,
				// CollectionBasic, Photo and Video. The checks are independent ifs, and a type
				// matching none of them opens nothing.
				if (this.AppModule.MediaType.Equals ("Music", StringComparison.OrdinalIgnoreCase)) {
					// Music receives the whole module instead of just the form id.
					MusicListFragment musicFragment = MusicListFragment.newInstance (AppId, this.AppModule);
					musicFragment.FragmentTitle = this.GetTitle ();
					
					transaction.Replace (Resource.Id.fragment_container, musicFragment).AddToBackStack ("dorronex");
					transaction.Commit ();
					((FragmentActivity)context).SupportFragmentManager.ExecutePendingTransactions ();
				}
				
				if (this.AppModule.MediaType.Equals ("CollectionBasic", StringComparison.OrdinalIgnoreCase)) {					
					CollectionBasicListFragment collectionFragment = CollectionBasicListFragment.newInstance (AppId, this.AppModule.FormId);
					collectionFragment.FragmentTitle = this.GetTitle ();
					
					transaction.Replace (Resource.Id.fragment_container, collectionFragment).AddToBackStack ("dorronex");
					transaction.Commit ();
					((FragmentActivity)context).SupportFragmentManager.ExecutePendingTransactions ();
				}
				if (this.AppModule.MediaType.Equals ("Photo", StringComparison.OrdinalIgnoreCase)) {
					PhotoAlbumOverviewList albumFrag = PhotoAlbumOverviewList.newInstance (AppId, this.AppModule.FormId);
					albumFrag.FragmentTitle = this.GetTitle ();
					
					transaction.Replace (Resource.Id.fragment_container, albumFrag).AddToBackStack ("dorronex");
					transaction.Commit ();
					((FragmentActivity)context).SupportFragmentManager.ExecutePendingTransactions ();
				}
				if (this.AppModule.MediaType.Equals ("Video", StringComparison.OrdinalIgnoreCase)) {
					VideoAlbumList videoAlbum = VideoAlbumList.newInstance (AppId, this.AppModule.FormId);
					videoAlbum.FragmentTitle = this.GetTitle ();
					
					transaction.Replace (Resource.Id.fragment_container, videoAlbum).AddToBackStack ("dorronex");
					transaction.Commit ();
					((FragmentActivity)context).SupportFragmentManager.ExecutePendingTransactions ();
				}
				break;
			
			case 8:
				AppInfoListFragment infoFragment = AppInfoListFragment.newInstance (AppId, this.AppModule.FormId);
				infoFragment.FragmentTitle = this.GetTitle ();
				
				transaction.Replace (Resource.Id.fragment_container, infoFragment).AddToBackStack ("dorronex");
				transaction.Commit ();
				((FragmentActivity)context).SupportFragmentManager.ExecutePendingTransactions ();
				
				break;
			
			case 9:
				LinkListFragment linkFragment = LinkListFragment.newInstance (AppId, this.AppModule.FormId);
				linkFragment.FragmentTitle = this.GetTitle ();
				
				transaction.Replace (Resource.Id.fragment_container, linkFragment).AddToBackStack ("dorronex");
				transaction.Commit ();
				((FragmentActivity)context).SupportFragmentManager.ExecutePendingTransactions ();
				break;
			
			case 10:
				// Comments receive the whole module and a true flag rather than just the form id.
				CommentsListFragment commentFragment = CommentsListFragment.newInstance (AppId, this.AppModule, true);
				commentFragment.FragmentTitle = this.GetTitle ();
				
				transaction.Replace (Resource.Id.fragment_container, commentFragment).AddToBackStack ("dorronex");
				transaction.Commit ();
				((FragmentActivity)context).SupportFragmentManager.ExecutePendingTransactions ();
				break;
			
			case 7:
				AgendaOverviewFragment agendaFragment = AgendaOverviewFragment.newInstance (AppId, this.AppModule.FormId);
				agendaFragment.FragmentTitle = this.GetTitle ();
				
				transaction.Replace (Resource.Id.fragment_container, agendaFragment).AddToBackStack ("dorronex");
				transaction.Commit ();
				((FragmentActivity)context).SupportFragmentManager.ExecutePendingTransactions ();
				break;
			case 13: // store 
				StoreFragment storeFragment = StoreFragment.newInstance(AppId, this.AppModule.FormId);
				storeFragment.FragmentTitle = this.GetTitle ();
				
				transaction.Replace (Resource.Id.fragment_container, storeFragment).AddToBackStack ("dorronex");
				transaction.Commit ();
				((FragmentActivity)context).SupportFragmentManager.ExecutePendingTransactions ();
				
				break;
			}
		}
	}
}

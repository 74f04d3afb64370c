/*
 * Builds the home screen of an app from a HomeScreenEntity: a rotating header image, a grid of
 * module tiles, news items and the audio player. The entity is fetched over the network until one
 * fetch has succeeded in the running application, which the application's retrievedOnce flag
 * records; the response is cached under its URL and later home screens read it back from that
 * cache. Both sources lead into an initScreen overload, which loads the header image, builds the
 * tile rows from AppModules, hands news and audio items to the shared application object and may
 * start playback.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Support.V4.App;
using Android.Util;
using Android.Views;
using Android.Widget;
using Dorronex.Core;
using System.IO;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Provider;


namespace MideRo
{
    public class HomeScreenFragment : BaseFragment
    {
        /// <summary>
        /// Set from the entity before AddHomescreenButtons runs, which reads its length and items.
        /// </summary>
        ModuleItem[] AppModules;
        HomeScreenEntity homeEnt;

        public HomeScreenFragment() { }

        /// <summary>
        /// AppId is set directly and also put in the arguments, since OnCreateView overwrites AppId
        /// from the "appID" argument.
        /// </summary>
        public static HomeScreenFragment newInstance(int appID){
            var f = new HomeScreenFragment();
            f.AppId = appID;
            var args = new Bundle();
            args.PutInt("appID",appID);
            f.Arguments = args;
            return f;
        }
        public override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);
            // Restored in OnCreate, but OnCreateView reads the arguments afterwards, so the
            // argument value is the one used.
            outState.PutInt("appID", AppId);
        }
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            Console.WriteLine("On create");
            if(savedInstanceState != null){
                AppId = savedInstanceState.GetInt("appID");
            }
        }
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            Console.WriteLine("[HSF] Fragment gestart (on create view)");
            View InflatedView = inflater.Inflate(Resource.Layout.HomeScreenFragment, container, false);
            Console.WriteLine("[HSF] Layout geladen");

            // Arguments must have been set, as newInstance does; otherwise this line throws.
            this.AppId = this.Arguments.GetInt("appID");
            return InflatedView;
        }
        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            // Loading starts once the layout is inflated, since initScreen finds its views through
            // the activity.
            LoadHomeScreen(AppId,0);
        }

        void LoadHomeScreen(int appId, int clientId) { 
            Console.WriteLine("[HSF] Loading home screen");
            RequestManager RequestManager = RequestManager.Instance;

            //URL samenstellen
            Uri url = DebugUrls.HomeScreenUrl(appId, 0);

            var _cacheManager = new CacheManager();
            var appl = DorronexApplication.Current;
            // retrievedOnce becomes true only when a non-null entity arrives, so a failed or empty
            // answer leaves it false and the next home screen tries the network again.
            if(!appl.retrievedOnce){
                Console.WriteLine("[HSF] URL is {0}", url);
                EntityRequest<HomeScreenEntity> request = new EntityRequest<HomeScreenEntity>(url);

                bool validRequest = (request != null) ? true : false;
                Console.WriteLine("There is a valid request: {0}", validRequest);

                //start request
                request.RequestFinishedEventHandler += (sender, e) => {
                    // A detached fragment has no activity, so a late answer is dropped.
                    if (Activity == null) return;
                    if (e.Entity == null) { Console.WriteLine("There is no entity"); }
                    else {
                        Console.WriteLine("There is an entity, moving on");
                        AppModules = e.Entity.ModuleItems;
                        var cache = new CacheManager();
                        // Stored under the same url that the cached branch below looks up.
                        cache.CacheResponse(url,"homescreen",e.Entity.stream);
                        appl.retrievedOnce =  true;
                        initScreen(e);
                    }
                };
                
                RequestManager.AddRequest(request);
            }
            else{
                // The cached branch runs at once without a request and relies on the response
                // stored by the first successful fetch.
                var cached =  _cacheManager.CachedResponse(url);
                var stream = cached.ResponseStream;
                HomeScreenEntity e = new HomeScreenEntity(stream);
                if(e != null){
                    initScreen(e);
                }
            }
        }
        /// <summary>
        /// Header rotation: the activity's header_index picks the image and then advances, wrapping
        /// to 0; with three images, successive calls show indexes 0, 1, 2, 0, so each new home
        /// screen shows the next image while the activity lives.
        /// </summary>
        void initScreen(HomeScreenEntity ent){
            AppModules = ent.ModuleItems;
            if(ent.Header.ImageUrls.Length>0) {
                var act = (MainActivity)this.Activity;

                homeEnt = ent;
                LoadImage(ent.Header.ImageUrls[act.header_index]);

                if(act.header_index < ent.Header.ImageUrls.Length-1) {
                    act.header_index += 1;
                } else {
                    act.header_index = 0;
                }
            }else{
                // With no header images the header icon is hidden.
                var icon = Activity.FindViewById<ImageView>(Resource.Id.headerIcon);
                icon.Visibility = ViewStates.Gone;
            }

            //buttons
            AddHomescreenButtons();

            //news info items
            if(ent.NewsInfoItems.Length > 0){
                // Only a non-empty list replaces the application's NewsInfoItems, so an empty one
                // keeps the items already held there.
                DorronexApplication.Current.NewsInfoItems = ent.NewsInfoItems;
            }

            //audio player items
            var defsMgr = AppDefaultsManager.Instance;
            if(defsMgr.AppDefaults.AudioPlayerEnabled){
                if(ent.AudioPlayerItems.Length > 0){
                    DorronexApplication app = DorronexApplication.Current;
                    MusicPlayer player = (Activity.SupportFragmentManager.FindFragmentByTag("MusicPlayer") as MusicPlayer);
                    // Audio items are taken only while the application holds none, so a later home
                    // screen keeps the playlist already in place.
                    if(app.AudioItems == null || app.AudioItems.Length == 0){
                        app.AudioItems = ent.AudioPlayerItems;
                        
                        // Auto-start happens once: the MusicPlayer fragment found by tag records
                        // it through SetStartedOnce, and the service is asked via the PLAY action
                        // to play the current song's URL.
                        if(defsMgr.AppDefaults.AudioAutoStart && player.startedOnce() == false){
                            var start = new Intent("com.xamarin.action.PLAY");
                            start.PutExtra("url",app.getCurrentSong().SourceUrl.ToString());
                            Activity.StartService(start);
                            player.SetStartedOnce();
                        }
                    }   
                }
            }else{
                // With the audio player disabled in the app defaults, its layout is hidden.
                var playerLayout = Activity.FindViewById<RelativeLayout>(Resource.Id.musicPlayLayout);
                playerLayout.Visibility =  ViewStates.Gone;
            }
        }

        /// <summary>
        /// Same steps as the overload above but reading e.Entity; here AppModules is set by the
        /// request callback before the call, not in this method, and a change to one overload has
        /// to be made in the other.
        /// </summary>
        void initScreen(Dorronex.Core.RequestFinishedEventArgs<HomeScreenEntity> e){
            if(e.Entity.Header.ImageUrls.Length>0) {
                var act = (MainActivity)this.Activity;

                homeEnt = e.Entity;
                LoadImage(e.Entity.Header.ImageUrls[act.header_index]);

                if(act.header_index < e.Entity.Header.ImageUrls.Length-1) {
                    act.header_index += 1;
                } else {
                    act.header_index = 0;
                }
            }else{
                var icon = Activity.FindViewById<ImageView>(Resource.Id.headerIcon);
                icon.Visibility = ViewStates.Gone;
            }

            //buttons
            AddHomescreenButtons();

            //news info items
            if(e.Entity.NewsInfoItems.Length > 0){
                DorronexApplication.Current.NewsInfoItems = e.Entity.NewsInfoItems;
            }

            //audio player items
            var defsMgr = AppDefaultsManager.Instance;
            if(defsMgr.AppDefaults.AudioPlayerEnabled){
                if(e.Entity.AudioPlayerItems.Length > 0){
                    DorronexApplication app = DorronexApplication.Current;
                    MusicPlayer player = (Activity.SupportFragmentManager.FindFragmentByTag("MusicPlayer") as MusicPlayer);
                    if(app.AudioItems == null || app.AudioItems.Length == 0){
                        app.AudioItems = e.Entity.AudioPlayerItems;
                        
                        if(defsMgr.AppDefaults.AudioAutoStart && player.startedOnce() == false){
                            var start = new Intent("com.xamarin.action.PLAY");
                            start.PutExtra("url",app.getCurrentSong().SourceUrl.ToString());
                            Activity.StartService(start);
                            player.SetStartedOnce();
                        }
                    }   
                }
            }else{
                var playerLayout = Activity.FindViewById<RelativeLayout>(Resource.Id.musicPlayLayout);
                playerLayout.Visibility =  ViewStates.Gone;
            }
        }

        void AddHomescreenButtons(){
            var linearLayout = Activity.FindViewById<LinearLayout>(Resource.Id.homeScreenContentLayout);

            // If the MusicPlayer fragment is present, it is set to playing before the tiles are
            // built.
            MusicPlayer musicPlayer = (Activity.SupportFragmentManager.FindFragmentByTag("MusicPlayer") as MusicPlayer);
            if(musicPlayer != null){
                musicPlayer.SetPlaying(true);
            }


            // Three tiles per row: 7 modules give Ceiling(7/3.0) = 3 rows, 6 give 2, and none give
            // 0 rows.
            int linesNeeded = (int)Math.Ceiling(AppModules.Length/3.0);

            int appcount = 0;
            Console.WriteLine("Regels nodig = {0}",linesNeeded);
            for(int i = 0; i < linesNeeded; i++){
                LinearLayout newLinearLayout = new LinearLayout(Activity);
                newLinearLayout.LayoutParameters = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.MatchParent); 
                newLinearLayout.Orientation = Orientation.Horizontal;
                // With WeightSum 3 and weight 1 per tile, each tile takes a third of the row
                // width.
                newLinearLayout.WeightSum = 3;

                for(int j = 0; j < 3;j++){
                    // appcount runs over all modules across rows; once it reaches the module
                    // count, the rest of the last row is padding.
                    if(appcount != AppModules.Length){
                        IconTitleView iconTitleView = new IconTitleView(Activity,null,AppModules[appcount]);
                        iconTitleView.SetAppId(AppId);

                        var param = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent,LinearLayout.LayoutParams.MatchParent,1);
                        newLinearLayout.AddView(iconTitleView,param);
                        
                        appcount += 1;
                    }
                    else{ //niet genoeg items, maak 'dummy' item

                        // Empty tiles fill the last row when the count is not a multiple of three:
                        // 7 modules leave one module and two empty tiles in row 3, which keeps
                        // every tile the same width.
                        if(AppModules.Length%3 > 0){
                            IconTitleView iconTitleView = new IconTitleView(Activity,null);
                            iconTitleView.SetAppId(AppId);
                            iconTitleView.SetIcon(Resources.GetDrawable(Resource.Drawable.emptytile));
                            var param = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent,LinearLayout.LayoutParams.MatchParent,1);
                            newLinearLayout.AddView(iconTitleView,param);
                        }
                    }
                }
                // Rows are appended to the content layout; nothing in this method removes rows
                // added earlier.
                linearLayout.AddView(newLinearLayout,newLinearLayout.LayoutParameters);
            }
        }

        void LoadImage(Uri imageURL) {
            // A null URL leaves the header icon as it is.
            if(imageURL == null) { 
                return;
            }
            imageURL = imageURL.OptimizedImageUri();

            //Haal de request manager op
            RequestManager RequestManager = RequestManager.Instance;
            DataRequest request = new DataRequest(imageURL);
            // Looked up before the request is sent; the callback draws into this view.
            ImageView imageIcon =  Activity.FindViewById<ImageView>(Resource.Id.headerIcon);

            //Start de request
            request.RequestFinishedEventHandler += (object sender, RequestFinishedEventArgs e) => {
                if (Activity == null) return;
                if (e.Stream == null) { 
                    Console.WriteLine("Stream is null");
                    return;
                }
                var image = new Dorronex.Core.Image(e.Stream.ToArray());

                // Fades the header from transparent to the downloaded image over 250 ms, started
                // on the UI thread.
                var td = new TransitionDrawable(new Android.Graphics.Drawables.Drawable[]{new ColorDrawable(Android.Graphics.Color.Transparent), new BitmapDrawable(Activity.Resources, image.Bitmap) });

                Activity.RunOnUiThread(() => { 
                    imageIcon.SetImageBitmap(image.Bitmap);
                    imageIcon.SetImageDrawable(td);
                    td.StartTransition(250);

                });
                // The drop shadow under the header is set only after an image has been downloaded.
                ImageView imageView =  Activity.FindViewById<ImageView>(Resource.Id.headerShadow);
                imageView.SetImageBitmap(Dorronex.Core.FileManager.GetTemplateBitmap("dropshadow_horizontal"));


            };
            RequestManager.AddRequest(request);

        }
    }
}

/*
 * Shows a biography screen: a title bar, a text and an optional image fetched for the app id and
 * form id passed in the fragment arguments. OnCreateView reads those arguments and schedules
 * LoadData, whose request callback fills in the text and then starts a second request for the
 * image. Both callbacks drop their result once the fragment's view is gone, and all content views
 * are looked up through the hosting activity.
 */
using System;
using Android.OS;
using Android.Views;
using Android.Widget;
using Dorronex.Core;
using Android.Support.V4.App;
using Android.Graphics.Drawables;
using Android.Graphics;
using Android.App;

namespace MideRo
{
    public class BiographyFragment : BaseFragment
    {
        private ImageTextEntity ImageText;


        public override void OnCreate(Bundle savedInstanceState) {
            base.OnCreate(savedInstanceState);
        }
        public BiographyFragment(){ }
        /// <summary>
        /// The keys "appID" and "formID" written here are the ones OnCreateView reads back, so both
        /// sides must change together.
        /// </summary>
        public static BiographyFragment newInstance(int appID,int module){
            var f = new BiographyFragment();
            var args = new Bundle();
            args.PutInt("appID",appID);
            args.PutInt("formID",module);
            f.Arguments = args;
            return f;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {

            View InflatedView = inflater.Inflate(Resource.Layout.Biografie,
                container, false);

            var relativeLayout = InflatedView.FindViewById<RelativeLayout>(Resource.Id.biographyTitleLayout);
            Bitmap titlebarIm = FileManager.GetTemplateBitmap("title_bar");
            Drawable titlebar = new BitmapDrawable(Resources,titlebarIm);
            var titleText = InflatedView.FindViewById<RobotoTextView>(Resource.Id.titleTextView);

            titleText.Text = FragmentTitle;

            relativeLayout.SetBackgroundDrawable(titlebar);
            titleText.SetTypeface(Typeface.CreateFromAsset(Application.Context.Assets,"Roboto-Bold.ttf"),TypefaceStyle.Normal);

            var args = this.Arguments;
            
            // Arguments must have been set, as newInstance does; with a fragment built by the
            // plain constructor, GetInt is called on null and throws.
            AppId = args.GetInt("appID");
            FormId = args.GetInt("formID");

            // The Handler belongs to the thread running OnCreateView, so LoadData runs there about
            // 400 ms later, after this method has returned the view.
            var handler = new Handler();
            handler.PostDelayed(() => {
                LoadData();
            },400);

            return InflatedView;
        }

        public override void OnStart()
        {
            base.OnStart();
        }

        

        void LoadData(){
            var requestManager = RequestManager.Instance;

            //URL samenstellen
            Uri url =  DebugUrls.ImageTextUrl(AppId, FormId);
            Console.WriteLine("[HSF] URL is {0}", url);
            EntityRequest<ImageTextEntity> request = new EntityRequest<ImageTextEntity>(url);

            bool validRequest = (request != null) ? true : false; 
            Console.WriteLine("There is a valid request: {0}", validRequest);

            //start request
            request.RequestFinishedEventHandler += (sender, e) => {
                // A view that is gone (screen left) gets no late answer.
                if (View == null) return;
                if (e.Entity == null) { Console.WriteLine("There is no entity"); }
                else {
                    // ImageText keeps the last entity received; the text is set before the image
                    // request starts, so it shows even when the image fails.
                    ImageText = e.Entity;
                    SetBiographyText(e.Entity.Text);
                    LoadImage(e.Entity.ImageUrl);
                }
            };
            requestManager.AddRequest(request);
        }

        void SetBiographyText(string text) {
            var textView = Activity.FindViewById<RobotoTextView>(Resource.Id.biographyText);
            textView.Text = text;
            textView.SetTextStyle(TextStyleType.LabelRegular);
            // Links take the same colors as the regular text.
            textView.SetLinkTextColor(textView.TextColors);
            // The Roboto typeface set last replaces the one SetTextStyle chose, while the size and
            // color from the style stay.
            textView.SetTypeface(Typeface.CreateFromAsset(Activity.Assets, "Roboto-Regular.ttf"), TypefaceStyle.Normal);

            // Only logs the comments flag of the first news item that HomeScreenFragment stored on
            // the application; nothing on screen changes.
            var app = DorronexApplication.Current;
            if (app.NewsInfoItems != null && app.NewsInfoItems.Length > 0) {
                Console.WriteLine(app.NewsInfoItems[0].CommentsEnabled);
            }

        }

        void LoadImage(Uri imageURL) {
            // Without an image URL the image view is hidden and takes no layout space.
            if(imageURL == null) { 
                var imageView =  Activity.FindViewById<DynamicImageView>(Resource.Id.biographyImage);
                imageView.Visibility = ViewStates.Gone;
                return;
            }
            imageURL = imageURL.OptimizedImageUri();

            Console.WriteLine("URL is {0}",imageURL);

            //Haal de request manager op
            RequestManager requestManager = RequestManager.Instance;
            DataRequest request = new DataRequest(imageURL);
            // The view is looked up now, before the request is sent, and the callback draws into
            // that reference.
            DynamicImageView imageIcon =  Activity.FindViewById<DynamicImageView>(Resource.Id.biographyImage);
            //Start de request
            request.RequestFinishedEventHandler += (object sender, RequestFinishedEventArgs e) => {
                if (View == null) return;
                if (e.Stream == null) { 
                    Console.WriteLine("Stream is null");
                    return;
                }
                var image = new Dorronex.Core.Image(e.Stream.ToArray());

                // Fades from transparent to the downloaded bitmap over 250 ms once started on the
                // UI thread.
                var td = new TransitionDrawable(new Android.Graphics.Drawables.Drawable[]{new ColorDrawable(Android.Graphics.Color.Transparent), new BitmapDrawable(Activity.Resources, image.Bitmap) });

                Activity.RunOnUiThread(() => { 
                    imageIcon.SetImageBitmap(image.Bitmap);
                    imageIcon.SetImageDrawable(td);
                    td.StartTransition(250);
                });
            };
            requestManager.AddRequest(request);

        }
    }
}

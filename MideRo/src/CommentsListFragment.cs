/*
 * Shows a list of comments loaded from a server request and opens a screen for writing a reply.
 * The static factories put appID, formID and, depending on the overload, iGuid, type, feedID,
 * fanwall or a parent comment's JSON into the Arguments bundle. OnCreateView reads type to pick
 * the layout and wires the comment button. OnViewCreated reads the other arguments and starts
 * LoadData, and OnStart sets up the title bar and keeps the activity in mAct. Tapping a row pushes
 * a new instance with type "Comment" and that row's JSON as the parent card; when neither Facebook
 * nor Twitter is logged in, the comment button first asks for an identity, and logins report back
 * through OnTaskCompleted.
 */
using System;
using System.Linq;

using Android.Content;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Graphics;
using Android.Support.V4.App;
using Android.Util;
using Android.Views;
using Android.Widget;
using System.Json;
using Dorronex.Core;
using System.Globalization;

namespace MideRo
{
	/// <summary>
	/// Implements OnTaskCompleted so the CommentUtils login and logout calls made from the identity
	/// dialog can report back to this fragment.
	/// </summary>
	public class CommentsListFragment : BaseListFragment, OnTaskCompleted
	{
		/// <summary>
		/// Activity reference set in OnStart and again in LoadParentComment. The click handlers,
		/// OnTaskCompleted and the image callbacks go through it rather than through Activity
		/// directly.
		/// </summary>
		private FragmentActivity mAct;
		/// <summary>
		/// Looked up in OnCreateView, then shown or hidden in OnStart.
		/// </summary>
		private RelativeLayout titleBar;
		/// <summary>
		/// "Comment" means this list holds the replies to one comment. It chooses the layout, the
		/// title bar and which input screen the comment button opens. It is read in OnCreateView
		/// and again in OnViewCreated.
		/// </summary>
		private string type;
		/// <summary>
		/// When it is longer than two characters, the comment button opens the input screen in its
		/// feed form and gives it this value as the last argument.
		/// </summary>
		private string feedID;
		/// <summary>
		/// Only the first factory sets it. It reaches the input screen only on the route that is
		/// neither a feed reply nor a comment reply.
		/// </summary>
		private bool fanwall;

		/// <summary>
		/// Replaced on each finished request and given to the adapter in the same order, so
		/// OnListItemClick can index it by list position.
		/// </summary>
		public CommentItem[] Items { get; private set; }
		/// <summary>
		/// Set from the arguments in OnViewCreated and changed to "" when missing. An empty value
		/// makes OnStart show the title bar.
		/// </summary>
		public string iGuid { get; private set; }

		/**
		 * Public Constructor
		 */
		public CommentsListFragment () : base ()
		{
		}

		
		/**
		 * Call this one in process of getting comments from app
		 */
		public static CommentsListFragment newInstance (int appID, ModuleItem module, bool fanwall) 
		{
			// No iGuid is stored, so OnViewCreated calls LoadData(null, null), which requests the
			// URL built with page arguments 1 and 50. Only FormId is taken from the module.
			CommentsListFragment f = new CommentsListFragment ();
			Bundle args = new Bundle ();
			args.PutInt ("appID", appID);
			args.PutInt ("formID", module.FormId);
			args.PutBoolean ("fanwall", fanwall);
			f.Arguments = args;

			return f;
		}


		/**
		 * This is for a message id == iGuid so return all comments from an item (can return multiple users comments)
		 */
		public static CommentsListFragment newInstance (int appID, int module, string iguid) 
		{
			// No type is stored. OnViewCreated therefore calls LoadData(iguid, null), which
			// requests the URL with type "Database".
			CommentsListFragment f = new CommentsListFragment ();
			Bundle args = new Bundle ();
			args.PutInt ("appID", appID);
			args.PutInt ("formID", module);
			args.PutString ("iGuid", iguid);
			f.Arguments = args;

			return f;
		}


		/**
		 * This is for a message id == iGuid so return all comments from an item (can return multiple users comments)
		 */
		public static CommentsListFragment newInstance (int appID, int module, string iguid, string type) 
		{
			// The type is passed through to LoadData unchanged. A value of "Comment" also selects
			// comments_fragment in OnCreateView.
			CommentsListFragment f = new CommentsListFragment ();
			Bundle args = new Bundle ();
			args.PutInt ("appID", appID);
			args.PutInt ("formID", module);
			args.PutString ("iGuid", iguid);
			args.PutString ("type", type);
			f.Arguments = args;

			return f;
		}


		/**
		 * This one gets called when you looked at a comment we use then a type of comment so we can see all his/her comments
		 */
		public static CommentsListFragment newInstance (int appID, int module, string iguid, string type, JsonValue parentComment) 
		{
			// The parent is kept as JSON text in the bundle. LoadParentComment later reads its
			// "text", "author", "date" and "icon" fields, so all four must be present.
			CommentsListFragment f = new CommentsListFragment ();
			Bundle args = new Bundle ();
			args.PutInt ("appID", appID);
			args.PutInt ("formID", module);
			args.PutString ("iGuid", iguid);
			args.PutString ("type", type);
			args.PutString ("parent", parentComment.ToString ());
			f.Arguments = args;

			return f;
		}


		/**
		 * This one gets called when you commented on something in the track 
		 * Iguid == messageid who you replied to
		 * feedID == where the message was send to
		 * type == Should be comment since we replied to comment
		 */
		public static CommentsListFragment newInstance (int appID, int module, string iguid, string type, string feedID) 
		{
			// A feedID of three or more characters sends the comment button to the feed form of
			// CommentInputFragment.
			CommentsListFragment f = new CommentsListFragment ();
			Bundle args = new Bundle ();
			args.PutInt ("appID", appID);
			args.PutInt ("formID", module);
			args.PutString ("iGuid", iguid);
			args.PutString ("type", type);
			args.PutString ("feedID", feedID);
			f.Arguments = args;
			
			return f;
		}


		public override View OnCreateView (LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			View view;
			Bundle bundle = Arguments;
			// Type is read here, ahead of OnViewCreated, because the layout must be chosen before
			// inflating.
			type = bundle.GetString ("type");

			if (type != null && type == "Comment") {
				view = inflater.Inflate (Resource.Layout.comments_fragment, container, false);
			} else {
				view = inflater.Inflate (Resource.Layout.track_comments_fragment, container, false);
			}

			// Both layouts must contain title_bar, login_button and comment_button, because none
			// of these lookups is checked for null.
			titleBar = view.FindViewById<RelativeLayout> (Resource.Id.title_bar);
			// One drawable instance from the "button_medium" template is shared by both buttons.
			// The pressed image is applied only inside the click handler.
			Bitmap buttonBack = FileManager.GetTemplateBitmap ("button_medium");
			BitmapDrawable buttonBackDrawable = new BitmapDrawable (Resources, buttonBack);
			Bitmap buttonBackPressed = FileManager.GetTemplateBitmap ("button_medium_press");
			BitmapDrawable buttonBackPressedDrawable = new BitmapDrawable (Resources, buttonBackPressed);
			Button login = view.FindViewById (Resource.Id.login_button) as Button;
			Button comment = view.FindViewById (Resource.Id.comment_button) as Button;
			login.SetBackgroundDrawable (buttonBackDrawable);
			comment.SetBackgroundDrawable (buttonBackDrawable);
			Typeface robotoBold = Typeface.CreateFromAsset (Android.App.Application.Context.Assets, "Roboto-Bold.ttf");
			login.SetTextStyle (TextStyleType.PopUpImportant);
			login.SetTextSize (ComplexUnitType.Sp, 16);
			login.SetTypeface (robotoBold, TypefaceStyle.Normal); 
			// The login button is never shown. The identity is chosen through the dialog that the
			// comment button opens.
			login.Visibility = ViewStates.Gone;
			comment.SetTextStyle (TextStyleType.PopUpImportant);
			comment.SetTextSize (ComplexUnitType.Sp, 16);
			comment.SetTypeface (robotoBold, TypefaceStyle.Normal);
			// Checks both providers. If neither is logged in, a dialog asks for one; otherwise the
			// input screen opens straight away.
			comment.Click += delegate(object sender, EventArgs e) {
				comment.SetBackgroundDrawable (buttonBackPressedDrawable);

				if (CommentUtils.IsLoggedInTo (Activity, "facebook") == false && CommentUtils.IsLoggedInTo (Activity, "twitter") == false) {

					Android.App.AlertDialog.Builder builder = new Android.App.AlertDialog.Builder (Activity);

					builder.SetTitle ("Identiteit kiezen");
					builder.SetMessage ("Kies een identiteit om te gebruiken voor je reactie");
					// Back and outside taps cannot dismiss the dialog, so it closes only through
					// one of its two buttons.
					builder.SetCancelable (false);
					
					builder.SetPositiveButton ("Facebook", delegate {
						// The button checks the login state again when tapped. Logging in to one
						// provider also calls DeleteAccount on the other, so only one
						// identity stays active. The login result comes back through
						// OnTaskCompleted with this fragment as the callback.
						if(CommentUtils.IsLoggedInTo(Activity, "facebook") == false){
							CommentUtils.LoginToFacebook(Activity, true, this);
							CommentUtils.DeleteAccount(Activity, this, "twitter", -2);
						}else{
							FragmentTransaction ft = mAct.SupportFragmentManager.BeginTransaction ();
							ft.SetCustomAnimations (
								Android.Resource.Animation.SlideInLeft, Android.Resource.Animation.SlideOutRight, 
								Android.Resource.Animation.SlideInLeft, Android.Resource.Animation.SlideOutRight);
							// The route is chosen in a fixed order: feed reply first, then a reply
							// to a comment, then a post or fanwall reply. For example, feedID
							// "abc" (three characters) takes the feed route, while "ab" falls
							// through to the type check.
							if(feedID != null && feedID.Length > 2) { 
								CommentInputFragment fragment = CommentInputFragment.newInstance(AppId, FormId, false, iGuid, "", feedID);
								fragment.FragmentTitle = FragmentTitle;
								ft.Replace(Resource.Id.fragment_holder, fragment).AddToBackStack("dorronex");
								ft.Commit();
								// Runs the replace immediately instead of leaving it queued on the
								// fragment manager.
								Activity.SupportFragmentManager.ExecutePendingTransactions();
							}else{
								if(type == "Comment") {
									CommentInputFragment fragment = CommentInputFragment.newInstance(AppId, FormId, false, "", iGuid);
									fragment.FragmentTitle = FragmentTitle;
									ft.Replace(Resource.Id.fragment_holder, fragment).AddToBackStack("dorronex");
									ft.Commit();
									Activity.SupportFragmentManager.ExecutePendingTransactions();
								}else{
									CommentInputFragment fragment = CommentInputFragment.newInstance(AppId, FormId, fanwall, iGuid, "");
									fragment.FragmentTitle = FragmentTitle;
									ft.Replace(Resource.Id.fragment_holder, fragment).AddToBackStack("dorronex");
									ft.Commit();
									Activity.SupportFragmentManager.ExecutePendingTransactions();
								}
							}
						}
					});
					// Mirrors the Facebook button with the providers swapped.
					builder.SetNegativeButton ("Twitter", delegate {
						if(CommentUtils.IsLoggedInTo(Activity, "twitter") == false){
							CommentUtils.LoginToTwitter(Activity, true, this);
							// The -1 code matches the OnTaskCompleted branch that shows the
							// Facebook logout toast, just as -2 on the Facebook button matches the
							// Twitter one.
							CommentUtils.DeleteAccount(Activity, this,  "facebook", -1);
						}else{
							FragmentTransaction ft = mAct.SupportFragmentManager.BeginTransaction ();
							ft.SetCustomAnimations (
								Android.Resource.Animation.SlideInLeft, Android.Resource.Animation.SlideOutRight, 
								Android.Resource.Animation.SlideInLeft, Android.Resource.Animation.SlideOutRight);

							if(feedID != null && feedID.Length > 2) { 
								CommentInputFragment fragment = CommentInputFragment.newInstance(AppId, FormId, false, iGuid, "", feedID);
								fragment.FragmentTitle = FragmentTitle;
								ft.Replace(Resource.Id.fragment_holder, fragment).AddToBackStack("dorronex");
								ft.Commit();
								Activity.SupportFragmentManager.ExecutePendingTransactions();
							}else{
								if(type == "Comment") {
									CommentInputFragment fragment = CommentInputFragment.newInstance(AppId, FormId, false, "", iGuid);
									fragment.FragmentTitle = FragmentTitle;
									ft.Replace(Resource.Id.fragment_holder, fragment).AddToBackStack("dorronex");
									ft.Commit();
									Activity.SupportFragmentManager.ExecutePendingTransactions();
								}else{
									CommentInputFragment fragment = CommentInputFragment.newInstance(AppId, FormId, fanwall, iGuid, "");
									fragment.FragmentTitle = FragmentTitle;
									ft.Replace(Resource.Id.fragment_holder, fragment).AddToBackStack("dorronex");
									ft.Commit();
									Activity.SupportFragmentManager.ExecutePendingTransactions();
								}
							}
						}
					});

					builder.Show();
				} else {
					// At least one identity is already active, so the same three-way routing runs
					// without the dialog.
					FragmentTransaction ft = mAct.SupportFragmentManager.BeginTransaction ();
					ft.SetCustomAnimations (
						Android.Resource.Animation.SlideInLeft, Android.Resource.Animation.SlideOutRight, 
						Android.Resource.Animation.SlideInLeft, Android.Resource.Animation.SlideOutRight);

					if(feedID != null && feedID.Length > 2) { 
						CommentInputFragment fragment = CommentInputFragment.newInstance(AppId, FormId, false, iGuid, "", feedID);
						fragment.FragmentTitle = FragmentTitle;
						ft.Replace(Resource.Id.fragment_holder, fragment).AddToBackStack("dorronex");
						ft.Commit();
						Activity.SupportFragmentManager.ExecutePendingTransactions();
					}else{
						if(type == "Comment") {
							CommentInputFragment fragment = CommentInputFragment.newInstance(AppId, FormId, false, "", iGuid);
							fragment.FragmentTitle = FragmentTitle;
							ft.Replace(Resource.Id.fragment_holder, fragment).AddToBackStack("dorronex");
							ft.Commit();
							Activity.SupportFragmentManager.ExecutePendingTransactions();
						}else{
							CommentInputFragment fragment = CommentInputFragment.newInstance(AppId, FormId, fanwall, iGuid, "");
							fragment.FragmentTitle = FragmentTitle;
							ft.Replace(Resource.Id.fragment_holder, fragment).AddToBackStack("dorronex");
							ft.Commit();
							Activity.SupportFragmentManager.ExecutePendingTransactions();
						}
					}
				}
			};
			
			return view;
		}
		
		public override void OnStart () 
		{
			base.OnStart ();

			// && binds tighter than ||, so the title bar shows when type is "Comment" or when
			// iGuid is null or empty. It is hidden only for a non-empty iGuid with a different
			// type, and in that case the title becomes "Reacties".
			if (type != null && type == "Comment" || (iGuid == null || iGuid.Length == 0)) {
				Bitmap titleBarBitmap = FileManager.GetTemplateBitmap ("title_bar");
				Drawable titleBarDrawable = new BitmapDrawable (Resources, titleBarBitmap);
				TextView titleText = Activity.FindViewById<TextView>(Resource.Id.title);
				titleText.Text = FragmentTitle;
				titleText.Visibility = ViewStates.Visible;
				titleBar.Visibility = ViewStates.Visible;
				titleBar.SetBackgroundDrawable (titleBarDrawable);
				Typeface robotoBold = Typeface.CreateFromAsset (Android.App.Application.Context.Assets, "Roboto-Bold.ttf");
				titleText.SetTypeface (robotoBold, TypefaceStyle.Normal);
			} else {
				titleBar.Visibility = ViewStates.Gone;

				// Child screens copy FragmentTitle, so this title carries over to the input screen
				// and to nested comment lists.
				FragmentTitle = "Reacties";
			}

			if (Activity != null) {
				mAct = Activity;
			}
		}
		
		/// <summary>
		/// Picks one of three URL forms: paged when iGuid is null, typed when a type is given, and
		/// otherwise typed with "Database". The request finishes later, and only then are Items and
		/// the adapter filled.
		/// </summary>
		private void LoadData (string iGuid, string type)
		{
			RequestManager manager = RequestManager.Instance;
			
			string url = "";
			
			if (iGuid == null) {
				url = DebugUrls.FanwallCommentsUrl (AppId, FormId, 1, 50).ToString ();
			} else if (iGuid != null && type != null) {
				url = DebugUrls.FanwallCommentsUrl (AppId, FormId, iGuid, type).ToString ();
			}else{
				url = DebugUrls.FanwallCommentsUrl (AppId, FormId, iGuid, "Database").ToString ();
			}

			System.Console.WriteLine ("[HSF] URL is {0}", url);
			
			EntityRequest<CommentsEntity> request = new EntityRequest<CommentsEntity> (
				new Uri (url));
			bool isValid = (request == null) ? false : true;
			System.Console.WriteLine ("There is a valid request: {0}", isValid.ToString ());
			
			// A null entity leaves the previous Items and adapter untouched.
			request.RequestFinishedEventHandler += (sender, e) => {
				if (e.Entity == null) {
					System.Console.WriteLine ("There is no entity");
					return;
				}
				
				Items = e.Entity.Items;
				System.Console.WriteLine ("Total of {0} messages", Items.Count());
				// The adapter is rebuilt from a fresh copy of Items on every finished request.
				ListAdapter = new CommentListAdapter (Activity, Items.ToList ());
				if (ListView != null) {
					Utils.setListViewHeightBasedOnChildren (ListView);
				}
			};
			
			manager.AddRequest<CommentsEntity> (request);
		}
		
		/// <summary>
		/// AppId and FormId are base-class properties. The URLs and every input screen this
		/// fragment opens depend on them.
		/// </summary>
		public override void OnViewCreated (View view, Bundle savedInstanceState)
		{
			base.OnViewCreated (view, savedInstanceState);
            Bundle bundle = Arguments;
            AppId = bundle.GetInt("appID");
            FormId = bundle.GetInt("formID");
			iGuid = bundle.GetString("iGuid");
			type = bundle.GetString("type");
			feedID = bundle.GetString("feedID");
			fanwall = bundle.GetBoolean("fanwall", false);

			// A missing or empty iGuid loads the paged list. A non-empty one loads by iGuid with
			// the stored type, which may be null and then gives the "Database" form, and adds the
			// parent card when a "parent" argument exists.
			if (bundle.GetString ("iGuid") == null || bundle.GetString ("iGuid").Length == 0) {
				iGuid = "";
				LoadData (null, null);
			} else if (bundle.GetString ("iGuid") != null 
			|| (bundle.GetString ("iGuid").Length > 0 
			&& bundle.GetString ("type") != null 
			|| bundle.GetString ("type").Length > 0)) {
				LoadData (bundle.GetString ("iGuid"), bundle.GetString ("type"));
				// Only the factory that takes a JsonValue sets "parent".
				string parent = bundle.GetString ("parent");
				if (parent != null) {
					LoadParentComment (parent);
				}
			} else {
				LoadData (bundle.GetString ("iGuid"), null);
			}
		}
		
		/// <summary>
		/// Builds one list_comment_item row by hand from the parent's JSON, hides its header, and
		/// places it above the list.
		/// </summary>
		private void LoadParentComment (string comment)
		{
			JsonValue commentJson = JsonValue.Parse (comment);
			mAct = Activity;
			LinearLayout view = Activity.LayoutInflater.Inflate (Resource.Layout.list_comment_item, null, false) as LinearLayout;
			LinearLayout header = view.FindViewById (Resource.Id.item_header) as LinearLayout;
			header.Visibility = ViewStates.Gone;
			string message = (string)commentJson ["text"];
			string author = (string)commentJson ["author"];
			// DateTime.Parse follows the current culture and throws FormatException on text it
			// cannot read. The result is then shown in the short date pattern of the nl-NL
			// culture.
			DateTime time = DateTime.Parse ((string)commentJson ["date"]);
			// A comment without an icon carries "" and gets the placeholder branch below.
			Uri icon = ((string)commentJson ["icon"]).Length > 0 ? new Uri ((string)commentJson ["icon"]) : null;
			TextView commentText = view.FindViewById (Resource.Id.comment_text) as TextView;
			commentText.SetText (message, TextView.BufferType.Normal);
			commentText.SetTextStyle (TextStyleType.WidgetComment);
			CultureInfo provider = new CultureInfo ("nl-NL");
			TextView authorText = view.FindViewById (Resource.Id.author_date) as TextView;
			string author_date = author + " - " + time.ToString ("d", provider);
			authorText.SetText (author_date, TextView.BufferType.Normal);
			authorText.SetTextStyle (TextStyleType.WidgetCommentParent);
			// Turns the ARGB int into "#RRGGBB" by dropping the two alpha digits. For example,
			// 0xFF336699 gives "FF336699", then "336699", then "#336699". This assumes eight hex
			// digits, which holds when alpha is at least 0x10.
			string colorHex = "#" + authorText.TextColors.DefaultColor.ToString("X").Substring(2, 6);
			Android.Graphics.Color textColor = Android.Graphics.Color.ParseColor(colorHex);
			Android.Graphics.Drawables.Drawable bg = Activity.Resources.GetDrawable(Resource.Drawable.card_background_whitebg);
			// Multiply over the white card background tints it to the author text colour set by
			// the WidgetCommentParent style.
			bg.SetColorFilter(new PorterDuffColorFilter(textColor, PorterDuff.Mode.Multiply));
			commentText.SetBackgroundDrawable(bg);
			RelativeLayout imageholder = view.FindViewById (Resource.Id.image_holder) as RelativeLayout;
			// Invisible rather than Gone, so the holder keeps its space in the row.
			imageholder.Visibility = ViewStates.Invisible;
			if (icon != null) {
				Uri photourl = icon;
				System.Console.WriteLine ("URL is {0}", photourl);
				RequestManager manager = RequestManager.Instance;
				var request = new DataRequest (photourl);
				var imageIcon = view.FindViewById (Resource.Id.item_icon) as ImageView;
				// If a stream arrives, the image fades in from transparent over 250 ms on the UI
				// thread through mAct. If not, the placeholder fades in the same way and is also
				// set as the background.
				request.RequestFinishedEventHandler += (sender, e) => {
					if (e.Stream != null) {
						Image image = new Image (e.Stream.ToArray ());
						var trans = new TransitionDrawable(new Drawable[] {
							new ColorDrawable (Android.Graphics.Color.Transparent),
							new BitmapDrawable(mAct.Resources, image.Bitmap)
						});
						mAct.RunOnUiThread (() => {
							imageIcon.SetImageDrawable (trans);
							trans.StartTransition (250);
						});
					}else{
						Bitmap placeholder_t = BitmapFactory.DecodeResource(mAct.Resources, Resource.Drawable.placeholder_t);
						var td = new TransitionDrawable(new Drawable[] {
							new ColorDrawable (Android.Graphics.Color.Transparent),
							new BitmapDrawable(mAct.Resources, placeholder_t)
						});
						mAct.RunOnUiThread (() => {
							imageIcon.SetImageDrawable (td);
							td.StartTransition (250);
						});
						imageIcon.SetBackgroundResource(Resource.Drawable.placeholder_t);
					}
				};
				manager.AddRequest(request);
			}else{
				// Without an icon URL there is no request, and only the placeholder background is
				// set.
				ImageView imageIcon = view.FindViewById (Resource.Id.item_icon) as ImageView;
				imageIcon.SetBackgroundResource(Resource.Drawable.placeholder_t);
			}
	
			// The parent card goes into comments_layout in this fragment's own view rather than in
			// the list. That layout becomes visible only here.
			RelativeLayout commentLayout = View.FindViewById (Resource.Id.comments_layout) as RelativeLayout;
			commentLayout.Visibility = ViewStates.Visible;
			commentLayout.AddView (view);
		}
		
		/// <summary>
		/// Serialises the tapped item and parses it back as JsonValue, so the new list shows it as
		/// its parent card. Type "Comment" then gives the new list the comments layout, a visible
		/// title bar and the reply-to-comment route.
		/// </summary>
		public override void OnListItemClick (ListView l, View v, int position, long id)
		{
			FragmentTransaction ft = Activity.SupportFragmentManager.BeginTransaction ();
			ft.SetCustomAnimations (
				Android.Resource.Animation.SlideInLeft, Android.Resource.Animation.SlideOutRight, 
				Android.Resource.Animation.SlideInLeft, Android.Resource.Animation.SlideOutRight);
			System.Console.WriteLine ("JSON representation is {0}", Items [position].toString ());
			JsonValue parentComment = JsonValue.Parse (Items [position].toString ());
			CommentsListFragment fragment = CommentsListFragment.newInstance (AppId, FormId, Items[position].Id.ToString () ?? "", "Comment", parentComment);
			fragment.FragmentTitle = FragmentTitle;
			ft.Replace (Resource.Id.fragment_holder, fragment).AddToBackStack ("dorronex");
			ft.Commit ();
			Activity.SupportFragmentManager.ExecutePendingTransactions ();
		}

		/// <summary>
		/// The input screen for this list's target, as the comment button opens it: a track reply
		/// (feedID), a reply to a comment, or a post or fanwall reply.
		/// </summary>
		CommentInputFragment NewInputFragment()
		{
			// Example: with feedID null and type "Comment", the iGuid goes in the last slot and ""
			// in the one before it. Otherwise iGuid comes before "", and the fanwall flag is
			// passed only on that last route.
			return feedID != null && feedID.Length > 2 ? CommentInputFragment.newInstance(AppId, FormId, false, iGuid, "", feedID)
				: type == "Comment" ? CommentInputFragment.newInstance(AppId, FormId, false, "", iGuid)
				: CommentInputFragment.newInstance(AppId, FormId, fanwall, iGuid, "");
		}

		/// <summary>
		/// Provider 1 and 2 come after a successful login and open the input screen for the same
		/// target as the comment button does. Provider -1 and -2 come after a logout
		/// of Facebook or Twitter and only show a toast on the UI thread.
		/// </summary>
		public void OnTaskCompleted(int provider)
		{
			// Codes 1 and 2 do the same thing. The transaction begins on mAct but pending
			// transactions run on Activity.
			if (provider == 1) {
				FragmentTransaction ft = mAct.SupportFragmentManager.BeginTransaction ();
				ft.SetCustomAnimations (
					Android.Resource.Animation.SlideInLeft, Android.Resource.Animation.SlideOutRight, 
					Android.Resource.Animation.SlideInLeft, Android.Resource.Animation.SlideOutRight);
				CommentInputFragment fragment = NewInputFragment();
				fragment.FragmentTitle = FragmentTitle;
				ft.Replace(Resource.Id.fragment_holder, fragment).AddToBackStack("dorronex");
				ft.Commit();
				Activity.SupportFragmentManager.ExecutePendingTransactions();
			}

			if (provider == 2) {
				FragmentTransaction ft = mAct.SupportFragmentManager.BeginTransaction ();
				ft.SetCustomAnimations (
					Android.Resource.Animation.SlideInLeft, Android.Resource.Animation.SlideOutRight, 
					Android.Resource.Animation.SlideInLeft, Android.Resource.Animation.SlideOutRight);
				CommentInputFragment fragment = NewInputFragment();
				fragment.FragmentTitle = FragmentTitle;
				ft.Replace(Resource.Id.fragment_holder, fragment).AddToBackStack("dorronex");
				ft.Commit();
				Activity.SupportFragmentManager.ExecutePendingTransactions();
			}

			if (provider == -1) {
				// The toast is posted through RunOnUiThread, so it shows whichever thread delivers
				// the callback.
				Activity.RunOnUiThread(() => {
					Toast.MakeText(Activity, "Logged out of FB", ToastLength.Long).Show();
				});
			}

			if (provider == -2) {
				Activity.RunOnUiThread(() => {
					Toast.MakeText(Activity, "Logged out of twit", ToastLength.Long).Show();
				});
			}
		}
	}
}

/*
 * Wraps the fan wall web service and the social logins. putComment, getFanwallID and
 * updateUserNameAndIcon each send one blocking HTTP GET with WebClient, so callers either run them
 * off the UI thread or wait for them. LoginToFacebook and LoginToTwitter start an OAuth UI and
 * save the resulting account in the Xamarin.Auth AccountStore under "facebook" or "twitter". They
 * then fetch the user's name and picture from the provider, push them to the service with
 * updateUserNameAndIcon, and report back through OnTaskCompleted with 1 for Facebook or 2 for
 * Twitter. IsLoggedInTo and DeleteAccount read and clear that same store.
 */
using System;
using Xamarin.Auth;

using System.Json;
using System.Net;
using System.Collections.Generic;
using System.Linq;

using Android.Content;
using Android.App;
using Android.Preferences;

using Android.Util;

using System.Threading.Tasks;

namespace MideRo
{
	class CommentUtils
	{
		/// <summary>
		/// Captured from the synchronization context that is current when the class is first
		/// initialized; the login continuations are posted to it. FromCurrentSynchronizationContext
		/// throws InvalidOperationException if that thread has no context.
		/// </summary>
		static readonly TaskScheduler UIScheduler =
		TaskScheduler.FromCurrentSynchronizationContext ();

		public static void updateUserNameAndIcon(Context con, string username, string userimage)
		{
			ISharedPreferences preferences = PreferenceManager.GetDefaultSharedPreferences(con);
			// The user ID comes from shared preferences and defaults to 0 when none is stored.
			string userID = ""+preferences.GetInt("userID",0);
			string appID = con.Resources.GetString(Resource.String.appID);
			// Only the user name is URL-escaped; the icon link is appended as given.
			string url = "http://www.fanwall-service.example/service/FanWallService.asmx/UpdateUserNameAndIcon?iAppID="+appID+"&iUserId="+userID+"&iUserName="+Uri.EscapeDataString(username ?? "")+"&iUserIcon="+userimage;
			WebClient client = new WebClient ();
			string response = client.DownloadString (url);
			Console.WriteLine ("Response is {0}", response);
		}

		public static string getFanwallID(string formID)
		{
			string url = "http://www.fanwall-service.example/service/FanWallService.asmx/GetFanWallID?iFormID="+formID;
			WebClient client = new WebClient ();
			string response = client.DownloadString (url);
			Console.WriteLine ("Response is {0}", response);
			JsonObject jsonObject = (JsonObject)JsonObject.Parse (response);
			JsonValue fanwallid;
			jsonObject.TryGetValue ("id", out fanwallid);
			// JsonValue.ToString yields JSON text, so a string id comes back wrapped in quotes;
			// stripping them turns "\"42\"" into "42".
			return fanwallid.ToString().Replace("\"", "");
		}

		public static string putComment(Context con, string formID, string targetID, string parentID, string feedID, string comment)
		{
			ISharedPreferences preferences = PreferenceManager.GetDefaultSharedPreferences(con);
			string userID = ""+preferences.GetInt("userID",0);
			string appID = con.Resources.GetString(Resource.String.appID);
			// Every field goes into the query string of one GET; only the comment text is escaped,
			// and an empty parentID or feedID is sent as an empty value.
			string url = "http://www.fanwall-service.example/service/FanWallService.asmx/InsertComments?"+
				/*AppID*/"iAppID="+appID+"&"+
				/*Comment text*/"iCmntText="+Uri.EscapeDataString(comment ?? "")+"&"+
				/*Image extension, empty*/"iImageExtension=&"+
				/*UserID*/"iUserID="+userID+"&"+
				/*FeedID (used for fanvotes)*/"iFeedID="+feedID+"&"+
				/*TargetID (needed to answer to comments)*/"iCmntTrgtID="+targetID+"&"+
				/*ParentID*/"iCmntPrntID="+parentID+"&"+
				/*FormID*/"iFormID="+formID+"&"+
				/*Image string, empty*/"iImageString=";
			WebClient client = new WebClient ();
			Console.WriteLine ("Url voor comment is {0}", url);
			string response = client.DownloadString (url);
			Console.WriteLine ("Response is {0}", response);
			// The raw response body is returned, and callers decide success by looking for ">-1<"
			// in it.
			return response;
		}

		static EventHandler<AuthenticatorErrorEventArgs> authErrorHandler = null;

		public static void LoginToFacebook(Context con, bool allowCancel, OnTaskCompleted fragment)
		{
			var auth = new OAuth2Authenticator (
				clientId: "FACEBOOK_APP_ID",
				scope: "publish_stream",
				authorizeUrl: new Uri ("https://m.facebook.com/dialog/oauth/"),
				redirectUrl: new Uri ("http://www.facebook.com/connect/login_success.html"));

			auth.AllowCancel = allowCancel;

			auth.Error += (sender, e) => {
				System.Console.WriteLine("Error occured " + e.Message.ToString());
			};

			auth.Completed += delegate(object sender, AuthenticatorCompletedEventArgs e) {
				if (!e.IsAuthenticated)
					Console.WriteLine("Failed to authenticate ");
				else
				{
					var store = AccountStore.Create(con);
					// Saving under the service name "facebook" is what IsLoggedInTo and
					// DeleteAccount later look up.
					store.Save(e.Account, "facebook");

					// Now that we're logged in, make a OAuth2 request to get the user's account
					var request = new OAuth2Request(
						method: "GET",
						url: new Uri("https://graph.facebook.com/me"),
						parameters: null,
						account: e.Account
					);
					// The continuation runs on UIScheduler; only the success branch updates the
					// service and calls OnTaskCompleted(1), so a fault or cancel produces no
					// callback.
					request.GetResponseAsync().ContinueWith(t => {
						var builder = new AlertDialog.Builder(con);
						if (t.IsFaulted) {
							builder.SetTitle("Error");
							builder.SetMessage(t.Exception.Flatten().InnerException.ToString());
						}
						else if (t.IsCanceled)
							builder.SetTitle("Task Canceled");
						else {
							var profile = System.Json.JsonValue.Parse(t.Result.GetResponseText());
							System.Json.JsonValue idvalue = profile["id"];
							System.Json.JsonValue namevalue = profile["name"];

							// idvalue is cast to string so the id has no JSON quotes, while the
							// name goes through ToString and has its quotes stripped.
							string imagelink = "http://graph.facebook.com/"+(string)idvalue+"/picture?type=large";
							System.Console.WriteLine("Picture address "+imagelink);
							System.Console.WriteLine("link: "+imagelink);
							string username = namevalue.ToString().Replace("\"", "");
							updateUserNameAndIcon(con, username, imagelink);
							fragment.OnTaskCompleted(1);
						}
					}, UIScheduler);
				}
			};

			// con must be an Activity to call StartActivityForResult; a negative request code such
			// as -1 means no result is delivered back to the activity.
			var loginIntent = auth.GetUI(con);
			(con as Activity).StartActivityForResult (loginIntent, -1);
		}

		public static void LoginToTwitter(Context con, bool allowCancel, OnTaskCompleted fragment)
		{
			var auth = new OAuth1Authenticator (
				consumerKey: "TWITTER_CONSUMER_KEY",
				consumerSecret: "TWITTER_CONSUMER_SECRET",
				requestTokenUrl: new Uri ("https://api.twitter.com/oauth/request_token"),
				authorizeUrl: new Uri ("https://api.twitter.com/oauth/authorize"),
				accessTokenUrl: new Uri ("https://api.twitter.com/oauth/access_token"),
				callbackUrl: new Uri ("http://twitter.com"));

			auth.Completed += (sender, eventArgs) => {
				if (eventArgs.IsAuthenticated) {
					var store = AccountStore.Create(con);
					store.Save(eventArgs.Account, "twitter");
					// The account is saved before the profile fetch, so IsLoggedInTo reports true
					// even if that fetch fails.
					GetTwitterData(con, eventArgs.Account, fragment);
				}
			};
			var loginIntent = auth.GetUI(con);
			(con as Activity).StartActivityForResult (loginIntent, -1);
		}

		public static async void GetTwitterData(Context con, Xamarin.Auth.Account loggedInAccount, OnTaskCompleted frag) {
			var request = new OAuth1Request (
				method: "GET",
				url: new Uri ("https://api.twitter.com/1.1/account/verify_credentials.json "),
				parameters: null,
				account: loggedInAccount,
				isUsingHeaderForParameters: false); 

			// Inside the continuation, t.Result rethrows any request failure as an
			// AggregateException. On success, the name and profile image URL are sent to the
			// service and OnTaskCompleted(2) is called.
			await request.GetResponseAsync().ContinueWith (t => {
				var response = t.Result;
				string jsonResult = response.GetResponseText ();
				Console.WriteLine ("Result Text: "+jsonResult);
				JsonObject jsonObject = (JsonObject)JsonObject.Parse (jsonResult);
				JsonValue username, userimage;
				jsonObject.TryGetValue ("name", out username);
				jsonObject.TryGetValue ("profile_image_url", out userimage);
				string usernameValue = username.ToString().Replace("\"", "");
				string userimageValue = userimage.ToString().Replace("\"", "");
				updateUserNameAndIcon(con, usernameValue, userimageValue);
				frag.OnTaskCompleted (2);
			}, UIScheduler);
		}

		public static bool IsLoggedInTo(Context con, string service) 
		{
			AccountStore store = AccountStore.Create (con);
			IEnumerable<Account> accounts = store.FindAccountsForService (service);
			// True when at least one account is stored for the service name, e.g. "twitter".
			if(accounts.Count() > 0)
			{
				return true;
			}
			return false;
		}

		public static void DeleteAccount(Context con, OnTaskCompleted frag, string service, int provider)
		{
			AccountStore store = AccountStore.Create (con);
			IEnumerable<Account> allAccounts = store.FindAccountsForService (service);
			foreach(Account acc in allAccounts)
			{
				store.Delete (acc, service);
			}
			// The provider code is passed through unchanged, so a caller can use the same codes as
			// the logins (1 Facebook, 2 Twitter) to tell which logout finished.
			frag.OnTaskCompleted (provider);
		}
	}
}

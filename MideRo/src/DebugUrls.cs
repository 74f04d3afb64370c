/*
 * Builds the absolute Uri objects the app uses to call its web services and fetch media. Each
 * static method drops its arguments into a fixed URL template with string.Format and wraps the
 * text in a new Uri. The methods keep no state and do not depend on one another, so they can be
 * called in any order. String arguments go into the query text as given, and new Uri throws
 * UriFormatException if the resulting text is not a valid absolute URI.
 */
using System;
using System.Globalization;

namespace MideRo
{
	public class DebugUrls
	{
		/// <summary>
		/// Builds the app-info query for a form and produces exactly the same URL as AppInfoUrl;
		/// for example, (5, 7) gives ...GetAppInfoData?iAppID=5&amp;iFormID=7.
		/// </summary>
		public static Uri AppInfoDataUrl (int appId, int formId)
		{
			var url = string.Format("http://dorronex.com/service/AppInfoService.asmx/GetAppInfoData?iAppID={0}&iFormID={1}", appId, formId);
			return new Uri(url);
		}
		
		/// <summary>
		/// clientId is a string and goes into iUDID as given, while iPlatformID and PushEnabled are
		/// fixed in the template rather than taken from arguments.
		/// </summary>
		public static Uri AppDefaultsUrl(int appId, string clientId){
			string url = string.Format("http://dorronex.com/service/HomeScreenService.asmx/v1.2?iAppID={0}&iUDID={1}&iPlatformID=3&PushEnabled=true", appId, clientId);
			return new Uri(url);
		}
		
		public static Uri ThemeUrl(int appId, int themeId){
			string url = string.Format("http://dorronex.com/service/HomeScreenService.asmx/GetThemesAndFonts?iAppID={0}&iThemeID={1}", appId, themeId);
			return new Uri(url);
		}
		
		/// <summary>
		/// The culture is fixed to en_US here, while MusicMediaDetailsUrl and DiscographyDetailUrl
		/// send the device's current culture.
		/// </summary>
		public static Uri HomeScreenUrl(int appId, int userId){
			string url = string.Format("http://dorronex.com/service/HomeScreenService.asmx/GetHomeScreen?iAppID={0}&iUserID={1}&strCulName=en_US", appId, userId);
			return new Uri(url);
		}

		public static Uri StoreDataUrl (int appId, int formId)
		{
			var url = string.Format("http://dorronex.com/service/StoreService.asmx/GetStoreData?iAppID={0}&iFormID={1}", appId, formId);
			return new Uri(url);
		}

		/// <summary>
		/// Fetches one agenda event, identified by app, form and event id in that order.
		/// </summary>
		public static Uri AgendaEventUrl (int appId, int formId, int eventId)
		{
			var url = string.Format("http://dorronex.com/service/AgendaService.asmx/GetAgendaDetails?iAppID={0}&iFormID={1}&iEventID={2}", appId, formId, eventId);
			return new Uri(url);
		}

		public static Uri ImageTextUrl (int appId, int formId)
		{
			var url = string.Format("http://dorronex.com/service/ImageTextService.asmx/GetImageTextData?iAppID={0}&iFormID={1}", appId, formId);
			return new Uri(url);
		}
		
		/// <summary>
		/// The two NewsOfficialUrl overloads differ only in argument count: this one takes app and
		/// form ids, and the three-int one pages through a news module.
		/// </summary>
		public static Uri NewsOfficialUrl (int appId, int formId)
		{
			var url = string.Format("http://dorronex.com/service/NewsService.asmx/GetOfficialNews?iAppID={0}&iFormID={1}", appId, formId);
			return new Uri(url);
		}
		
		/// <summary>
		/// pageIdx fills intPageNumber and numberOfResults fills intRowsPerPage, so (3, 1, 20) asks
		/// module 3 for page 1 with 20 rows. GetNewsUrl takes the same arguments but calls GetNews
		/// instead of GetNewsLines_1.0.
		/// </summary>
		public static Uri NewsOfficialUrl (int newsModuleId, int pageIdx, int numberOfResults)
		{
			var url = string.Format("http://dorronex.com/service/NewsService.asmx/GetNewsLines_1.0?iModNewsID={0}&intPageNumber={1}&intRowsPerPage={2}", newsModuleId, pageIdx, numberOfResults);
			return new Uri(url);
		}

		public static Uri GetNewsUrl(int newsModuleId, int pageIdx, int numberOfResults)
		{
			var url = string.Format("http://dorronex.com/service/NewsService.asmx/GetNews?iModNewsID={0}&intPageNumber={1}&intRowsPerPage={2}", newsModuleId, pageIdx, numberOfResults);
			return new Uri(url);
		}

		public static Uri GetBannerUrl(string appID, int imageID)
		{
			var url = string.Format("http://www.dorronex.com/service/media/{0}/{1}_11@2x.jpg", appID, imageID);
			return new Uri(url);
		}
		
		/// <summary>
		/// The five arguments map in order to iAppID, iFormID, iTweetID, intPageNumber and
		/// intRowsPerPage.
		/// </summary>
		public static Uri NewsTweetUrl (int appId, int formId, int twitterId, int pageIdx, int numberOfResults)
		{
			var url = string.Format("http://dorronex.com/service/NewsService.asmx/GetTwitterNewsDetail?iAppID={0}&iFormID={1}&iTweetID={2}&intPageNumber={3}&intRowsPerPage={4}", appId, formId, twitterId, pageIdx, numberOfResults);
			return new Uri(url);
		}
		
		public static Uri NewsTwitterUrl (int appId, int formId)
		{
			var url = string.Format("http://dorronex.com/service/NewsService.asmx/GetTwitterNews?iAppID={0}&iFormID={1}", appId, formId);
			return new Uri(url);
		}
		
		/// <summary>
		/// NewsOverviewFragment loads this news configuration first to decide whether to offer the
		/// official view, the Twitter view or both.
		/// </summary>
		public static Uri NewsConfigUrl (int appId, int formId)
		{
			var url = string.Format("http://dorronex.com/service/NewsService.asmx/GetNewsInfo?iAppID={0}&iFormID={1}", appId, formId);
			return new Uri(url);
		}

		/// <summary>
		/// The upcoming and past agenda URLs share the same app/form query and differ only in the
		/// service method.
		/// </summary>
		public static Uri AgendaFutureUrl (int appId, int formId)
		{
			var url = string.Format("http://dorronex.com/service/AgendaService.asmx/GetUpcomingAgenda?iAppID={0}&iFormID={1}", appId, formId);
			return new Uri(url);
		}
		
		public static Uri AgendaPastUrl (int appId, int formId)
		{
			var url = string.Format("http://dorronex.com/service/AgendaService.asmx/GetPastAgenda?iAppID={0}&iFormID={1}", appId, formId);
			return new Uri(url);
		}

		public static Uri LinksUrl (int appId, int formId)
		{
			var url = string.Format("http://dorronex.com/service/LinksService.asmx/GetLinksData?iAppID={0}&iFormID={1}", appId, formId);
			return new Uri(url);
		}
		
		public static Uri AppInfoUrl (int appId, int formId)
		{
			var url = string.Format("http://dorronex.com/service/AppInfoService.asmx/GetAppInfoData?iAppID={0}&iFormID={1}", appId, formId);
			return new Uri(url);
		}

		/// <summary>
		/// The four FanwallCommentsUrl overloads are chosen by argument types: (int, int) lists
		/// comments, four ints page through them, and (int, int, int, string) or (int, int, string,
		/// string) fetch comments for one item. For example, (5, 7, 2, 20) gives
		/// v1.1?iAppID=5&amp;iFormID=7&amp;intPageNumber=2&amp;intRowsPerPage=20.
		/// </summary>
		public static Uri FanwallCommentsUrl (int appId, int formId)
		{
			var url = string.Format("http://dorronex.com/service/FanWallService.asmx/GetFanWallComments?iAppID={0}&iFormID={1}", appId, formId);
			return new Uri(url);
		}
		
		public static Uri FanwallCommentsUrl (int appId, int formId, int pageIndex, int numberOfResults)
		{
			var url = string.Format("http://dorronex.com/service/FanWallService.asmx/v1.1?iAppID={0}&iFormID={1}&intPageNumber={2}&intRowsPerPage={3}", appId, formId, pageIndex, numberOfResults);
			return new Uri(url);
		}

		/// <summary>
		/// Both comment-by-id overloads produce the same URL, with the id written into iGUID either
		/// as its int value or as the given string.
		/// </summary>
		public static Uri FanwallCommentsUrl (int appId, int formId, int commentId, string type)
		{
			var url = string.Format("http://dorronex.com/service/FanWallService.asmx/GetComments?iAppID={0}&iFormID={1}&iGUID={2}&iDataType={3}", appId, formId, commentId, type);
			return new Uri(url);
		}
		
		public static Uri FanwallCommentsUrl (int appId, int formId, string commentId, string type)
		{
			var url = string.Format("http://dorronex.com/service/FanWallService.asmx/GetComments?iAppID={0}&iFormID={1}&iGUID={2}&iDataType={3}", appId, formId, commentId, type);
			return new Uri(url);
		}

		/// <summary>
		/// Photo, video, music and CollectionBasic albums all use GetAlbum and differ only in the
		/// fixed iMediaType value.
		/// </summary>
		public static Uri PhotoUrl(int appId, int formId)
		{
			var url = string.Format("http://dorronex.com/service/AlbumService.asmx/GetAlbum?iAppID={0}&iFormID={1}&iMediaType=Photo", appId, formId);
			return new Uri(url);
		}

		public static Uri MoviePlaylistUrl(int appId, int formId)
		{
			var url = string.Format("http://dorronex.com/service/AlbumService.asmx/GetAlbum?iAppID={0}&iFormID={1}&iMediaType=Video", appId, formId);
			return new Uri(url);
		}

		public static Uri MusicUrl(int appId, int formId)
		{
			var url = string.Format("http://dorronex.com/service/AlbumService.asmx/GetAlbum?iAppID={0}&iFormID={1}&iMediaType=Music", appId, formId);
			return new Uri(url);
		}

		/// <summary>
		/// isFlickr is fixed to No and iFeedID is left empty; the five-argument overload lets the
		/// caller supply both values.
		/// </summary>
		public static Uri PhotoMediaUrl(int appId, int formId, int albumId)
		{
			var url = string.Format("http://dorronex.com/service/AlbumService.asmx/GetAlbumMedia?iAppID={0}&iFormID={1}&iAlbumID={2}&iMediaType=Photo&isFlickr=No&iFeedID=", appId, formId, albumId);
			return new Uri(url);
		}
		
		public static Uri PhotoMediaUrl(int appId, int formId, int albumId, string flickr, string feedid)
		{
			var url = string.Format("http://dorronex.com/service/AlbumService.asmx/GetAlbumMedia?iAppID={0}&iFormID={1}&iAlbumID={2}&iMediaType=Photo&isFlickr={3}&iFeedID={4}", appId, formId, albumId, flickr, feedid);
			return new Uri(url);
		}
		
		public static Uri MusicMediaUrl (int appId, int formId, int albumId)
		{
			var url = string.Format("http://dorronex.com/service/AlbumService.asmx/GetAlbumMedia?iAppID={0}&iFormID={1}&iAlbumID={2}&iMediaType=Music&isFlickr=No&iFeedID=", appId, formId, albumId);
			return new Uri(url);
		}
		
		/// <summary>
		/// CultureInfo.CurrentCulture.Name gives a hyphenated tag such as nl-NL, so the request
		/// follows the device culture at the moment of the call.
		/// </summary>
		public static Uri MusicMediaDetailsUrl (int appId, int formId, int mediaId)
		{
			CultureInfo ci = CultureInfo.CurrentCulture;
			var url = string.Format("http://dorronex.com/service/AlbumService.asmx/GetMediaDetail?iAppID={0}&iFormID={1}&iMediaID={2}&strCulName={3}", appId, formId, mediaId, ci.Name);
			return new Uri(url);
		}
		
		/// <summary>
		/// Builds a YouTube Data API playlistItems query for the snippet part. The template lists
		/// {1} before {0}, so numberOfResults fills maxResults and playlistId fills playlistId.
		/// </summary>
		public static Uri YouTubePlaylistUrl(string playlistId, int pageIndex, int numberOfResults)
		{
			var url = string.Format("https://www.googleapis.com/youtube/v3/playlistItems?part=snippet&maxResults={1}&playlistId={0}&key=YOUR_YOUTUBE_API_KEY", playlistId, numberOfResults);
			return new Uri(url);
		}

		public static Uri DiscographyDetailUrl (int appId, int formId, int mediaId)
		{
			CultureInfo ci = CultureInfo.CurrentCulture;
			var url = string.Format("http://dorronex.com/service/AlbumService.asmx/GetDiscographyDetail?iAppID={0}&iFormID={1}&iMediaID={2}&strCulName={3}", appId, formId, mediaId, ci.Name);
			return new Uri(url);
		}

		public static Uri CollectionBasicUrl(int appId, int formId)
		{
			var url = string.Format("http://dorronex.com/service/AlbumService.asmx/GetAlbum?iAppID={0}&iFormID={1}&iMediaType=CollectionBasic", appId, formId);
			return new Uri(url);
		}

		/// <summary>
		/// All three values are strings, and their query names lack the i prefix used by the other
		/// service calls.
		/// </summary>
		public static Uri RegisterTokenUrl(string appId, string UDID, string token)
		{
			var url = string.Format("http://dorronex.com/service/app.asmx/UpdateToken?AppID={0}&UDID={1}&Token={2}", appId, UDID, token);
			return new Uri(url);
		}

	}
}

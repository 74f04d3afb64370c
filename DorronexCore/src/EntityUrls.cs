/*
 * Builds request Uris for the backend services and one public video feed. Each static method
 * formats its arguments into a fixed endpoint and query with string.Format and wraps the result in
 * a Uri. Nothing is fetched here: callers hand the Uri to requests, whose URL equality groups
 * duplicate downloads. Arguments are inserted as given, without escaping, so string values must
 * already be safe inside a query.
 */
using System;
using System.Globalization;

namespace Dorronex.Core
{
	public class EntityUrls
	{
		/// <summary>
		/// For example, appId 12 and formId 34 give the query iAppID=12&amp;iFormID=34, and
		/// AppInfoUrl builds the same Uri.
		/// </summary>
		public static Uri AppInfoDataUrl(int appId, int formId)
		{
			string url = string.Format("http://www.appservice.example/service/AppInfoService.asmx/GetAppInfoData?iAppID={0}&iFormID={1}", appId, formId);
			return new Uri(url);
		}
		
		public static Uri AppDefaultsUrl(int appId, string clientId)
		{
			// The country parameter is always sent empty, and clientId goes in unescaped, so it
			// must not contain & or #.
			string url = string.Format("http://www.appservice.example/service/HomeScreenService.asmx/GetSplashAndAppGlobals?iAppID={0}&iUDID={1}&iCountry=", appId, clientId);
			return new Uri(url);
		}

		public static Uri ThemeUrl(int appId, int themeId)
		{
			string url = string.Format("http://www.appservice.example/service/HomeScreenService.asmx/GetThemesAndFonts?iAppID={0}&iThemeID={1}", appId, themeId);
			return new Uri(url);
		}

		public static Uri HomeScreenUrl(int appId, int userId)
		{
			// The culture name is fixed here rather than read from the device as
			// MusicMediaDetailsUrl does.
			string url = string.Format("http://www.appservice.example/service/HomeScreenService.asmx/GetHomeScreen?iAppID={0}&iUserID={1}&strCulName=en_US", appId, userId);
			return new Uri(url);
		}

		public static Uri StoreDataUrl(int appId, int formId)
		{
			string url = string.Format("http://www.appservice.example/service/StoreService.asmx/GetStoreData?iAppID={0}&iFormID={1}", appId, formId);
			return new Uri(url);
		}
		
		/// <summary>
		/// Adds the event id as a third parameter after the app and form ids.
		/// </summary>
		public static Uri AgendaEventUrl(int appId, int formId, int eventId)
		{
			string url = string.Format("http://www.appservice.example/service/AgendaService.asmx/GetAgendaDetails?iAppID={0}&iFormID={1}&iEventID={2}", appId, formId, eventId);
			return new Uri(url);
		}

		public static Uri ImageTextUrl(int appId, int formId)
		{
			string url = string.Format("http://www.appservice.example/service/ImageTextService.asmx/GetImageTextData?iAppID={0}&iFormID={1}", appId, formId);
			return new Uri(url);
		}

		public static Uri NewsOfficialUrl(int appId, int formId)
		{
			string url = string.Format("http://www.appservice.example/service/NewsService.asmx/GetOfficialNews?iAppID={0}&iFormID={1}", appId, formId);
			return new Uri(url);
		}

		/// <summary>
		/// The overload is chosen by argument count: three ints select the paged lines endpoint,
		/// keyed by a news module id rather than an app id. For example, pageIdx 2 with 20 results
		/// gives intPageNumber=2&amp;intRowsPerPage=20.
		/// </summary>
		public static Uri NewsOfficialUrl(int newsModuleId, int pageIdx, int numberOfResults)
		{
			string url = string.Format("http://www.appservice.example/service/NewsService.asmx/GetNewsLines_1.0?iModNewsID={0}&intPageNumber={1}&intRowsPerPage={2}", newsModuleId, pageIdx, numberOfResults);
			return new Uri(url);
		}

		public static Uri NewsTweetUrl(int appId, int formId, int twitterId, int pageIdx, int numberOfResults)
		{
			// The tweet id and the paging values are all appended to the app and form ids in the
			// order given.
			string url = string.Format("http://www.appservice.example/service/NewsService.asmx/GetTwitterNewsDetail?iAppID={0}&iFormID={1}&iTweetID={2}&intPageNumber={3}&intRowsPerPage={4}", appId, formId, twitterId, pageIdx, numberOfResults);
			return new Uri(url);
		}

		public static Uri NewsTwitterUrl(int appId, int formId)
		{
			string url = string.Format("http://www.appservice.example/service/NewsService.asmx/GetTwitterNews?iAppID={0}&iFormID={1}", appId, formId);
			return new Uri(url);
		}

		public static Uri NewsConfigUrl(int appId, int formId)
		{
			string url = string.Format("http://www.appservice.example/service/NewsService.asmx/GetNewsInfo?iAppID={0}&iFormID={1}", appId, formId);
			return new Uri(url);
		}

		public static Uri AgendaFutureUrl(int appId, int formId)
		{
			// Upcoming and past agenda use separate endpoints with the same app and form query.
			string url = string.Format("http://www.appservice.example/service/AgendaService.asmx/GetUpcomingAgenda?iAppID={0}&iFormID={1}", appId, formId);
			return new Uri(url);
		}

		public static Uri AgendaPastUrl(int appId, int formId)
		{
			string url = string.Format("http://www.appservice.example/service/AgendaService.asmx/GetPastAgenda?iAppID={0}&iFormID={1}", appId, formId);
			return new Uri(url);
		}

		public static Uri LinksUrl(int appId, int formId)
		{
			string url = string.Format("http://www.appservice.example/service/LinksService.asmx/GetLinksData?iAppID={0}&iFormID={1}", appId, formId);
			return new Uri(url);
		}
		
		public static Uri AppInfoUrl(int appId, int formId)
		{
			string url = string.Format("http://www.appservice.example/service/AppInfoService.asmx/GetAppInfoData?iAppID={0}&iFormID={1}", appId, formId);
			return new Uri(url);
		}

		public static Uri FanwallCommentsUrl(int appId, int formId)
		{
			string url = string.Format("http://www.appservice.example/service/FanWallService.asmx/GetFanWallComments?iAppID={0}&iFormID={1}", appId, formId);
			return new Uri(url);
		}

		/// <summary>
		/// Four ints select a paged comments endpoint, while two ints select the unpaged one above.
		/// </summary>
		public static Uri FanwallCommentsUrl(int appId, int formId, int pageIndex, int numberOfResults)
		{
			string url = string.Format("http://www.appservice.example/service/FanWallService.asmx/v1.1?iAppID={0}&iFormID={1}&intPageNumber={2}&intRowsPerPage={3}", appId, formId, pageIndex, numberOfResults);
			return new Uri(url);
		}

		/// <summary>
		/// The int and string commentId overloads build the same query, and the string one accepts
		/// non-numeric ids; type is inserted as given.
		/// </summary>
		public static Uri FanwallCommentsUrl(int appId, int formId, int commentId, string type)
		{
			string url = string.Format("http://www.appservice.example/service/FanWallService.asmx/GetComments?iAppID={0}&iFormID={1}&iGUID={2}&iDataType={3}", appId, formId, commentId, type);
			return new Uri(url);
		}

		public static Uri FanwallCommentsUrl(int appId, int formId, string commentId, string type)
		{
			string url = string.Format("http://www.appservice.example/service/FanWallService.asmx/GetComments?iAppID={0}&iFormID={1}&iGUID={2}&iDataType={3}", appId, formId, commentId, type);
			return new Uri(url);
		}

		public static Uri PhotoUrl(int appId, int formId)
		{
			// Photo, video, music and collection albums share one endpoint and differ only in
			// iMediaType.
			string url = string.Format("http://www.appservice.example/service/AlbumService.asmx/GetAlbum?iAppID={0}&iFormID={1}&iMediaType=Photo", appId, formId);
			return new Uri(url);
		}
		
		public static Uri MoviePlaylistUrl(int appId, int formId)
		{
			string url = string.Format("http://www.appservice.example/service/AlbumService.asmx/GetAlbum?iAppID={0}&iFormID={1}&iMediaType=Video", appId, formId);
			return new Uri(url);
		}

		public static Uri MusicUrl(int appId, int formId)
		{
			string url = string.Format("http://www.appservice.example/service/AlbumService.asmx/GetAlbum?iAppID={0}&iFormID={1}&iMediaType=Music", appId, formId);
			return new Uri(url);
		}

		public static Uri PhotoMediaUrl(int appId, int formId, int albumId, bool isFlickr, string feedId)
		{
			// isFlickr becomes Yes or No, and iFeedID stays empty when feedId is null, empty or
			// whitespace. For example, albumId 9, true and null end the query with
			// iAlbumID=9&iMediaType=Photo&isFlickr=Yes&iFeedID=.
			string url = string.Format("http://www.appservice.example/service/AlbumService.asmx/GetAlbumMedia?iAppID={0}&iFormID={1}&iAlbumID={2}&iMediaType=Photo", appId, formId, albumId);
			url += "&isFlickr=";
			url += isFlickr ? "Yes" : "No";
			url += "&iFeedID=";
			if (!string.IsNullOrWhiteSpace(feedId))
			{
				url += feedId;
			}
			return new Uri(url);
		}

		public static Uri MusicMediaUrl(int appId, int formId, int albumId)
		{
			// The Flickr and feed parameters are always sent empty for music.
			string url = string.Format("http://www.appservice.example/service/AlbumService.asmx/GetAlbumMedia?iAppID={0}&iFormID={1}&iAlbumID={2}&iMediaType=Music&isFlickr=&iFeedID=", appId, formId, albumId);
			return new Uri(url);
		}

		public static Uri MusicMediaDetailsUrl(int appId, int formId, int mediaId)
		{
			// CurrentCulture is read on each call, so the query follows the calling thread's
			// culture, for example strCulName=nl-NL under Dutch settings.
			var culture = CultureInfo.CurrentCulture;
			string url = string.Format("http://www.appservice.example/service/AlbumService.asmx/GetMediaDetail?iAppID={0}&iFormID={1}&iMediaID={2}&strCulName={3}", appId, formId, mediaId, culture.Name);
			return new Uri(url);
		}

		/// <summary>
		/// Url for playlist.
		/// </summary>
		/// <remarks>
		/// Example: https://gdata.youtube.com/feeds/api/playlists/2B37520747554A63?max-results=10&start-index=1&alt=json
		/// </remarks>
		/// <param name="playlistId">Playlist identifier.</param>
		/// <param name="pageIndex">Page index.</param>
		/// <param name="numberOfResults">Number of results.</param>
		public static Uri YouTubePlaylistUrl(string playlistId, int pageIndex, int numberOfResults)
		{
			string key = "YOUR_YOUTUBE_API_KEY";
			// Placeholders are filled in a different order from the parameters: numberOfResults
			// fills max-results and pageIndex fills start-index. For example, pageIndex 1 with 10
			// results gives max-results=10&start-index=1.
			string url = string.Format("http://gdata.youtube.com/feeds/api/playlists/{0}?max-results={1}&start-index={2}&alt=json&key={3}", playlistId, numberOfResults, pageIndex, key);
			return new Uri(url);
		}
		
		public static Uri SportResultsUrl(int formId)
		{
			// Sport endpoints take only the form id, with no app id.
			string url = string.Format("http://www.appservice.example/service/SportclubService.asmx/RetrieveResults-1?iFormID={0}", formId);
			return new Uri(url);
		}

		public static Uri SportResultsUrl(int formId, TeamItem team)
		{
			// team must not be null, because its Identifier is read here; for the same id this
			// gives the same Uri as the int overload below.
			string url = string.Format("http://www.appservice.example/service/SportclubService.asmx/RetrieveResultsFromTeam-1?iFormID={0}&iTeamID={1}", formId, team.Identifier);
			return new Uri(url);
		}
		
		public static Uri SportResultsUrl(int formId, int team)
		{
			string url = string.Format("http://www.appservice.example/service/SportclubService.asmx/RetrieveResultsFromTeam-1?iFormID={0}&iTeamID={1}", formId, team);
			return new Uri(url);
		}

		public static Uri SportTeamsUrl(int formId)
		{
			string url = string.Format("http://www.appservice.example/service/SportclubService.asmx/RetrieveTeams-1?iFormID={0}", formId);
			return new Uri(url);
		}

		public static Uri SportMatchesUrl(int formId)
		{
			string url = string.Format("http://www.appservice.example/service/SportclubService.asmx/RetrieveMatches-1?iFormID={0}", formId);
			return new Uri(url);
		}

		public static Uri SportMatchesUrl(int formId, TeamItem team)
		{
			string url = string.Format("http://www.appservice.example/service/SportclubService.asmx/RetrieveMatchesFromTeam-1?iFormID={0}&iTeamID={1}", formId, team.Identifier);
			return new Uri(url);
		}
		
		public static Uri SportMatchesUrl(int formId, int team)
		{
			string url = string.Format("http://www.appservice.example/service/SportclubService.asmx/RetrieveMatchesFromTeam-1?iFormID={0}&iTeamID={1}", formId, team);
			return new Uri(url);
		}

		public static Uri SportStandingsUrl(int formId, TeamItem team)
		{
			string url = string.Format("http://www.appservice.example/service/SportclubService.asmx/RetrieveStandingsFromTeam-1?iFormID={0}&iTeamID={1}", formId, team.Identifier);
			return new Uri(url);
		}
		
		public static Uri SportStandingsUrl(int formId, int team)
		{
			string url = string.Format("http://www.appservice.example/service/SportclubService.asmx/RetrieveStandingsFromTeam-1?iFormID={0}&iTeamID={1}", formId, team);
			return new Uri(url);
		}

		public static Uri CollectionUrl(int appId, int formId)
		{
			string url = string.Format("http://www.appservice.example/service/AlbumService.asmx/GetAlbum?iAppID={0}&iFormID={1}&iMediaType=CollectionBasic", appId, formId);
			return new Uri(url);
		}

		public static Uri CollectionMediaUrl(int appId, int formId, int albumId)
		{
			// The culture is fixed to nl-NL, and albumId fills the iMediaID parameter.
			string url = string.Format("http://www.appservice.example/service/AlbumService.asmx/GetDiscographyDetail?iAppID={0}&iFormID={1}&iMediaID={2}&strCulName=nl-NL", appId, formId, albumId);
			return new Uri(url);
		}

		public static Uri DefaultMediaUrl(int appId, int mediaId)
		{
			string url = string.Format("http://www.appservice.example/service/Media/{0}/{1}_11@2x.jpg", appId, mediaId);
			return new Uri(url);
		}
	}
}

/*
 * Feeds the core entity classes hand-written JSON bodies and checks what they expose: which
 * top-level array or object each reads, how 0/1, true and string flags become booleans, how empty,
 * null or "(null)" values become null URIs, how dates are parsed, and which malformed bodies throw
 * or yield null. ModuleItem's type is checked for each module name and media type pair.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using Dorronex.Core;
using Xunit;
using static MideRo.Tests.CoreData;

namespace MideRo.Tests
{
    /// <summary>
    /// The tests import this class with using static, so J and March1 are written without a prefix.
    /// </summary>
    static class CoreData
    {
        /// <summary>A response body; single quotes stand for double quotes.</summary>
        internal static MemoryStream J(string json)
        {
            // Every single quote becomes a double quote, so no value in a body can hold an
            // apostrophe.
            return new MemoryStream(Encoding.UTF8.GetBytes(json.Replace('\'', '"')));
        }

        /// <summary>
        /// Its Kind is Unspecified; parsed StartTime, MatchDate, CreationDate and Date values still
        /// compare equal to it because DateTime equality compares ticks and ignores Kind.
        /// </summary>
        internal static readonly DateTime March1 = new DateTime(2014, 3, 1, 14, 30, 0);
    }

    public class CoreEntityTests
    {
        [Fact]
        public void SportEntitiesReadTheirTopLevelArrays()
        {
            // Sport entities take a bare array, not an object wrapping one.
            var team = new TeamsEntity(J("[{'Identifier':4,'Name':'A1'}]")).Teams.Single();
            Assert.Equal(4, team.Identifier);
            Assert.Equal("A1", team.Name);

            var match = new MatchesEntity(J("[{'StartTime':'2014-03-01T14:30:00','DepartureTime':null,'Cancelled':true,'HostTeam':'A1','GuestTeam':'B2','HostClub':'Ajax','GuestClub':'Baarn','MatchType':'Cup','Referee':'Jan','Field':'3','HostTeamLockerRoom':'1','GuestTeamLockerRoom':'2','OtherInfo':'bus'}]")).Matches.Single();
            Assert.Equal(March1, match.StartTime);
            // An entity with an empty list prints nothing after the equals sign.
            Assert.Equal("[MatchesEntity: Matches=] [TeamsEntity: Teams=]", new MatchesEntity(J("[]")) + " " + new TeamsEntity(J("[]")));
            Assert.Null(match.DepartureTime);
            Assert.True(match.Cancelled);
            Assert.Equal("A1 B2 Ajax Baarn Cup Jan 3 1 2 bus", string.Join(" ", match.HostTeam, match.GuestTeam, match.HostClub, match.GuestClub,
                match.MatchType, match.Referee, match.Field, match.HostTeamLockerRoom, match.GuestTeamLockerRoom, match.OtherInfo));

            // A null score stays null rather than becoming 0, and the Date key is exposed as
            // MatchDate.
            var result = new ResultsEntity(J("[{'HomeTeam':'A1','GuestTeam':'B2','HomeTeamScore':3,'GuestTeamScore':null,'Date':'2014-03-01T14:30:00'}]")).Results.Single();
            Assert.Equal("A1-B2", result.HomeTeam + "-" + result.GuestTeam);
            Assert.Equal(3, result.HomeTeamScore);
            Assert.Null(result.GuestTeamScore);
            Assert.Equal(March1, result.MatchDate);

            // Standings keep the body's order, not the ranking: the team ranked 2 comes first here
            // because it comes first in the array.
            var standings = new StandingsEntity(J("[{'Ranking':2,'Team':'B2','MatchesPlayed':5,'MatchesWon':3,'MatchesDraw':1,'MatchesLost':1,'Points':10},{'Ranking':1,'Team':'A1','MatchesPlayed':5,'MatchesWon':4,'MatchesDraw':0,'MatchesLost':1,'Points':12}]")).Standings;
            Assert.Equal(new[] { "2 B2 5 3 1 1 10", "1 A1 5 4 0 1 12" }, standings.Select(s =>
                string.Join(" ", s.Ranking, s.Team, s.MatchesPlayed, s.MatchesWon, s.MatchesDraw, s.MatchesLost, s.Points)));

            // each of them needs a top-level array
            foreach (var make in new Func<MemoryStream, EntityBase>[] {
                s => new TeamsEntity(s), s => new MatchesEntity(s), s => new ResultsEntity(s), s => new StandingsEntity(s) })
                Assert.Throws<InvalidCastException>(() => make(J("{'Teams':[]}")));
        }

        [Fact]
        public void NewsEntitiesReadConfigBothOfficialShapesMessagesAndTweets()
        {
            // ModNewsID becomes NewsModuleID; flags given as 0 or 1 read as False or True, and a
            // JSON true is accepted as well.
            var config = new NewsConfigEntity(J("{'NewsInfo':[{'ModNewsID':156,'flg_ShowOfficial':0,'flg_ShowTwitter':1,'flg_CommentsEnabled':true}]}"));
            Assert.Equal(156, config.NewsModuleID);
            Assert.False(config.ShowOfficial);
            Assert.True(config.ShowTwitter && config.CommentsEnabled);

            // The pubDate is in GMT form, and it is compared after ToUniversalTime so the check
            // holds in any local time zone.
            var news = new NewsOfficialEntity(J("{'News':[{'title':'Tour','description':'Dates','pubDate':'Wed, 11 Aug 2010 12:28:02 GMT'}]}")).Items.Single();
            Assert.Equal("Tour: Dates", news.Title + ": " + news.Description);
            Assert.Equal(new DateTime(2010, 8, 11, 12, 28, 2, DateTimeKind.Utc), news.PublishDate.Value.ToUniversalTime());
            // The second accepted shape uses NewsLines with Title and Text; a null pubDate gives a
            // null PublishDate.
            var line = new NewsOfficialEntity(J("{'NewsLines':[{'Title':'Tour','Text':'Body','pubDate':null}]}")).Items.Single();
            Assert.Equal("Tour: Body", line.Title + ": " + line.Description);
            Assert.Null(line.PublishDate);
            // A body with neither News nor NewsLines throws; xUnit's Throws demands the exact
            // type, so this is a plain Exception whose message starts with the text shown.
            Assert.StartsWith("Failed to parse stream", Assert.Throws<Exception>(() => new NewsOfficialEntity(J("{'Lines':[]}"))).Message);

            // ID and Image are read as text: a JSON null Image becomes the string "null" and the
            // number 12 becomes "12", while a null Link stays a null Uri.
            var messages = new NewsMessageEntity(J("{'News':[{'Title':'T','Description':'D','PubDate':'today','ID':77,'DataID':5,'Image':null,'Link':'http://news.example/77'},{'Title':'U','Description':'E','PubDate':'','ID':78,'DataID':6,'Image':12,'Link':null}]}")).Items;
            Assert.Equal(new[] { "77", "78" }, messages.Select(m => m.ID));
            Assert.Equal(new[] { "null", "12" }, messages.Select(m => m.Image));
            Assert.Equal(new Uri("http://news.example/77"), messages[0].Link);
            Assert.Null(messages[1].Link);

            // NewsTweetID is exposed as Identifier and Name as Username.
            var account = new NewsTwitterEntity(J("{'News':[{'NewsTweetID':3,'Name':'Dorronex','Tag':'#dorronex'}]}")).Items.Single();
            Assert.Equal("3 Dorronex #dorronex", string.Join(" ", account.Identifier, account.Username, account.Tag));
            // TweetDate uses a year-month-day form with a space before the time; an empty
            // ProfileImageURL gives a null ImageUrl.
            var tweets = new NewsTweetEntity(J("{'TwitterData':[{'Tweet':'Hi','Poster':'dx','ProfileImageURL':'','TweetDate':'2010-09-09 20:50:14'},{'Tweet':'Yo','Poster':'dy','ProfileImageURL':'http://img.example/dy.png','TweetDate':'2010-09-10 08:00:00'}]}")).Items;
            Assert.Equal("Hi dx", tweets[0].Text + " " + tweets[0].Username);
            Assert.Equal(new DateTime(2010, 9, 9, 20, 50, 14), tweets[0].Date);
            Assert.Null(tweets[0].ImageUrl);
            Assert.Equal(new Uri("http://img.example/dy.png"), tweets[1].ImageUrl);
        }

        [Fact]
        public void FanWallCommentsReadEitherListAndTidyTheirFields()
        {
            // The text is padded on both sides to show it is trimmed: "  Hello  " reads as
            // "Hello".
            const string item = "'CommentID':1,'UserID':2,'NumberOfChildComments':3,'Comment_Text':'  Hello  ','UserName':'Ann','DateCreated':'2014-03-01 14:30:00'";
            // With Comments empty, the item comes from FanWall, the other list the server may
            // answer with; a User_Icon of "(null)" gives a null IconUrl.
            var wall = new CommentsEntity(J("{'Comments':[],'FanWall':[{" + item + ",'User_Icon':'(null)','CommentParentID':7}]}")).Items.Single();
            Assert.Equal("1 2 3 Ann Hello", string.Join(" ", wall.Id, wall.UserId, wall.ReplyCount, wall.Author, wall.Text));
            Assert.Equal(March1, wall.CreationDate);
            Assert.Null(wall.IconUrl);
            Assert.Equal(7, wall.ParentId);

            // A null CommentParentID reads as 0.
            var reply = new CommentsEntity(J("{'Comments':[{" + item + ",'User_Icon':'http://img.example/ann.png','CommentParentID':null}]}")).Items.Single();
            Assert.Equal(new Uri("http://img.example/ann.png"), reply.IconUrl);
            Assert.Equal(0, reply.ParentId);
        }

        [Fact]
        public void MediaEntitiesReadAlbumsTracksPhotosAndVideos()
        {
            // With flg_BuyEnabled 0, BuyUrl is null even though URL_Buy is set; a null image_url
            // gives a null ImageUrl.
            var albums = new MusicEntity(J("{'Album':[{'AlbumID':3,'Album_Name':'Storyville','flg_Flickr':'N','AlbumIndex':0,'image_url':'http://m.example/3.jpg','flg_BuyEnabled':0,'URL_Buy':'http://shop.example/3'},{'AlbumID':4,'Album_Name':'Live','flg_Flickr':'N','AlbumIndex':1,'image_url':null,'flg_BuyEnabled':1,'URL_Buy':'http://shop.example/4'}]}")).Items;
            Assert.Equal("3 Storyville 0 http://m.example/3.jpg", string.Join(" ", albums[0].AlbumId, albums[0].Title, albums[0].Index, albums[0].ImageUrl));
            Assert.Null(albums[0].BuyUrl);
            Assert.Null(albums[1].ImageUrl);
            Assert.Equal(new Uri("http://shop.example/4"), albums[1].BuyUrl);

            var track = new MusicMediaEntity(J("{'AlbumMedia':[{'MediaID':1,'Track_Name':'Intro','flg_BuyEnabled':1,'image_url':'','song_url':'http://m.example/1.mp3','URL_Buy':null,'URL_BuyAlternative':'shop.example/1'}]}")).Items.Single();
            Assert.Equal("1 Intro True http://m.example/1.mp3", string.Join(" ", track.MediaId, track.TrackName, track.BuyEnabled, track.SongUrl));
            Assert.Null(track.ImageUrl);
            Assert.Null(track.BuyUrl);
            Assert.Equal(new Uri("http://shop.example/1"), track.BuyUrlAlternative);

            // flg_PlayInPlayer is exposed as PlayEnabled, id as Identifier, Tab_Content as
            // Description and song_url as TrackUrl; an empty URL_Buy gives a null BuyUrl.
            var tab = new MusicMediaDetailsEntity(J("{'MediaDetails':[{'flg_PlayInPlayer':1,'flg_CommentsEnabled':0,'flg_LikeEnabled':0,'Tab_Title':'Info','Track_Name':'Intro','Tab_Content':'About','id':9,'URL_Buy':'','song_url':'http://m.example/9.mp3','image_url':null}]}")).Items.Single();
            Assert.Equal("9 Info Intro About True False", string.Join(" ", tab.Identifier, tab.TabTitle, tab.TrackTitle, tab.Description, tab.PlayEnabled, tab.CommentsEnabled));
            Assert.Equal(new Uri("http://m.example/9.mp3"), tab.TrackUrl);
            Assert.Null(tab.BuyUrl);

            // This entity keeps the raw names flg_IsMainAlbum and URL_Buy, and its flag 1 reads as
            // True.
            var item = new CollectionEntity(J("{'Album':[{'AlbumID':5,'Album_Name':'Box','AlbumIndex':2,'flg_IsMainAlbum':1,'image_url':null,'flg_BuyEnabled':1,'URL_Buy':'http://shop.example/5'}]}")).Items.Single();
            Assert.Equal("5 Box 2 True", string.Join(" ", item.AlbumId, item.Name, item.Index, item.flg_IsMainAlbum));
            Assert.Equal(new Uri("http://shop.example/5"), item.URL_Buy);
            // An empty URL_Buy and a null header_url give null URIs.
            var detail = new DiscographyDetailsEntity(J("{'DiscoDetails':[{'flg_CommentsEnabled':1,'flg_LikeEnabled':0,'Tab_Title':'Info','Track_Name':'Box','Tab_Content':'Text','id':5,'URL_Buy':'','image_url':'http://m.example/5.jpg','header_url':null}]}")).Items.Single();
            Assert.Equal("5 Info Box Text True", string.Join(" ", detail.Identifier, detail.TabTitle, detail.TrackTitle, detail.Description, detail.CommentsEnabled));
            Assert.Equal(new Uri("http://m.example/5.jpg"), detail.ImageUrl);
            Assert.Null(detail.BuyUrl);
            Assert.Null(detail.HeaderUrl);

            // Flags and the index may come as numbers or as strings: '1' reads as True and '0' as
            // False. A null image prints as empty text, so the second line ends with a space.
            var photos = new PhotoEntity(J("{'Album':[{'AlbumID':6,'Album_Name':'Tour','AlbumIndex':0,'flg_LikeEnabled':0,'flg_CommentsEnabled':1,'flg_Flickr':'N','FeedID':12,'image_url':'http://m.example/6.jpg'}," +
                "{'AlbumID':7,'Album_Name':'Fans','AlbumIndex':'1','flg_LikeEnabled':'1','flg_CommentsEnabled':'0','flg_Flickr':'N','FeedID':13,'image_url':null}]}")).Items;
            Assert.Equal(new[] { "6 Tour N 12 False True http://m.example/6.jpg", "7 Fans N 13 True False " }, photos.Select(p =>
                string.Join(" ", p.AlbumId, p.Name, p.Flickr, p.FeedID, p.LikeEnabled, p.CommentsEnabled, p.ImageUrl)));
            // image_url is the thumbnail and image_url_big the full image.
            var photo = new PhotoMediaEntity(J("{'AlbumMedia':[{'image_url':'http://m.example/s.jpg','image_url_big':'http://m.example/b.jpg'}]}")).Items.Single();
            Assert.Equal(new Uri("http://m.example/s.jpg"), photo.ThumbUrl);
            Assert.Equal(new Uri("http://m.example/b.jpg"), photo.ImageUrl);

            // ApiGUID is exposed as Identifier.
            var playlist = new MoviePlaylistEntity(J("{'Album':[{'FeedID':2,'ApiGUID':'PL1','name':'Clips','flg_LikeEnabled':0,'flg_CommentsEnabled':1}]}")).Items.Single();
            Assert.Equal("2 PL1 Clips True", string.Join(" ", playlist.FeedId, playlist.Identifier, playlist.Name, playlist.CommentsEnabled));
            // The second item has a null videoId and is dropped, hence Single; VideoUrl is the
            // YouTube watch address with the id appended, and the default thumbnail gives
            // ImageUrl.
            var video = new YouTubePlaylistEntity(J("{'items':[{'snippet':{'title':'Clip','resourceId':{'videoId':'abc'},'thumbnails':{'default':{'url':'http://img.example/abc.jpg'}}}},{'snippet':{'title':'Gone','resourceId':{'videoId':null}}}]}")).Items.Single();
            Assert.Equal("Clip", video.Title);
            Assert.Equal(new Uri("https://www.youtube.com/watch?v=abc"), video.VideoUrl);
            Assert.Equal(new Uri("http://img.example/abc.jpg"), video.ImageUrl);
        }

        [Fact]
        public void AgendaEntitiesReadSectionsAndTheEventDetails()
        {
            // Each section key holds a title and an index split at the slash: "March/3" gives
            // Title March and Index 3; an empty list still makes a section.
            var future = new AgendaFutureEntity(J("{'Agenda/Future':{'March/3':[{'name':'Gig','id':12,'datecompute':'2014-03-01 14:30:00'}],'April/4':[]}}")).Sections;
            var march = future.Single(s => s.Title == "March");
            Assert.Equal(3, march.Index);
            Assert.Equal("12 Gig", march.Items.Single().EventId + " " + march.Items.Single().Name);
            Assert.Equal(March1, march.Items.Single().Date);
            Assert.Equal(4, future.Single(s => s.Title == "April").Index);
            Assert.Equal("Old", new AgendaPastEntity(J("{'Agenda/Past':{'Old/1':[]}}")).Sections.Single().Title);
            // A body that is not JSON gives null Sections rather than throwing.
            Assert.Null(new AgendaFutureEntity(J("not json")).Sections);
            // A section key without a slash and index throws ArgumentOutOfRangeException.
            Assert.Throws<ArgumentOutOfRangeException>(() => new AgendaFutureEntity(J("{'Agenda/Future':{'March':[]}}")));

            // Flag 1 and 0 read as True and False, an empty website gives a null WebsiteUrl, and
            // the geo strings are parsed as floats.
            var gig = new AgendaEventEntity(J("{'Agenda/Details':[{'name':'Gig','city':'Utrecht','address':'Plein 1','startdate':'1 maart','description':'Live','flg_CommentsEnabled':1,'flg_AttendeesEnabled':0,'website':'','phonenumber':'0301234567','image':'http://m.example/gig.jpg','geo:lat':'52.09','geo:long':'5.12'}]}"));
            Assert.Equal("Gig Utrecht Plein 1 1 maart Live 0301234567 True False", string.Join(" ", gig.Name, gig.City, gig.Address, gig.StartDate,
                gig.Description, gig.PhoneNumber, gig.ShowComments, gig.ShowAttendees));
            Assert.Null(gig.WebsiteUrl);
            Assert.Equal(new Uri("http://m.example/gig.jpg"), gig.ImageUrl);
            Assert.Equal(52.09f, gig.GeoLocation.Value.Latitude);
            Assert.Equal(5.12f, gig.GeoLocation.Value.Longitude);
            // An empty latitude gives no GeoLocation at all, even though a longitude is given.
            Assert.Null(new AgendaEventEntity(J("{'Agenda/Details':[{'name':'Gig','city':'','address':'','startdate':'','description':'','flg_CommentsEnabled':0,'flg_AttendeesEnabled':0,'website':'http://gig.example/','phonenumber':'','image':null,'geo:lat':'','geo:long':'5.12'}]}")).GeoLocation);
        }

        [Fact]
        public void HomeAndAppEntitiesReadHeaderModulesSettingsAndLinks()
        {
            // Only the first Header entry carries rotation settings; each entry adds its
            // image_url, so the second adds a null. A null HomeRotationIndex reads as -1.
            var home = new HomeScreenEntity(J("{'Home':{'Header':[{'flg_RotationDelayMS':3000,'flg_RotationEnabled':1,'flg_RotationRandomize':0,'flg_RotateOnlyOnReturn':1,'flg_RotationDelayFadeMS':500,'HomeRotationIndex':null,'image_url':'http://m.example/h1.jpg'},{'image_url':null}]," +
                "'Icon':[{'ScreenID':1,'ScreenIndex':0,'IconName':'news','Title':'Nieuws','FK_ModuleID':6,'FormID':60,'ModName':'News','MediaType':'','New_Icon':1}]," +
                "'Player':[{'MediaID':8,'Track_Name':'Intro','FileSize':100,'song_url':'http://m.example/8.mp3'}],'NewsInfo':[{'FormID':60,'ModNewsID':156,'ShowOfficialTab':1,'ShowTwitterTab':0,'CommentsEnabled':1}]}}"));
            var header = home.Header;
            Assert.Equal("3000 500 True False True -1", string.Join(" ", header.RotateDelay, header.RotateFadeDuration, header.RotateEnabled, header.RotateRandom, header.RotateOnReturn, header.RotateIndex));
            Assert.Equal(new[] { new Uri("http://m.example/h1.jpg"), null }, header.ImageUrls);
            var module = home.ModuleItems.Single();
            // New_Icon 1 gives ShowNew True, and ModName News gives the News type.
            Assert.Equal("1 0 news Nieuws 6 60 True News", string.Join(" ", module.ScreenId, module.ScreenIndex, module.IconName, module.Title, module.ModuleId, module.FormId, module.ShowNew, module.Type));
            Assert.Equal("8 Intro 100 http://m.example/8.mp3", string.Join(" ", home.AudioPlayerItems.Select(p => string.Join(" ", p.MediaId, p.TrackName, p.FileSize, p.SourceUrl))));
            Assert.Equal("60 156 True False True", string.Join(" ", home.NewsInfoItems.Select(n => string.Join(" ", n.FormID, n.ModNewsID, n.ShowOfficialTab, n.ShowTwitterTab, n.CommentsEnabled))));

            // Each flg_Show flag maps to one Show property, 1 to True and 0 to False; a null
            // image_url gives a null LogoUrl.
            var info = new AppInfoEntity(J("{'ImageText':[{'flg_ShowAboutSettings':1,'flg_ShowPlayerSettings':0,'flg_ShowAccountSettings':1,'flg_ShowAboutDorronexLogo':0,'AboutText':'About us','AppInfoURL':'http://app.example/','image_url':null}]}"));
            Assert.Equal("True False True False About us http://app.example/", string.Join(" ", info.ShowAbout, info.ShowPlayer, info.ShowAccount, info.ShowDorronexLogo, info.AboutText, info.AppInfoUrl));
            Assert.Null(info.LogoUrl);
            // Empty strings for AppInfoURL and image_url give null URIs, like null does.
            var blank = new AppInfoEntity(J("{'ImageText':[{'flg_ShowAboutSettings':1,'flg_ShowPlayerSettings':1,'flg_ShowAccountSettings':1,'flg_ShowAboutDorronexLogo':1,'AboutText':'','AppInfoURL':'','image_url':''}]}"));
            Assert.Null(blank.AppInfoUrl ?? blank.LogoUrl);
            // An empty ImageText array gives False flags and null URIs instead of throwing.
            var none = new AppInfoEntity(J("{'ImageText':[]}"));
            Assert.False(none.ShowAbout || none.ShowAccount);
            Assert.Null(none.AppInfoUrl);

            var bio = new ImageTextEntity(J("{'ImageText':[{'Text':'Biography','image_url':'http://m.example/bio.jpg'}]}"));
            Assert.Equal("Biography http://m.example/bio.jpg", bio.Text + " " + bio.ImageUrl);

            var store = new StoreEntity(J("{'Store':[{'URL':'http://store.example/','Telephone':'0201234567'}]}"));
            Assert.Equal(new Uri("http://store.example/"), store.SiteUrl);
            Assert.Equal("tel://0201234567", store.PhoneUrl.OriginalString);

            // A null URL gives a null Url, which prints as empty text, hence "None ".
            var links = new LinksEntity(J("{'Links':[{'Name':'Site','URL':'http://site.example/'},{'Name':'None','URL':null}]}")).Items;
            Assert.Equal(new[] { "Site http://site.example/", "None " }, links.Select(l => l.Name + " " + l.Url));
        }

        [Fact]
        public void ModuleTypeComesFromTheModuleNameBeforeTheMediaType()
        {
            // Each case is module name, media type and expected Type. For Album the media type
            // decides (Music, Photo, Video, CollectionBasic giving Collection, anything else
            // Unknown); for any other name the media type is ignored, so AppInfo with Photo stays
            // AppInfo.
            var cases = new[] {
                "AppInfo:Photo:AppInfo", "ImageText::ImageText", "FanWall::Comments", "Link::Link", "Agenda::Agenda", "News:Video:News",
                "Store::Store", "Sportclub::Competition", "Album:CollectionBasic:Collection", "Album:Music:Music", "Album:Photo:Photo",
                "Album:Video:Video", "Album:Other:Unknown" };
            foreach (var c in cases) {
                var p = c.Split(':');
                // ModuleItem takes a JsonObject, so each module body is loaded with System.Json
                // directly instead of through an entity.
                var json = (System.Json.JsonObject)System.Json.JsonValue.Load(J("{'ScreenID':1,'ScreenIndex':0,'IconName':'i','Title':'t','FK_ModuleID':1,'FormID':2,'ModName':'" + p[0] + "','MediaType':'" + p[1] + "','New_Icon':0}"));
                Assert.Equal(p[2], new ModuleItem(json).Type.ToString());
            }
        }
    }
}

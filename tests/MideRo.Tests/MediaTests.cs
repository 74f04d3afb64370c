/*
 * Drives the app through Phone.Run with tap, swipe, pinch, link, back and notification steps, and
 * reads each rendered screen as text. The photo, video and link sections are checked this way. The
 * assertions read screens[n] as the screen after the n-th step. A log passed in also records the
 * fetches made.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Xunit;

namespace MideRo.Tests
{
    public class MediaTests
    {
        [Fact]
        public void PhotosListAlbumsAnAlbumItsGridAPhotoOpensThePagerThatSwipesAndZooms()
        {
            var log = new List<string>();
            // Steps: albums, one album's grid, a photo in the pager, a swipe to the next, a pinch
            // to 2x, back, then a notification that is opened and left with back.
            var screens = Phone.Run(log, "tap Foto's", "tap Concert Paradiso", "tap 60x80", "swipe #viewPager1", "pinch #scaleView 2",
                "back", "push Hallo", "tap Hallo", "back");
            foreach (var album in new[] { "Concert Paradiso", "Backstage", "Fans op Flickr" })
                Assert.Contains("TextView #PhotoAlbumEntry \"" + album + "\"", screens[1]);
            // Two of the three album entries show an album image.
            Assert.Equal(2, Regex.Matches(screens[1], "#PhotoAlbumImage ").Count);
            foreach (var thumb in new[] { "80x60", "60x80", "100x75", "75x100" })
                Assert.Contains("ImageView [image: " + thumb + "]", screens[2]);
            // The thumbnail tapped was 60x80, and the pager opens on that photo at 480x640; the
            // swipe then shows the next one at 640x400.
            Assert.Contains("ImageViewExt #scaleView [image: 480x640]", screens[3]);
            Assert.Contains("ImageViewExt #scaleView [image: 640x400]", screens[4]);
            Assert.Contains("ImageViewExt #scaleView [image: 640x400 at 2x]", screens[5]);
            // The pager's pages go with it: back in the app after the notification, no photo is fetched again.
            Assert.Single(log, line => line.Contains("/paradiso3.jpg "));
        }

        [Fact]
        public void VideosListPlaylistsAPlaylistItsVideosAndAVideoItsPageThatOpensItWithComments()
        {
            // Steps 4 and 9 open a video from its page; after the notification at step 10, step 13
            // opens the same video again.
            var screens = Phone.Run("tap Video's", "tap Videoclips", "tap Zomeravond (officiële videoclip)", "tap #detailImage",
                "back", "back", "tap Live optredens", "tap Backstage op Lowlands", "tap #detailImage",
                "push Hallo", "tap Hallo", "back", "tap #detailImage");
            Assert.Contains("TextView #news_headline \"Live optredens\"", screens[1]);
            Assert.Contains("TextView #news_headline \"Kade (lyric video)\"", screens[2]);
            Assert.Contains("TextView #blog_detailedHeadline \"Zomeravond (officiële videoclip)\"", screens[3]);
            Assert.Contains("#commentRow_Text \"Prachtige clip, waar is dit opgenomen?\"", screens[3]);
            // Tapping the detail image leaves the app with a VIEW intent for the video's URL.
            Assert.Contains("intent: android.intent.action.VIEW https://www.youtube.com/watch?v=zMvA7dQ1x2E", screens[4]);
            Assert.Contains("TextView #blog_detailedHeadline \"Backstage op Lowlands\"", screens[8]);
            // This video's page offers no comment button.
            Assert.DoesNotContain("#comment_button", screens[8]);
            Assert.Contains("intent: android.intent.action.VIEW https://www.youtube.com/watch?v=bKsTg1Lwlnd", screens[9]);
            // Back from the notification's screen the page starts again; a tap still opens the video once.
            Assert.Single(Regex.Matches(screens[13], "intent: .*bKsTg1Lwlnd"));
        }

        [Fact]
        public void LinksListThePagesOneOpensInTheBrowserBackWalksItsHistoryAndADocGoesOutside()
        {
            // The link step follows a link inside the web view; the two backs first walk its
            // history and then leave it.
            var screens = Phone.Run("tap Links", "tap Officiële website", "link #webview http://www.midero.example/tour",
                "back", "back", "tap Persbericht (Word)");
            foreach (var link in new[] { "Officiële website", "Tourschema 2014 (PDF)", "Persbericht (Word)", "MideRo op Facebook" })
                Assert.Contains("TextView #txt_choice_answer \"" + link + "\"", screens[1]);
            Assert.Contains("WebView #webview [web: http://www.midero.example/]", screens[2]);
            Assert.Contains("WebView #webview [web: http://www.midero.example/tour]", screens[3]);
            // The first back returns the web view to the start page instead of closing it.
            Assert.Contains("WebView #webview [web: http://www.midero.example/]", screens[4]);
            Assert.Contains("TextView #txt_choice_answer \"Officiële website\"", screens[5]);
            // A document link is not shown in the web view but opened outside the app with a VIEW
            // intent.
            Assert.Contains("intent: android.intent.action.VIEW http://www.midero.example/downloads/persbericht.doc", screens[6]);
        }
    }
}

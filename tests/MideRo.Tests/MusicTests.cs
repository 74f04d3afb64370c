/*
 * Drives the biography, music and merchandise sections through Phone.Run and reads each rendered
 * screen as text, with screens[n] as the screen after the n-th step. The music and collection
 * tests also post a comment, which is checked through the toast. Both end by checking that no
 * screen has a line starting with "! ".
 */
using System.Collections.Generic;
using Xunit;

namespace MideRo.Tests
{
    public class MusicTests
    {
        [Fact]
        public void BiographyShowsItsTextAndImage()
        {
            // The biography is one screen with its text and an image of 600x400.
            var screens = Phone.Run("tap Biografie");
            Assert.Contains("RobotoTextView #biographyText \"MideRo is een Rotterdamse band", screens[1]);
            Assert.Contains("DynamicImageView #biographyImage [image: 600x400]", screens[1]);
        }

        [Fact]
        public void MusicListsAlbumsTracksAndATrackThatPlaysWithTabsCommentsAndBuyLink()
        {
            var log = new List<string>();
            // Steps: album list, a demo album, a track, play, back twice, an album and its track,
            // the lyrics, comments and credits tabs, posting a comment, the buy link, and back
            // from it.
            var screens = Phone.Run(log, "tap Muziek", "tap Demo's", "tap Eerste demo", "tap #mediaPlayButton", "back", "back", "tap Zomeravond",
                "tap Zomeravond", "tap Songtekst", "tap Reacties", "tap Reageer", "tap Facebook", "type #input Mooi nummer", "tap Plaatsen",
                "tap Credits", "tap Kopen", "back");
            foreach (var album in new[] { "Zomeravond", "Regen in Rotterdam", "Live in Paradiso", "Demo's" })
                Assert.Contains("TextView #list_title \"" + album + "\"", screens[1]);
            Assert.Contains("TextView #mediaTitle \"Eerste demo\"", screens[3]);
            // The play tap shows up in the log as a GET of an mp3 answered with 200.
            Assert.Contains(log, line => line.Contains("GET http://www.dorronex.com/service/media/68/nachtlicht.mp3 200"));
            Assert.Contains("TextView #list_title \"Nachtlicht\"", screens[7]);
            Assert.Contains("#description \"De titelsong van het album Zomeravond", screens[8]);
            // The track page has a fourth tab button labelled Reacties.
            Assert.Contains("Button #tabButtonPage4 \"Reacties\"", screens[8]);
            Assert.Contains("#description \"Het is een zomeravond / de stad ademt uit", screens[9]);
            Assert.Contains("#commentRow_Text \"Het refrein blijft de hele dag hangen.\"", screens[10]);
            Assert.Contains("EditText #input", screens[12]);
            // Step 14 posts the typed comment, and the toast confirms it.
            Assert.Contains("toast: Uw bericht is geplaatst!", screens[14]);
            Assert.Contains("#description \"Tekst en muziek: Mira de Roos.", screens[15]);
            Assert.Contains("WebView #webview [web: http://www.midero-shop.example/zomeravond]", screens[16]);
            // Back from the shop's web view returns to the track page with its title and image.
            Assert.Contains("TextView #mediaTitle \"Zomeravond\"", screens[17]);
            Assert.Contains("ImageView #mediaImage [image:", screens[17]);
            // Joining the screens with newlines makes "\n! " match a line starting "! " on any
            // screen after the first.
            Assert.DoesNotContain("\n! ", string.Join("\n", screens));
        }

        [Fact]
        public void CollectionListsItemsAndAnItemShowsTabsHeaderOrIconWebLinkAndComments()
        {
            // Steps: item list, the shirt's tabs, posting a comment, back, then the poster and its
            // web link.
            var screens = Phone.Run("tap Merchandise", "tap Tourshirt 2014", "tap Maten", "tap Reacties", "tap Reageer", "tap Facebook",
                "type #input Mooi shirt", "tap Plaatsen", "back", "tap Gesigneerde poster", "tap web");
            foreach (var item in new[] { "Tourshirt 2014", "Gesigneerde poster", "Fanpakket" })
                Assert.Contains("TextView #list_title \"" + item + "\"", screens[1]);
            Assert.Contains("ImageView #header_full_size_image [image:", screens[2]);
            Assert.Contains("#product_detail_display_text \"Zwart tourshirt", screens[2]);
            Assert.Contains("#product_detail_display_text \"Verkrijgbaar in S, M, L en XL.\"", screens[3]);
            Assert.Contains("#commentRow_Text \"Is het shirt ook in maat XXL te krijgen?\"", screens[4]);
            Assert.Contains("EditText #input", screens[6]);
            Assert.Contains("toast: Uw bericht is geplaatst!", screens[8]);
            // After posting, the item page shows its first tab's text again.
            Assert.Contains("#product_detail_display_text \"Zwart tourshirt", screens[8]);
            // The poster page shows an icon header and no full-size header image, unlike the
            // shirt.
            Assert.Contains("ImageView #product_header_image_icon [image:", screens[10]);
            Assert.DoesNotContain("#header_full_size_image", screens[10]);
            Assert.Contains("WebView #webview [web: http://www.midero-shop.example/poster]", screens[11]);
            Assert.DoesNotContain("\n! ", string.Join("\n", screens));
        }
    }
}

/*
 * Tests the news section by scripting taps through Phone.Run and matching lines of the printed
 * screens, where screens[0] is the start screen and screens[i] the screen after the i-th command.
 * One test walks from the headline list into an article and back again. Another opens the Twitter
 * tab and a tag's tweets. The last checks that an article without a picture shows no image view.
 */
using Xunit;

namespace MideRo.Tests
{
    public class NewsTests
    {
        [Fact]
        public void NewsShowsTheTabsAndHeadlinesAnArticleWithItsCommentsAndBackTheList()
        {
            // screens[1] is the news list, screens[2] the opened article and screens[3] the list
            // again after back.
            var screens = Phone.Run("tap Nieuws", "tap Nieuwe single Zomeravond uit", "back");
            Assert.Contains("Button #Button0 \"Officieel\"", screens[1]);
            Assert.Contains("Button #Button1 \"Twitter\"", screens[1]);
            foreach (var title in new[] { "Nieuwe single Zomeravond uit", "Tourdata najaar bekend", "Winnaars fotowedstrijd",
                "MideRo op Lowlands", "Studio-update", "Nieuwe website online" })
                Assert.Contains("TextView #NewsItemText \"" + title + "\"", screens[1]);
            Assert.Contains("TextView #txtMessageHeader \"Nieuwe single Zomeravond uit\"", screens[2]);
            Assert.Contains("TextView #txtMessageDate \"12 juni, 2014\"", screens[2]);
            Assert.Contains("ImageView #newsImageView [image: 640x400]", screens[2]);
            // Matches a fragment of the body text, so the ampersand and accented letters must
            // reach the screen unchanged.
            Assert.Contains("op de radio & te koop in de webwinkel. Cafés in heel Rotterdam", screens[2]);
            Assert.Contains("TextView #commentRow_Text \"Eindelijk! Lang op gewacht.\"", screens[2]);
            // The article header missing while a headline is present shows back returned to the
            // list rather than staying on the article.
            Assert.DoesNotContain("#txtMessageHeader", screens[3]);
            Assert.Contains("TextView #NewsItemText \"Studio-update\"", screens[3]);
        }

        [Fact]
        public void TwitterTabListsTheAccountsAndATagShowsItsTweetsWithTheirAges()
        {
            // The #zomeravond row is an account entry on screens[2], so tapping it gives its tweet
            // list on screens[3].
            var screens = Phone.Run("tap Nieuws", "tap Twitter", "tap #zomeravond");
            Assert.Contains("TextView #tvName \"MideRoMusic\"", screens[2]);
            Assert.Contains("TextView #tvName \"#zomeravond\"", screens[2]);
            // Checks that no crash notice was printed before the tweet rows are matched.
            Assert.DoesNotContain("the app stopped", screens[3]);
            Assert.Contains("TextView #tvName2 \"Kan niet stoppen met #zomeravond luisteren\"", screens[3]);
            // Each tweet's age is printed as a Dutch sentence, so these lines check three
            // different spans, from a minute up to weeks.
            Assert.Contains("TextView #tvName3 \"Ongeveer een minuut geleden.\"", screens[3]);
            Assert.Contains("TextView #tvName3 \"Ongeveer een uur geleden.\"", screens[3]);
            Assert.Contains("TextView #tvName \"muziekfan010\"", screens[3]);
            Assert.Contains("TextView #tvName3 \"Ongeveer 2 weken geleden.\"", screens[3]);
        }

        [Fact]
        public void AnArticleWithoutImageHidesTheImage()
        {
            var screens = Phone.Run("tap Nieuws", "tap Winnaars fotowedstrijd");
            // The quotes inside the message appear as they are, nested within the TextView's own
            // quotes.
            Assert.Contains("TextView #txtMessage \"Bedankt voor alle inzendingen! De mooiste foto's staan nu in het album \"Fans\".\"", screens[2]);
            // A hidden image leaves no #newsImageView line on the screen at all.
            Assert.DoesNotContain("#newsImageView", screens[2]);
        }
    }
}

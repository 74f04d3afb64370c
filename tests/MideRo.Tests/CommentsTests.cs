/*
 * Covers comments on the fan wall and under news items and the account screens: listing replies,
 * choosing an identity in the sign-in dialog, posting, a post with nothing typed, and signing
 * Facebook and Twitter in and out. The server keeps what is posted for the rest of the run and
 * lists it with the rest, so a list's row count grows by one after a post.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Xunit;

namespace MideRo.Tests
{
    public class CommentsTests
    {
        /// <summary>
        /// Each listed comment has one text view with this id, so the match count is the number of
        /// comment rows on the screen.
        /// </summary>
        static int Rows(string screen) { return Regex.Matches(screen, "#commentRow_Text").Count; }

        [Fact]
        public void FanWallListsRepliesSignsInPostsRefusesAnEmptyCommentAndOpensOneWithQuotes()
        {
            // s[1] is the wall with three comments; s[2] and s[4] open the first two; s[6] is the
            // identity dialog after Reageer; s[9] follows the post; s[11] follows Plaatsen with
            // nothing typed; s[12] is the wall again with the new comment, and s[13] opens a
            // comment whose text holds quotes.
            var s = Phone.Run("tap Fanwall", "tap Wat een geweldig concert gisteren in Paradiso!", "back",
                "tap Wanneer komt het nieuwe album uit?", "back", "tap Reageer", "tap Facebook",
                "type #input Hallo MideRo", "tap Plaatsen", "tap Reageer", "tap Plaatsen", "back",
                "tap Groeten uit \"Utrecht\"!");
            Assert.Equal(3, Rows(s[1]));
            Assert.Contains("#commentRow_Text \"Helemaal mee eens, top avond.\"", s[2]);
            Assert.Contains("#commentRow_Text \"Volgende keer ben ik er ook bij!\"", s[2]);
            Assert.Contains("ImageView #item_icon [image: placeholder_t]", s[4]);
            Assert.Contains("dialog: Identiteit kiezen", s[6]);
            Assert.Contains("EditText #input", s[7]);
            Assert.Contains("toast: Uw bericht is geplaatst!", s[9]);
            Assert.Contains("#commentRow_Text \"Hallo MideRo\"", s[9]);
            // The description begins with the author's name followed by a dash.
            Assert.Contains("#commentRow_Description \"tester - ", s[9]);
            // The second Plaatsen has nothing typed, so no confirmation toast appears and the
            // input stays on screen; the server would refuse blank text with -1 anyway.
            Assert.DoesNotContain("toast:", s[11]);
            Assert.Contains("EditText #input", s[11]);
            Assert.Equal(4, Rows(s[12]));
            Assert.Contains("TextView #comment_text \"Groeten uit \"Utrecht\"!\"", s[13]);
        }

        [Fact]
        public void AReplyAfterSigningInFromTheDialogIsPostedUnderItsComment()
        {
            var log = new List<string>();
            var s = Phone.Run(log, "tap Fanwall", "tap Wat een geweldig concert gisteren in Paradiso!", "tap Reageer",
                "tap Facebook", "type #input Ik ook", "tap Plaatsen");
            Assert.Contains("toast: Uw bericht is geplaatst!", s[6]);
            Assert.Contains("#commentRow_Text \"Ik ook\"", s[6]);
            // The server logs each request as method, full URL and status; the parent id 301
            // belongs to the opened comment, and the surrounding ampersands keep a longer value
            // such as 3010 from matching.
            Assert.Contains(log, line => line.Contains("/InsertComments?") && line.Contains("&iCmntPrntID=301&"));
        }

        [Fact]
        public void AppInfoShowsAboutWithLogoAndLinkAndAccountsSignInAndOut()
        {
            // Each button toggles its own account: s[6] and s[7] sign Facebook and Twitter in,
            // s[8] signs Facebook out while Twitter stays in, and s[9] signs Twitter out.
            var s = Phone.Run("tap App info", "tap Over deze app", "tap #dorronexLogo", "back", "tap Accounts",
                "tap #facebookButton", "tap #twitterButton", "tap #facebookButton", "tap #twitterButton");
            Assert.Contains("TextView #appInfoAccountsText \"Accounts\"", s[1]);
            Assert.Contains("TextView #textViewAbout \"De officiële app van MideRo", s[2]);
            Assert.Contains("ImageView #dorronexLogo [image: 240x80]", s[2]);
            Assert.Contains("intent: android.intent.action.VIEW http://www.dorronex.com/", s[3]);
            Assert.Contains("\"Aanmelden bij Facebook\"", s[5]);
            Assert.Contains("\"Afmelden bij Facebook\"", s[6]);
            Assert.Contains("\"Afmelden bij Twitter\"", s[7]);
            Assert.Contains("\"Aanmelden bij Facebook\"", s[8]);
            Assert.Contains("\"Afmelden bij Twitter\"", s[8]);
            Assert.Contains("\"Aanmelden bij Twitter\"", s[9]);
        }

        [Fact]
        public void FirstCommentAfterSigningInUnderANewsItemIsListedUnderIt()
        {
            var s = Phone.Run("tap Nieuws", "tap Nieuwe single Zomeravond uit", "tap Reageer", "tap Twitter",
                "type #input Mooi stuk", "tap Plaatsen");
            // The news item starts with two comments; after the post at s[6] the new one makes
            // three.
            Assert.Equal(2, Rows(s[2]));
            Assert.Contains("toast: Logged out of FB", s[4]);
            Assert.Contains("#commentRow_Text \"Mooi stuk\"", s[6]);
            Assert.Equal(3, Rows(s[6]));
        }
    }
}

/*
 * Drives the app through its agenda and sport-club screens with Phone.Run, which takes the steps
 * in order and returns the screens it passed through, so s[n] is the screen after the n-th step.
 * The checks match view ids and their quoted texts, so they depend on the fixed agenda, match,
 * result and standings data the app is answered with.
 */
using Xunit;

namespace MideRo.Tests
{
    public class AgendaSportTests
    {
        [Fact]
        public void AgendaShowsBothTabsByMonthAndAnEventWithTicketsAndRoute()
        {
            // Ticket is tapped twice because choosing Telefoon leaves for the dialer: s[5] is the
            // choice dialog, s[6] the dial intent, s[8] the web view from the second choice, and
            // back returns to the event so Route can be tapped for s[10].
            var s = Phone.Run("tap Agenda", "tap Verleden", "tap Huidig", "tap 22 aug. - Lowlands, Biddinghuizen",
                "tap Ticket", "tap Telefoon", "tap Ticket", "tap Website", "back", "tap Route");
            // s[1] is the current tab grouped under month headers; s[2] is the past tab after
            // Verleden, with its own months.
            Assert.Contains("#agenda_serie_name \"Augustus 2015\"", s[1]);
            Assert.Contains("#matchitem_date_name \"5 sep. - De Doelen, Rotterdam\"", s[1]);
            Assert.Contains("#agenda_serie_name \"Mei 2014\"", s[2]);
            Assert.Contains("#matchitem_date_name \"8 mrt. - Tivoli, Utrecht\"", s[2]);
            Assert.Contains("#txtvName \"Lowlands, Biddinghuizen\"", s[4]);
            // The C# literal holds a backslash followed by n, so the screen text spells the line
            // break between date and start time as an escape, not as a real newline.
            Assert.Contains("#txtvDate \"22 aug., 2015\\nStart: 20:30\"", s[4]);
            Assert.Contains("#txtvCity \"Biddinghuizen\"", s[4]);
            Assert.Contains("#txtvDescription \"Het grootste festival", s[4]);
            Assert.Contains("ImageView #imageView2 [image: 1x1]", s[4]);
            Assert.Contains("dialog: Koop tickets via:\n  [Website] [Telefoon]", s[5]);
            Assert.Contains("intent: android.intent.action.DIAL tel:0321331100", s[6]);
            Assert.Contains("WebView #webview [web: http://www.lowlands.example/]", s[8]);
            // The route intent carries the event's street and city as one geo query, with each
            // space written as a plus sign.
            Assert.Contains("intent: android.intent.action.VIEW geo:0,0?q=Spijkweg+30+Biddinghuizen", s[10]);
        }

        [Fact]
        public void SportClubKeepsChosenTeamsAndShowsProgrammeMatchResultsAndStandings()
        {
            // Teams is opened twice, first choosing MideRo 1 and then also Alle Teams; s[11],
            // after reopening Sportclub, must show both labels, proving the choice was kept. Later
            // indexes: s[12] the whole programme, s[13] one match, s[15] results, s[18] standings,
            // s[20] the programme at a tapped date.
            var s = Phone.Run("tap Sportclub", "tap Teams", "tap MideRo 1", "tap Done", "tap MideRo 1", "back",
                "tap Teams", "tap Alle Teams", "tap Done", "back", "tap Sportclub", "tap Alle Teams",
                "tap 14:30    MideRo 1 - VV Oosterkwartier 1", "back", "tap Uitslagen", "back", "tap MideRo 1", "tap Stand",
                "tap Programma", "tap 13 september");
            Assert.Contains("#TeamsSelectTextLabel \"Selecteer één of meerdere teams...\"", s[1]);
            Assert.Contains("#MatchTitle \"15:00    Zwaluwen Vlaardingen 1 - MideRo 1\"", s[5]);
            Assert.Contains("#TeamsSelectTextLabel \"Alle Teams\"", s[11]);
            Assert.Contains("#TeamsSelectTextLabel \"MideRo 1\"", s[11]);
            Assert.Contains("#HeaderText \"7 september\"", s[12]);
            Assert.Contains("#label_teams \"MideRo 1 - VV Oosterkwartier 1\"", s[13]);
            Assert.Contains("#label_departureTime \"13:15\"", s[13]);
            Assert.Contains("#label_otherinfo \"Verzamelen om 13:15 in de kantine.\"", s[13]);
            // A match without a score shows "-", and the expected text includes the newline and
            // indentation so the score view must come right after the teams.
            Assert.Contains("#hostTeam \"MideRo 2 - SC Hoekse Boys 2\"\n                TextView #scoreText \"-\"", s[15]);
            Assert.Contains("#team \"VV Oosterkwartier 1\"", s[18]);
            Assert.Contains("#points \"6\"", s[18]);
            Assert.DoesNotContain("\n! ", s[20]);
            Assert.Contains("#HeaderText \"13 september\"", s[20]);
        }

        [Fact]
        public void EventsWithoutWebsitePhoneOrAddressOfferOnlyWhatTheyHave()
        {
            // s[2] is the Plato event, which has no buy or route button and no image; De Doelen,
            // reached after back, has only a phone number, so its ticket dialog at s[5] offers
            // Telefoon alone.
            var s = Phone.Run("tap Agenda", "tap 12 sep. - Signeersessie Plato", "back", "tap 5 sep. - De Doelen, Rotterdam", "tap Ticket");
            Assert.DoesNotContain("#btnBuy", s[2]);
            Assert.DoesNotContain("#btnRoute", s[2]);
            Assert.DoesNotContain("#imageView2", s[2]);
            Assert.Contains("dialog: Koop tickets via:\n  [Telefoon]", s[5]);
        }
    }
}

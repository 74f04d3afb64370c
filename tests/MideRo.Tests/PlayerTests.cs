/*
 * Tests the audio player and the store tiles by mixing timed waits with taps and seeks, then
 * comparing the playing time read from each screen. A pause is proven by an unchanged time and the
 * play icon, and a track change by the title and a time reset near zero.
 */
using System.Text.RegularExpressions;
using Xunit;

namespace MideRo.Tests
{
    public class PlayerTests
    {
        // The player's time in seconds, as the screen shows it ("m:ss").
        static int Time(string screen)
        {
            // For "1:05" this gives 1*60 + 5 = 65; a screen without #text1 leaves the groups
            // empty, so int.Parse throws and the test fails.
            var m = Regex.Match(screen, "#text1 \"(\\d+):(\\d\\d)\"");
            return int.Parse(m.Groups[1].Value) * 60 + int.Parse(m.Groups[2].Value);
        }

        [Fact]
        public void AutostartPlaysPausesResumesGoesToTheNextTrackSeeksAndStartsOverAfterTheLast()
        {
            // s[1] shows autoplay, s[2]–s[3] the pause, s[5] the resumed time, s[6] the next
            // track, s[7] the seek to 50, and s[9] the wrap to the first track after the end.
            var s = Phone.Run("wait 1000", "tap #playButton", "wait 1500", "tap #playButton", "wait 1500",
                "tap #nextSongButton", "seek #seekBar1 50", "seek #seekBar1 97", "wait 2000");
            Assert.Contains("TextView #title \"Zomeravond\"", s[1]);
            Assert.True(Time(s[1]) >= 1);
            Assert.Contains("ImageView #playButton [image: button_play@2x.png]", s[3]);
            Assert.Equal(Time(s[2]), Time(s[3]));
            Assert.True(Time(s[5]) > Time(s[3]));
            Assert.Contains("TextView #title \"Regen in Rotterdam\"", s[6]);
            Assert.True(Time(s[6]) < 3);
            Assert.InRange(Time(s[7]), 18, 19);
            Assert.Contains("TextView #title \"Zomeravond\"", s[9]);
            Assert.True(Time(s[9]) < 3);
        }

        [Fact]
        public void StoreTilesPlayTheRadioShowTheStorePageAndDialTheNumber()
        {
            // s[3] shows the playlist after the radio ends, s[4] the store page, s[6] the call
            // dialog and s[7] the dial intent.
            var s = Phone.Run("wait 3000", "tap Radio", "wait 9500", "tap Webwinkel", "back", "tap Bel ons", "tap Bellen");
            // The radio stream restarts the player's time and, once it ends, the playlist goes on.
            Assert.True(Time(s[2]) < Time(s[1]));
            Assert.Contains("TextView #BioTitle \"Radio\"", s[2]);
            Assert.Contains("TextView #title \"Regen in Rotterdam\"", s[3]);
            Assert.Contains("WebView #storewebview [web: http://www.midero-shop.example/]", s[4]);
            Assert.Contains("Telefoonnummer bellen?", s[6]);
            Assert.Contains("intent: android.intent.action.DIAL tel:0101234567", s[7]);
        }
    }
}

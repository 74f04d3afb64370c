/*
 * Checks the home screen: screens[0] must show all fourteen tiles, a 640x300 header and the
 * playing title. After Nieuws the home layout is gone, and back rebuilds it with a 640x320 header.
 */
using Xunit;

namespace MideRo.Tests
{
    public class StartTests
    {
        [Fact]
        public void HomeShowsEveryTileAndThePlayerAndBackRebuildsItWithTheNextHeader()
        {
            // The theme lists one image the server does not have (splash_pattern.webp).
            var screens = Phone.Run("tap Nieuws", "back");
            foreach (var tile in new[] { "Nieuws", "Biografie", "Muziek", "Merchandise", "Foto's", "Video's", "Agenda",
                "Fanwall", "Links", "Webwinkel", "Bel ons", "Radio", "Sportclub", "App info" })
                Assert.Contains("TextView #BioTitle \"" + tile + "\"", screens[0]);
            Assert.Contains("ImageView #headerIcon [image: 640x300]", screens[0]);
            Assert.Contains("TextView #title \"Zomeravond\"", screens[0]);
            Assert.DoesNotContain("#homeScreenContentLayout", screens[1]);
            Assert.Contains("TextView #BioTitle \"App info\"", screens[2]);
            Assert.Contains("ImageView #headerIcon [image: 640x320]", screens[2]);
        }
    }
}

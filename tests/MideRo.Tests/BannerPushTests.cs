/*
 * Checks the sponsor banners in the news list, the push token sent when the app starts, and a push
 * notification, using the screens Phone.Run returns and, where a list is passed, the server's log
 * lines.
 */
using System.Collections.Generic;
using Xunit;

namespace MideRo.Tests
{
    public class BannerPushTests
    {
        [Fact]
        public void NewsListShowsBothSponsorsAndATapAsksThenOpensTheSiteOrSaysThereIsNoLink()
        {
            // Each banner is tapped and confirmed with Ja: the first sponsor has a site, so s[3]
            // is a VIEW intent; the second has none, so s[5] is a toast.
            var screens = Phone.Run("tap Nieuws", "tap 320x50", "tap Ja", "tap 300x60", "tap Ja");
            Assert.Contains("BannerView #ImageAdView [image: 320x50]", screens[1]);
            Assert.Contains("BannerView #ImageAdView [image: 300x60]", screens[1]);
            Assert.Contains("Open Bakkerij Jansen website?", screens[2]);
            Assert.Contains("intent: android.intent.action.VIEW http://www.bakkerijjansen.example/", screens[3]);
            Assert.Contains("Open Garage De Vries website?", screens[4]);
            Assert.Contains("toast: Geen link beschikbaar.", screens[5]);
        }

        [Fact]
        public void StartSendsThePushTokenAndTheServerStoresIt()
        {
            var log = new List<string>();
            Phone.Run(log);
            // The server logs the AppID, UDID and token joined by spaces after "token stored: ",
            // so this matches an AppID of 68.
            Assert.Contains(log, line => line.StartsWith("token stored: 68 "));
        }

        [Fact]
        public void PushShowsANotificationThatOpensTheApp()
        {
            var screens = Phone.Run("tap Nieuws", "push Hallo", "tap Hallo");
            Assert.Contains("notification: MideRo: Hallo", screens[2]);
            Assert.Contains("#homeScreenContentLayout", screens[3]);
            // The home screen the notification opened shows the playing track.
            Assert.Contains("TextView #title \"", screens[3]);
            Assert.DoesNotContain("notification:", screens[3]);
        }
    }
}

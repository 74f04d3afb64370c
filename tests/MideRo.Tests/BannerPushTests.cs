using System.IO;
using System.Linq;
using Xunit;

namespace MideRo.Tests
{
    public class BannerPushTests
    {
        [Fact]
        public void NewsListShowsBothSponsorsAndATapAsksThenOpensTheSiteOrSaysThereIsNoLink()
        {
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
            // Phone.Run keeps the phone's storage and the server's scratch in the temp folder.
            var temp = new DirectoryInfo(Path.GetTempPath());
            var before = temp.GetDirectories("midero-*").Select(d => d.Name).ToList();
            Phone.Run();
            var made = temp.GetDirectories("midero-*").Where(d => !before.Contains(d.Name)).Select(d => d.FullName).ToList();
            var ids = made.Select(d => Path.Combine(d, "gcm_registration_id")).Where(File.Exists).Select(File.ReadAllText);
            var stored = made.Select(d => Path.Combine(d, "tokens.txt")).Where(File.Exists).SelectMany(File.ReadAllLines).ToList();
            Assert.Contains(ids, id => stored.Any(line => line.StartsWith("68 ") && line.EndsWith(" " + id)));
        }

        [Fact]
        public void PushShowsANotificationThatOpensTheApp()
        {
            var screens = Phone.Run("tap Nieuws", "push Hallo", "tap Hallo");
            Assert.Contains("notification: MideRo: Hallo", screens[2]);
            Assert.Contains("#homeScreenContentLayout", screens[3]);
            Assert.DoesNotContain("notification:", screens[3]);
        }
    }
}

/*
 * Checks that setting the theme and the app defaults on their managers writes each to a file in
 * FileManager's template folder. FileManager.LoadTemplateObject must then read them back with
 * their JSON fields parsed. The theme test also reads a text style through ThemeManager. The
 * defaults test parses numbers under a culture with a decimal comma, then checks that the
 * manager's banners take turns.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using Dorronex.Core;
using Xunit;
using static MideRo.Tests.CoreData;

namespace MideRo.Tests
{
    /// <summary>The template folder is FileManager's: "Template" in the Personal folder, which is HOME.</summary>
    public class CoreStorageTests
    {
        [Fact]
        public void ThemeIsStoredInTheTemplateFolderAndLoadsBack()
        {
            var folder = Path.Combine(Environment.GetEnvironmentVariable("HOME"), "Template");
            Assert.Equal(folder, FileManager.TemplateDirPath);

            // Assigning Theme is what writes theme.dat, so the file check follows right after it.
            ThemeManager.Instance.Theme = new ThemeEntity(J("{'Theme':{'Fonts':[{'fontLabel':'font_1','fontName':'Roboto','Size':14,'Color':'1,2,3,1','ColorShadow':null}," +
                "{'fontLabel':'font_heading','fontName':'Roboto-Bold','Size':20,'Color':'10,20,30,0.5','ColorShadow':'0,0,0,1'}],'Images':[{'image_url':'http://m.example/bg.png'},{'image_url':''}]}}"));
            Assert.True(File.Exists(Path.Combine(folder, "theme.dat")));

            var theme = (ThemeEntity)FileManager.LoadTemplateObject("theme.dat");
            // The entry with an empty image_url gives no Uri, leaving one image.
            Assert.Equal(new[] { new Uri("http://m.example/bg.png") }, theme.ImageUrls);
            // The first style has a null shadow colour, and string.Join writes null as empty,
            // hence the trailing space; "1,2,3,1" reads as a colour of four parts.
            Assert.Equal(new[] { "font_1 Roboto 14 [Color: 1, 2, 3, 1] ", "font_heading Roboto-Bold 20 [Color: 10, 20, 30, 0.5] [Color: 0, 0, 0, 1]" },
                theme.TextStyles.Select(s => string.Join(" ", s.Label, s.FontName, s.FontSize, s.TextColor, s.ShadowColor)));
            // The manager maps the FontHeading type to the style labelled font_heading.
            Assert.Equal("Roboto-Bold", ThemeManager.Instance.GetTextStyle(TextStyleType.FontHeading).FontName);
        }

        [Fact]
        public void AppDefaultsAreStoredAndLoadBackAndBannersTakeTurns()
        {
            var culture = CultureInfo.CurrentCulture;
            CultureInfo.CurrentCulture = new CultureInfo("nl-NL"); // a comma before the decimals
            AppDefaultsManager.Instance.AppDefaults = new AppDefaultsEntity(J("{'Splash':{'AppGlobals':[{'Name':'MideRo','AppID':68,'UserID':1,'ThemeID':7,'ServiceVersion':1.5," +
                "'flg_UseParallaxScrolling':0,'flg_PlayerEnabled':1,'TabBarColor':'10,20,30,0.5','TabBarTabColor':'red','BackButtonTint':'1,2,3,1','flg_PlayerAutoStart':0,'ThemeDateModified':'2014-03-01 14:30:00'}]," +
                "'SponsorManager':[{'Name':'Shop','ImageID':5,'URL':'http://sponsor.example/'},{'Name':'Bar','ImageID':6,'URL':''}]}}"));

            // The culture goes back before anything is asserted, so the joined 1.5 below prints
            // with a dot; it is 1.5 only if it was parsed culture-independently under nl-NL.
            CultureInfo.CurrentCulture = culture;
            var stored = (AppDefaultsEntity)FileManager.LoadTemplateObject("appDefaults.dat");
            // The flg_ fields 0 and 1 come out as False and True.
            Assert.Equal("MideRo 68 1 7 1.5 False True False", string.Join(" ", stored.Name, stored.AppId, stored.UserId, stored.ThemeId,
                stored.ServiceVersion, stored.ParallaxEnabled, stored.AudioPlayerEnabled, stored.AudioAutoStart));
            Assert.Equal(March1, stored.ThemeModifyDate);
            Assert.Equal("[Color: 10, 20, 30, 0.5]", stored.TabBarColor.ToString());
            // "red" is not a comma-separated colour like the others and gives no colour.
            Assert.Null(stored.TabColor);
            Assert.Equal("[Color: 1, 2, 3, 1]", stored.BackButtonColor.ToString());
            // A banner with an empty URL gets a null TargetUrl, which the join prints as nothing.
            Assert.Equal(new[] { "Shop 5 http://sponsor.example/", "Bar 6 " }, stored.Banners.Select(b => b.Name + " " + b.Identifier + " " + b.TargetUrl));

            var manager = AppDefaultsManager.Instance;
            var first = manager.getBanner();
            var second = manager.getBanner();
            Assert.NotSame(first, second);
            // Two banners alternate: the third call gives the first one again.
            Assert.Same(first, manager.getBanner());
            // The order in which the banners come is not fixed here, so the sponsor with a URL is
            // picked out by name.
            var shop = first.Name == "Shop" ? first : second;
            Assert.Equal(5, shop.Identifier);
            Assert.Equal(new Uri("http://sponsor.example/"), shop.TargetUrl);
            Assert.Null((shop == first ? second : first).TargetUrl);
        }
    }
}

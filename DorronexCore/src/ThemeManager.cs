using System;
using System.Linq;

namespace Dorronex.Core
{
    public class ThemeManager
    {
        private const string _themeFile = "theme.dat";
        private static readonly ThemeManager _instance = new ThemeManager();

        private ThemeEntity _theme;

        public ThemeEntity Theme
        {
            get { return _theme; }
            set
            {
                _theme = value;
                FileManager.StoreTemplateObject(Theme, _themeFile);
            }
        }

        public static ThemeManager Instance
        {
            get { return _instance; }
        }

        // font_3 === SubMenu, font_sub === common_subtitle  (font_3 is actually "24" on web, font_sub is "16" here.. weird!)
        // font_textlink appears to be mislabeled.. it's #10 whereas others are 1-4 or 1-5, but font_textlink is 16..
        // and font_scoreupdate doesn't exist here, but it is in the comment, here #11 is used... so misfits.. font_textlink then appears to be that !
        // The number designation is completely absent when pressing the HUP button, so HUP 'grabs' the wrong label font.. whatever..
        //     
        //web # desktop: i_sub 	iphone: 11 	android: 8 	pocket: 3 	web: common_subtitle 
        //     comment:      common_comment
        //     commentcount: 	iphone: 12 	android: 9 	pocket: = 0 	(web: common_commentcounter) 
        //     heading:      iphone: 9 	android: 15 	pocket: 3 	(web: common_heading) 
        //     item1: 	iphone: 1 	android: 1 	pocket: 1 	web: item1 
        //     item2: 	iphone: 2 	android: 2 	pocket: 2 	web: item2 
        //     item3: 	iphone: 3 	android: 3 	pocket: 3 	web: item3 
        //     item4: 	iphone: 4 	android: 4 	pocket: 4 	web: item4 
        //     item4-selected: 	iphone: 5 	android: 5 	pocket: 5 (desktop: item4 hover or test) 
        //     score_update: 	iphone: 10 	android: 11 	pocket: = 0 (web: common_scoreupdate) 
        //     textlink: 	iphone: 11 	android: 10 	pocket: 10 (desktop: i_subcolor) 
        //     item5: 	iphone: -- 	android: 11 	pocket: -- (desktop: i_mail) 

        private string[] _styleLabels = new[]
                        {"font_1", "font_2", "font_3", "font_4", "font_4_selected", "font_sub", "font_textlink", "font_icon"//item5
                        , "font_heading", "font_playertitle", "font_playertime", "font_comment",
                         "font_commentheader","font_commentcounter", "font_imagetitle", "font_imagedetails"
                        };

        public TextStyle GetTextStyle(TextStyleType type)
        {
            int index = (int) type;
            string fontLabel = _styleLabels.Length >= index ? _styleLabels[index] : null;
            if (fontLabel != null)
            {
                // fontName, fontSize, fontColor (R,G,B), fontAlpha, fontShadowColor (R,G,B)
                // just pick whatever has been set without inspecting if it's valid or not.. (huh??!)
                return _theme.TextStyles.FirstOrDefault(textStyle => fontLabel.Equals(textStyle.Label));
            }
            return null;
        }
    }
}

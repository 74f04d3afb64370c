/*
 * Reads app settings from the first element of the "ImageText" array: four display flags, an about
 * text, and two optional URIs. If the array is missing or empty, the flags stay false and the
 * strings and URIs stay null.
 */
using System;
using System.IO;
using Json = System.Json;

namespace Dorronex.Core
{
    public class AppInfoEntity : EntityBase
    {
        public bool ShowAbout { get; private set; }
        public bool ShowPlayer { get; private set; }
        public bool ShowAccount { get; private set; }
        public bool ShowDorronexLogo { get; private set; }
        public string AboutText { get; private set; }
        public Uri AppInfoUrl { get; private set; }
        public Uri LogoUrl { get; private set; }

        public AppInfoEntity (MemoryStream stream)
            : base(stream)
        {
            var json = Json.JsonValue.Load (stream);

            var res = json ["ImageText"];
            // res is reused here: first for the array, then below for each URI value.
            json = ( res != null && res.Count > 0 ) ? res [0] : null;
            if (json != null) {
                ShowAbout = (bool)json ["flg_ShowAboutSettings"];
                ShowPlayer = (bool)json ["flg_ShowPlayerSettings"];
                ShowAccount = (bool)json ["flg_ShowAccountSettings"];
                ShowDorronexLogo = (bool)json ["flg_ShowAboutDorronexLogo"];
                AboutText = (string)json ["AboutText"];
                res = json ["AppInfoURL"];
                // A missing key, a null or an empty string gives null.
                AppInfoUrl = (res != null && ((string)res).Length > 0) ? new Uri ((string)res) : null;
                res = json ["image_url"];
                LogoUrl = (res != null && ((string)res).Length > 0) ? new Uri ((string)res) : null;
            }
        }
    }
}

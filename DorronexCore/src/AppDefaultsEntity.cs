/*
 * Parses the app-wide settings JSON into one object and lets that object be stored and restored
 * through .NET serialization. The JSON constructor reads the scalar settings, three colors and the
 * theme date from a single AppGlobals object. It then builds one BannerItem per SponsorManager
 * element. GetObjectData writes every property under a fixed name, and the SerializationInfo
 * constructor reads those same names back. Banners are written and read as a BannerItem array, so
 * each element goes through BannerItem's own ISerializable members.
 */
using System;
using System.IO;
using System.Collections.Generic;

using Json = System.Json;
using System.Runtime.Serialization;

namespace Dorronex.Core
{
    /// <summary>
    /// Holds the app-wide settings from the first "Splash/AppGlobals" entry, plus the sponsor
    /// banners.
    /// </summary>
    [Serializable()]
    public class AppDefaultsEntity : EntityBase , ISerializable
    {
        public string Name { get; private set; }
        public int AppId { get; private set; }
        public int UserId { get; private set; }
        public int ThemeId { get; private set; }
        public float ServiceVersion { get; private set; }
        public bool ParallaxEnabled { get; private set; }
        public bool AudioAutoStart { get; private set; }
        public bool AudioPlayerEnabled { get; private set; }
        public DateTime ThemeModifyDate { get; private set; }
        
        public Color TabBarColor { get; private set; }
        public Color TabColor { get; private set; }
        public Color BackButtonColor { get; private set; }
        
        public BannerItem[] Banners { get; private set; }

        /// <summary>
        /// Several JSON keys differ from the property they fill: flg_UseParallaxScrolling feeds
        /// ParallaxEnabled, TabBarTabColor feeds TabColor and BackButtonTint feeds BackButtonColor.
        /// A renamed server key has to be changed in the quoted string, not in the property.
        /// </summary>
        public AppDefaultsEntity (MemoryStream stream)
            : base(stream)
        {
            var json = Json.JsonValue.Load (stream);

            // This throws if "Splash" or "AppGlobals" is missing or the array is empty. Nothing
            // here guards against that.
            var obj = (Json.JsonObject)json ["Splash"] ["AppGlobals"] [0]; 
            Name = (string)obj ["Name"];
            AppId = (int)obj ["AppID"];
            UserId = (int)obj ["UserID"];
            ThemeId = (int)obj ["ThemeID"];
            ServiceVersion = (float)obj ["ServiceVersion"];
            ParallaxEnabled = (bool)obj ["flg_UseParallaxScrolling"];
            AudioPlayerEnabled = (bool)obj ["flg_PlayerEnabled"];
            TabBarColor = Color.FromColorString ((string)obj ["TabBarColor"]);
            TabColor = Color.FromColorString ((string)obj ["TabBarTabColor"]);
            BackButtonColor = Color.FromColorString ((string)obj ["BackButtonTint"]);
            AudioAutoStart = (bool)obj ["flg_PlayerAutoStart"];

            var modifyDate = (string)obj ["ThemeDateModified"]; 
            // Convert.ToDateTime uses the current culture, so the server's date format must match
            // the device locale.
            ThemeModifyDate = Convert.ToDateTime(modifyDate);

            /* banners */
            var arr = json ["Splash"] ["SponsorManager"];
            // Banners are read from "SponsorManager", which sits beside "AppGlobals" under
            // "Splash" rather than inside the first AppGlobals entry. The foreach casts each
            // element to JsonObject, so every element must be an object.
            List<BannerItem> items = new List<BannerItem> ();
            foreach (Json.JsonObject bannerJson in arr) {
                var item = new BannerItem (bannerJson);
                items.Add (item);
            }
            Banners = items.ToArray ();
        }
           
        /// <summary>
        /// AudioAutoStart and Banners are not part of this text.
        /// </summary>
        public override string ToString ()
        {
            return string.Format ("[AppDefaultsEntity: Name={0}, AppId={1}, UserId={2}, ThemeId={3}, ServiceVersion={4}, ParallaxEnabled={5}, AudioPlayerEnabled={6}, ThemeModifyDate={7}, TabBarColor={8}, TabColor={9}, BackButtonColor={10}]", Name, AppId, UserId, ThemeId, ServiceVersion, ParallaxEnabled, AudioPlayerEnabled, ThemeModifyDate, TabBarColor, TabColor, BackButtonColor);
        }


        // Serialization stuff
        public AppDefaultsEntity (SerializationInfo info, StreamingContext ctx)
            : base (null) {

            // The base constructor receives null because a restored entity has no response stream.
            // Each name read below must exist in the stored data, or GetValue throws a
            // SerializationException.
            Name = (string)info.GetValue("Name", typeof(string));
            AppId = (int)info.GetValue("AppId", typeof(int));
            UserId = (int)info.GetValue("UserId", typeof(int));
            ThemeId = (int)info.GetValue("ThemeId", typeof(int));
            ServiceVersion = (float)info.GetValue ("ServiceVersion", typeof(float));

            ParallaxEnabled = (bool)info.GetValue("ParallaxEnabled", typeof(bool));
            AudioPlayerEnabled = (bool)info.GetValue("AudioPlayerEnabled", typeof(bool));
            // The date is restored as a DateTime value, so the culture-dependent parsing done on
            // the JSON path does not run again here.
            ThemeModifyDate = (DateTime)info.GetValue("ThemeModifyDate", typeof(DateTime));

            TabBarColor = (Color) info.GetValue("TabBarColor", typeof(Color));
            TabColor = (Color)info.GetValue("TabColor", typeof(Color));
            BackButtonColor = (Color) info.GetValue("BackButtonColor", typeof(Color));

            AudioAutoStart = (bool) info.GetValue("AudioAutoStart", typeof(bool));
            // The formatter rebuilds the array, calling BannerItem's serialization constructor for
            // each element.
            Banners = (BannerItem[]) info.GetValue("Banners", typeof(BannerItem[]));
        }

        /// <summary>
        /// The key names here must match the ones read in the deserializing constructor exactly.
        /// </summary>
        public void GetObjectData (SerializationInfo info, StreamingContext ctx)
        {
            info.AddValue("Name", Name);
            info.AddValue("AppId", AppId);
            info.AddValue("UserId", UserId);
            info.AddValue("ThemeId", ThemeId);
            info.AddValue("ServiceVersion", ServiceVersion);

            info.AddValue("ParallaxEnabled", ParallaxEnabled);
            info.AddValue("AudioPlayerEnabled", AudioPlayerEnabled);
            info.AddValue("ThemeModifyDate", ThemeModifyDate);


            info.AddValue("TabBarColor", TabBarColor);
            info.AddValue("TabColor", TabColor);
            info.AddValue("BackButtonColor", BackButtonColor);
            info.AddValue("AudioAutoStart", AudioAutoStart);
            // GetValue looks values up by name, so the order of these AddValue calls does not need
            // to match the order of the reads.
            info.AddValue("Banners", Banners);
        }
    }
}

/*
 * Parses the home screen response into a header, module icons, audio tracks and news settings. The
 * HomeScreenEntity constructor loads the JSON once. It passes the whole "Header" value to Header
 * and each element of "Icon", "Player" and "NewsInfo" to ModuleItem, AudioPlayerItem and
 * NewsInfoItem. Every array keeps the server's order. ModuleItem turns its module name and media
 * type into one ModuleType value, so callers get an enum instead of two strings.
 */
using System;
using System.IO;
using System.Collections.Generic;
using Json = System.Json;

namespace Dorronex.Core
{
    public class HomeScreenEntity : EntityBase
    {

        /// <summary>
        /// The source stream is kept on the entity after parsing.
        /// </summary>
        public MemoryStream stream;

        public ModuleItem[] ModuleItems { get; private set; }

        public AudioPlayerItem[] AudioPlayerItems { get; private set; }
        
        public NewsInfoItem[] NewsInfoItems { get; private set; }

        public Header Header { get; private set; }

        public HomeScreenEntity (MemoryStream stream)
            : base(stream)
        {
            var json = Json.JsonValue.Load(stream);
            // The stream is stored after Load has read from it, so its position has already moved
            // past that content. Code that reads this field again starts from that position unless
            // it seeks first.
            this.stream = stream;
            Console.WriteLine ("{0}", json);

            // A missing Header is allowed. "Icon", "Player" and "NewsInfo" must each be present,
            // because iterating null throws.
            var src = json ["Home"] ["Header"];
            // Header receives the raw "Header" value, not its first element. Header itself takes
            // entry 0 for the rotation settings and walks every entry for images.
            Header = src != null ? new Header (src) : null;

            // Icons
            src = json ["Home"] ["Icon"];
            var items = new List<ModuleItem> ();
            // The foreach casts each element to JsonObject, so a non-object element stops parsing
            // with an InvalidCastException. The same holds for the Player and NewsInfo loops.
            foreach (Json.JsonObject obj in src) {
                var item = new ModuleItem (obj);
                items.Add (item);
            }
            ModuleItems = items.ToArray ();

            // Audio Player
            src = json ["Home"] ["Player"];
            var playerItems = new List<AudioPlayerItem> ();
            foreach (Json.JsonObject obj in src) {
                var item = new AudioPlayerItem (obj);
                playerItems.Add (item);
            }
            AudioPlayerItems = playerItems.ToArray ();

            // News Info
            src = json ["Home"] ["NewsInfo"];
            var newsInfoItems = new List<NewsInfoItem> ();
            foreach (Json.JsonObject obj in src) {
                var item = new NewsInfoItem (obj);
                newsInfoItems.Add (item);
            }
            NewsInfoItems = newsInfoItems.ToArray ();
        }
    }

    public class Header
    {
        public Uri[] ImageUrls { get; private set; }

        public bool RotateEnabled { get; private set; }

        public bool RotateOnReturn { get; private set; }

        public bool RotateRandom { get; private set; }

        public int RotateDelay { get; private set; }

        public int RotateFadeDuration { get; private set; }

        public int RotateIndex { get; private set; }

        /// <summary>
        /// The rotation settings come only from the first header entry. Every entry contributes one
        /// image URL.
        /// </summary>
        public Header (Json.JsonValue json)
        {
            // When the value is not an array or is empty, every rotation field keeps its type
            // default. In that case RotateIndex is 0, not the -1 used for a missing
            // HomeRotationIndex.
            var arrJson = json as Json.JsonArray;
            if (arrJson != null && arrJson.Count > 0) {
                var obj = (Json.JsonObject)arrJson [0];
                RotateDelay = (int)obj ["flg_RotationDelayMS"];
                RotateEnabled = (bool)obj ["flg_RotationEnabled"];
                RotateRandom = (bool)obj ["flg_RotationRandomize"];
                RotateOnReturn = (bool)obj ["flg_RotateOnlyOnReturn"];
                RotateFadeDuration = (int)obj ["flg_RotationDelayFadeMS"];
                var idx = obj ["HomeRotationIndex"];
                // -1 marks an absent rotation index.
                RotateIndex = (idx != null) ? ((int)idx) : -1;
            }

            var imageUrls = new List<Uri> ();
            // This loop covers the same entries as the settings block, entry 0 included. So
            // ImageUrls[0] belongs to the entry that supplied the rotation settings.
            foreach (Json.JsonObject obj in json) {
                var uri = (string)obj ["image_url"];
                // A null URL is still added, so ImageUrls stays aligned one-to-one with the header
                // entries.
                var src = (uri != null) ? new Uri (uri) : null;
                imageUrls.Add (src);
            }
            ImageUrls = imageUrls.ToArray ();
        }
    }

    /// <summary>
    /// Describes one home screen icon. All nine JSON values are read in the constructor, and Type
    /// is then derived from ModuleName and MediaType.
    /// </summary>
    public class ModuleItem
    {
        public int ScreenId { get; private set; }
        public int ScreenIndex { get; private set; }
        public string IconName { get; private set; }
        public string Title { get; private set; }

        public int ModuleId { get; private set; }
        public int FormId { get; private set; }
        public string ModuleName { get; private set; }
        public string MediaType { get; private set; }
        public bool ShowNew { get; private set; }

        public ModuleType Type { get; private set; }

        public ModuleItem (Json.JsonObject json)
        {
            ScreenId = (int)json ["ScreenID"];
            ScreenIndex = (int)json ["ScreenIndex"];
            IconName = (string)json ["IconName"];
            Title = (string)json ["Title"];
            ModuleId = (int)json ["FK_ModuleID"];
            FormId = (int)json ["FormID"];
            ModuleName = (string)json ["ModName"];
            MediaType = (string)json ["MediaType"];
            ShowNew = (bool)json ["New_Icon"];
            Type = InferModuleType (ModuleName, MediaType);
        }

        /// <summary>
        /// Module names are checked before media types, so a known module name wins regardless of
        /// MediaType. Both must be non-null, or Equals throws.
        /// </summary>
        private ModuleType InferModuleType (string moduleName, string mediaType)
        {
            // Example: ModName "Agenda" with MediaType "Video" gives Agenda, because names are
            // tested first. ModName "Gallery" with MediaType "Photo" matches no name and falls
            // through to Photo.
            if (moduleName.Equals ("AppInfo")) {
                return ModuleType.AppInfo;
            }
            if (moduleName.Equals ("ImageText")) {
                return ModuleType.ImageText;
            }
            // FanWall maps to Comments and Sportclub maps to Competition. These are the only
            // module names that differ from their enum member.
            if (moduleName.Equals ("FanWall")) {
                return ModuleType.Comments;
            }
            if (moduleName.Equals ("Link")) {
                return ModuleType.Link;
            }
            if (moduleName.Equals ("Agenda")) {
                return ModuleType.Agenda;
            }
            if (moduleName.Equals ("News")) {
                return ModuleType.News;
            }
            if (moduleName.Equals ("Store")) {
                return ModuleType.Store;
            }
            if (moduleName.Equals ("Sportclub")) {
                return ModuleType.Competition;
            }
            // Media types are consulted only when no module name matched. string.Equals is ordinal
            // and case-sensitive, so "photo" gives Unknown.
            if (mediaType.Equals ("CollectionBasic")) {
                return ModuleType.Collection;
            }
            if (mediaType.Equals ("Music")) {
                return ModuleType.Music;
            }
            if (mediaType.Equals ("Photo")) {
                return ModuleType.Photo;
            }
            if (mediaType.Equals ("Video")) {
                return ModuleType.Video;
            }
            // Any other combination ends here, so an unrecognised module becomes Unknown instead
            // of raising an error.
            return ModuleType.Unknown;
        }
    }

    public class AudioPlayerItem
    {
        public int MediaId { get; private set; }
        public string TrackName { get; private set; }
        public Uri SourceUrl { get; private set; }
        public int FileSize { get; private set; }

        /// <summary>
        /// A missing "song_url" gives a null SourceUrl. FileSize must fit in an int.
        /// </summary>
        public AudioPlayerItem (Json.JsonValue json)
        {
            MediaId = (int)json ["MediaID"];
            TrackName = (string)json ["Track_Name"];
            FileSize = (int)json ["FileSize"];
            var uri = (string)json ["song_url"];
            SourceUrl = (uri != null) ? new Uri (uri) : null;
        }
    }

    /// <summary>
    /// Holds the settings for one news module entry. Each value is a direct cast of a JSON key with
    /// the same name as the property.
    /// </summary>
    public class NewsInfoItem
    {
        public int FormID { get; private set; }
        public int ModNewsID { get; private set; }
        public bool ShowOfficialTab { get; private set; }
        public bool ShowTwitterTab { get; private set; }
        public bool CommentsEnabled { get; private set; }


        public NewsInfoItem (Json.JsonValue json)
        {
            FormID = (int)json ["FormID"];
            ModNewsID = (int)json ["ModNewsID"];
            ShowOfficialTab = (bool)json ["ShowOfficialTab"];
            ShowTwitterTab = (bool)json ["ShowTwitterTab"];
            CommentsEnabled = (bool)json ["CommentsEnabled"];
        }
    }
}

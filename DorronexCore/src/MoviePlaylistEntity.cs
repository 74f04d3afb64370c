/*
 * Turns a video playlist response into an array with one item per element of the "Album" array, in
 * server order. Each MoviePlaylistItem copies the feed id, the string identifier, the name and the
 * like and comment flags from its JSON object.
 */
using System.IO;
using System.Collections.Generic;
using Json = System.Json;

namespace Dorronex.Core
{
    /// <summary>
    /// Video lists arrive under the "Album" key, the same key used by music and collections.
    /// </summary>
    public class MoviePlaylistEntity : EntityBase
    {
        public MoviePlaylistItem[] Items { get; private set; }

        public MoviePlaylistEntity (MemoryStream stream)
            : base(stream)
        {
            var json = Json.JsonValue.Load (stream);
            var src = json ["Album"];

            List<MoviePlaylistItem> items = new List<MoviePlaylistItem> ();
            // The foreach casts each element to JsonObject, so a non-object element stops parsing
            // with an InvalidCastException.
            foreach (Json.JsonObject obj in src) {
                var item = new MoviePlaylistItem (obj);
                items.Add (item);
            }
            Items = items.ToArray ();
        }
    }

    public class MoviePlaylistItem
    {
        public int FeedId { get; private set; }
        public string Identifier { get; private set; }
        public string Name { get; private set; }
        public bool LikeEnabled { get; private set; }
        public bool CommentsEnabled { get; private set; }

        public MoviePlaylistItem (Json.JsonValue json)
        {
            // FeedID is read as an int, while ApiGUID stays a plain string and is not parsed into
            // a Guid.
            FeedId = (int)json ["FeedID"];
            Identifier = (string)json ["ApiGUID"];
            Name = (string)json ["name"];
            LikeEnabled = (bool)json ["flg_LikeEnabled"];
            CommentsEnabled = (bool)json ["flg_CommentsEnabled"];
        }
    }
}

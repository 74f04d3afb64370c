/*
 * Parses a photo album list from JSON into PhotoItem objects, one per element of the Album array.
 * Before parsing, the raw text is rewritten so that JSON nulls become the string "no". PhotoItem
 * then treats "no" as a missing image URL.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Json;

namespace Dorronex.Core
{
    public class PhotoEntity : EntityBase
    {
        public PhotoItem[] Items { get; private set; }
        public PhotoEntity(MemoryStream stream) : base(stream)
        {
            // Reads from the stream's current position to the end.
            var reader = new StreamReader(stream);
            var fileContents = reader.ReadToEnd();

            // This is a plain text replacement: every occurrence of null, even inside string
            // values, becomes "no" in quotes.
            fileContents = fileContents.Replace("null", "\"no\"");

            var json = JsonValue.Parse(fileContents);
            Console.WriteLine("{0}", json);

            var jsonArray = json["Album"];
            var items = new List<PhotoItem>();
            foreach (JsonObject value in jsonArray)
            {
                var item = new PhotoItem(value);
                items.Add(item);
            }
            Items = items.ToArray();
        }
    }

    public class PhotoItem
    {
        public int AlbumId { get; private set; }                //         "AlbumID": 3,
        public string Name { get; private set; }                //         "Album_Name": "Storyville",
        public int Index { get; private set; }                  //         "AlbumIndex": "0",
        public bool LikeEnabled { get; private set; }           //         "flg_LikeEnabled": "0",
        public bool CommentsEnabled { get; private set; }       //         "flg_CommentsEnabled": "0",
        public Uri ImageUrl { get; private set; }               //
        public string Flickr { get; private set; }              //         "flg_Flickr": "N",
        public string FeedID { get; private set; }              //         "FeedID": null

        public PhotoItem(JsonValue json)
        {
            AlbumId = (int)json["AlbumID"];
            Name = (string)json["Album_Name"];
            Index = (int)json["AlbumIndex"];
            // Any nonzero value counts as enabled.
            LikeEnabled = (int)json["flg_LikeEnabled"] != 0;
            CommentsEnabled = (int)json["flg_CommentsEnabled"] != 0;
            Flickr = (string)json["flg_Flickr"];
            // ToString gives the JSON text of the value, so a string keeps its quotes. A null
            // FeedID arrives here as "no" and is stored with the quotes.
            FeedID = json["FeedID"].ToString();

            var url = (string) json["image_url"];
            // "no" is the marker that PhotoEntity's replacement writes for a null image_url.
            ImageUrl = url != null && url != "no" ? new Uri(url) : null;
        }
    }
}

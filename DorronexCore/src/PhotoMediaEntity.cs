/*
 * Reads the AlbumMedia array of a photo album response into PhotoMediaItem objects. Each item
 * pairs a thumbnail URL from image_url with a full-size URL from image_url_big.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Json;

namespace Dorronex.Core
{
    public class PhotoMediaEntity : EntityBase
    {
        public PhotoMediaItem[] Items;
        public PhotoMediaEntity(MemoryStream stream) : base(stream)
        {
            var json = JsonValue.Load(stream);
            Console.WriteLine("{0}", json);

            var jsonArray = json["AlbumMedia"];
            var items = new List<PhotoMediaItem>();
            foreach (JsonObject value in jsonArray)
            {
                PhotoMediaItem item = new PhotoMediaItem(value);
                items.Add(item);
            }
            Items = items.ToArray();
        }
    }

    public class PhotoMediaItem
    {
        public Uri ImageUrl { get; private set; }        //        "image_url_big"
        public Uri ThumbUrl { get; private set; }        //        "image_url"
        
        public PhotoMediaItem(JsonValue json)
        {
            var url = (string) json["image_url"];
            // Only null gives no Uri; any other string must be an absolute URI or the constructor
            // throws.
            ThumbUrl = url != null ? new Uri(url) : null;
            url = (string) json["image_url_big"];
            ImageUrl = url != null ? new Uri(url) : null;
        }
    }
}

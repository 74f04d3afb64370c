/*
 * Turns an album-media JSON response into an array of track items. The entity reads the AlbumMedia
 * array and builds one MusicMediaItem per element, in array order. Each item converts its URL
 * strings to Uri objects and treats null or empty strings as no link.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Json;


namespace Dorronex.Core
{
    public class MusicMediaEntity : EntityBase
    {
        public MusicMediaItem[] Items { get; private set; }
        public MusicMediaEntity(MemoryStream stream) : base(stream)
        {
            var json = JsonValue.Load(stream);
            // The cast fails unless AlbumMedia is a JSON array.
            var jsonArray = (JsonArray) json["AlbumMedia"];
            Console.WriteLine("{0}", json);

            var items = new List<MusicMediaItem>();
            foreach (var value in jsonArray)
            {
                var item = new MusicMediaItem(value);
                items.Add(item);
            }
            Items = items.ToArray();
        }
    }

    public class MusicMediaItem
    {
        public int MediaId { get; private set; }            //   "MediaID":1,
        public Uri ImageUrl { get; private set; }           //   "image_url"
        public Uri SongUrl { get; private set; }            //   "song_url"
        public Uri BuyUrl { get; private set; }             //   "URL_Buy"
        public Uri BuyUrlAlternative { get; private set; }  //   "URL_BuyAlternative":"?????",
        public string TrackName { get; private set; }       //  "Track_Name":"Storyville",
        public bool BuyEnabled { get; private set; }        //  "flg_BuyEnabled":1

        public MusicMediaItem(JsonValue json)
        {
            MediaId = (int)json["MediaID"];
            TrackName = (string)json["Track_Name"];
            // The flag is stored as is; BuyUrl below is filled whenever URL_Buy has text, whatever
            // this flag says.
            BuyEnabled = (bool) json["flg_BuyEnabled"];

            var url = (string) json["image_url"];
            ImageUrl = (url != null && url.Length > 0) ? new Uri(url) : null;
            url = (string) json["song_url"];
            SongUrl = (url != null && url.Length > 0) ? new Uri(url) : null;
            url = (string) json["URL_Buy"];
            BuyUrl = (url != null && url.Length > 0) ? new Uri(url) : null;
            url = (string) json["URL_BuyAlternative"];
            if (url != null)
            {
                if (url.Length > 0)
                {
                    try
                    {
                        // UriBuilder accepts text with no scheme and defaults it to http, so
                        // "shop.example/x" becomes an http URI. Text it still cannot parse is
                        // logged and leaves BuyUrlAlternative null.
                        BuyUrlAlternative = new UriBuilder(url).Uri;
                    }
                    catch (Exception e)
                    {
                        Console.WriteLine(e.Message);
                    }
                }
                else
                {
                    // Empty text means there is no alternative link.
                    BuyUrlAlternative = null;
                    return;
                }
            }
            else
                BuyUrlAlternative = null;
        }

        /// <summary>
        /// The output leaves out BuyUrlAlternative.
        /// </summary>
        public override string ToString()
        {
            return string.Format("[MusicMediaItem: MediaId={0}, ImageUrl={1}, SongUrl={2}, BuyUrl={3}, TrackName={4}, BuyEnabled={5}]", MediaId, ImageUrl, SongUrl, BuyUrl, TrackName, BuyEnabled);
        }
    }
}

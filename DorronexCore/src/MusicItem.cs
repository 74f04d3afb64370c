/*
 * Maps one album JSON object onto typed fields and turns URL strings into Uri objects. The buy
 * link is read only when flg_BuyEnabled is true; otherwise BuyUrl stays null.
 */
using System;
using System.Json;

namespace Dorronex.Core
{
    public class MusicItem
    {
        public int AlbumId { get; private set; }                //         "AlbumID": 3,
        public string Title { get; private set; }               //            "Album_Name": "Storyville",
        public int Index { get; private set; }                  //            "AlbumIndex": 0
        public Uri BuyUrl { get; private set; }                   //            "URL_Buy"
        public Uri ImageUrl { get; private set; }                 //            "image_url"
        public string Flickr { get; private set; }              //          "flg_Flickr": "N",
        public MusicItem(JsonValue json)
        {
            AlbumId = (int)json["AlbumID"];
            Title = (string)json["Album_Name"];
            Flickr = (string)json["flg_Flickr"];
            Index = (int)json["AlbumIndex"];

            var url = (string) json["image_url"];
            // A non-null string must be an absolute URI or the Uri constructor throws; only null
            // gives a null ImageUrl.
            ImageUrl = url != null ? new Uri(url) : null;

            var buyEnabled = (bool) json["flg_BuyEnabled"];
            if (buyEnabled)
            {
                url = (string) json["URL_Buy"];
                BuyUrl = url != null ? new Uri(url) : null;
            }
        }
    }
}

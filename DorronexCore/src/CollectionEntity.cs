/*
 * Turns each object in a JSON stream's "Album" array into a CollectionItem, keeping array order.
 * An item holds its id, name, index, a main-album flag, an image URI and a buy URI. The buy URI is
 * read only when buying is enabled.
 */
using System;
using System.IO;
using System.Collections.Generic;
using Json = System.Json;

namespace Dorronex.Core
{
    public class CollectionEntity : EntityBase
    {
        public CollectionItem[] Items { get; private set; }

        public CollectionEntity (MemoryStream stream)
            : base(stream)
        {
            var json = Json.JsonValue.Load(stream);
            Console.WriteLine ("{0}", json);
            var src = json ["Album"];
            var items = new List<CollectionItem> ();
            // Each element is cast to JsonObject, so the array must hold objects.
            foreach (Json.JsonObject obj in src) {
                var item = new CollectionItem (obj);
                items.Add(item);
            }
            Items = items.ToArray ();
        }
    }

    public class CollectionItem
    {
        public int AlbumId { get; private set; }
        public string Name { get; private set; }
        public int Index { get; private set; }
        public bool flg_IsMainAlbum { get; private set; }
        public Uri URL_Buy { get; private set; }
        public Uri ImageUrl { get; private set; }
        
        public CollectionItem (Json.JsonValue json)
        {
            AlbumId = (int) json ["AlbumID"];
            Name = (string) json ["Album_Name"];
            Index = (int) json ["AlbumIndex"];
            flg_IsMainAlbum = (bool) json ["flg_IsMainAlbum"];
            var uri = (string) json ["image_url"];
            // A null image_url gives a null ImageUrl. Any other string is passed to the Uri
            // constructor as it is.
            ImageUrl = uri != null ? new Uri (uri) : null;
            
            var buyEnabled = (bool)json ["flg_BuyEnabled"];
            // When flg_BuyEnabled is false, URL_Buy is never read and stays null.
            if (buyEnabled) {
                uri = (string)json ["URL_Buy"];
                URL_Buy = uri != null ? new Uri (uri) : null;
            }
        }
    }
}

/*
 * Turns each object in a JSON stream's "Links" array into a LinkItem with a name and an optional
 * URI, keeping array order. The raw JSON is echoed to the console before parsing.
 */
using System;
using System.IO;
using System.Collections.Generic;
using Json = System.Json;

namespace Dorronex.Core
{
    public class LinksEntity : EntityBase
    {
        public LinkItem[] Items { get; private set; }

        public LinksEntity (MemoryStream stream)
            : base(stream)
        {
            var json = Json.JsonValue.Load(stream);
            Console.WriteLine ("{0}", json);

            var links = json ["Links"];
            List<LinkItem> items = new List<LinkItem> ();
            foreach (Json.JsonObject obj in links) {
                var item = new LinkItem (obj);
                items.Add (item);
            }

            Items = items.ToArray ();
        }
    }

    public class LinkItem
    {
        public string Name { get; private set; }
        public Uri Url { get; private set; }
        
        public LinkItem (Json.JsonValue json)
        {
            Name = (string) json ["Name"];
            var uri = json ["URL"];
            // Url is null when the URL value is null; otherwise the string is passed to the Uri
            // constructor.
            Url = (uri != null) ? new Uri ((string) uri) : null;
        }
    }
}

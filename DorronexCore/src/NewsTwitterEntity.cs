/*
 * Reads the Twitter accounts set for the news module from the News array of a JSON response. Each
 * element becomes a NewsTwitterItem holding a display name, a tag and a numeric id, in array
 * order.
 */
using System.IO;
using System.Collections.Generic;
using System.Json;

namespace Dorronex.Core
{
    public class NewsTwitterEntity : EntityBase
    {
        public NewsTwitterItem[] Items { get; private set; }
        public NewsTwitterEntity(MemoryStream stream) : base(stream)
        {
            var json = JsonValue.Load(stream);

            var jsonArray = json["News"];
            var items = new List<NewsTwitterItem>();
            // Each element is cast to JsonObject, so an element that is not an object throws.
            foreach (JsonObject value in jsonArray)
            {
                var item = new NewsTwitterItem(value);
                items.Add(item);
            }
            Items = items.ToArray();
        }
    }

    public class NewsTwitterItem
    {
        public int Identifier { get; private set; }     //  "NewsTweetID": 1
        public string Username { get; private set; }    //  "Name": "Dorronex"
        public string Tag { get; private set; }         //  "Tag": "#dorronex"
        public NewsTwitterItem(JsonValue json)
        {
            Username = (string) json["Name"];
            Tag = (string) json["Tag"];
            Identifier = (int) json["NewsTweetID"];
        }
    }
}

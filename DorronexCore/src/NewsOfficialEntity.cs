using System;
using System.IO;
using System.Collections.Generic;
using System.Json;

namespace Dorronex.Core
{
    public class NewsOfficialEntity : EntityBase
    {
        public NewsOfficialItem[] Items { get; private set; }
        public NewsOfficialEntity(MemoryStream stream) : base(stream)
        {
            var json = JsonValue.Load(stream);
            Console.WriteLine("{0}", json);
            // 2 styles seem to be used: "News" and "NewsLines" we'll use the same item for both
            if (json.ContainsKey("News"))
            {
                ParseNews(json);
            }
            else if (json.ContainsKey("NewsLines"))
            {
                ParseNewsLines(json);
            }
            else
            {
                throw new Exception("Failed to parse stream for NewsOfficialEntity.");
            }
        }

        private void ParseNews(JsonValue json)
        {
            var jsonArray = json["News"];
            var items = new List<NewsOfficialItem>();
            foreach (JsonObject value in jsonArray)
            {
                var item = new NewsOfficialItem(value, NewsOfficialItem.ParseMode.News);
                items.Add(item);
            }
            Items = items.ToArray();
        }
        private void ParseNewsLines(JsonValue json)
        {
            var jsonArray = json["NewsLines"];
            var items = new List<NewsOfficialItem>();
            foreach (JsonObject value in jsonArray)
            {
                var item = new NewsOfficialItem(value, NewsOfficialItem.ParseMode.NewsLines);
                items.Add(item);
            }
            Items = items.ToArray();
        }
    }

    public class NewsOfficialItem
    {
        // incomming data style is different from iOS, but is used in a similar manner
        public string Title { get; set; }                   //  "title": "Overzicht theatertour 2010",
        public string Description { get; private set; }     //  "description": "Veel interesse van theaters en actiecentra, we gaan steeds verder",
        public DateTime? PublishDate { get; private set; }  //  "pubDate": "Wed, 11 Aug 2010 12:28:02 GMT",

        //only parsed variable, iOS has 2 of these items, so match up both styles
        //      for the "News" and "NewsLines" display modes
        public enum ParseMode
        {
            News,
            NewsLines
        }

        public NewsOfficialItem(JsonValue json, ParseMode parseMode)
        {
            switch (parseMode)
            {
                case ParseMode.News:           // match up to "NewsOfficial" info
                    Title = (string)json["title"];
                    Description = (string)json["description"];
                    var dateString = (string)json["pubDate"];
                    if (dateString != null)
                    {
                        PublishDate = DateTime.Parse(dateString);
                    }
                    break;

                case ParseMode.NewsLines:      // match up to "NewsOfficialLines" info
                    Title = (string)json["Title"];
                    Description = (string)json["Text"];
                    var dateString2 = (string)json["pubDate"];
                    if (dateString2 != null)
                    {
                        PublishDate = DateTime.Parse(dateString2);
                    }
                    break;

                default:
                    throw new Exception("Invalid parse mode; can't parse NewsOfficialItems");
            }
        }

    }
}

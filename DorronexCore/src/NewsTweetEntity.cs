/*
 * Builds tweet items from the TwitterData array of a JSON response, one per element in array
 * order. Each item takes the text, the poster, an optional profile image URL and a date parsed
 * from a string.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Json;

namespace Dorronex.Core
{
    public class NewsTweetEntity : EntityBase
    {
        public NewsTweetItem[] Items { get; private set; }
        public NewsTweetEntity(MemoryStream stream) : base(stream)
        {
            var json = JsonValue.Load(stream);

            var jsonArray = json["TwitterData"];
            var items = new List<NewsTweetItem>();
            // Each element is cast to JsonObject, so an element that is not an object throws.
            foreach (JsonObject value in jsonArray)
            {
                var item = new NewsTweetItem(value);
                items.Add(item);
            }
            Items = items.ToArray();
        }
    }

    public class NewsTweetItem
    {
        /// <summary>
        /// Always the empty string, whatever the tweet date.
        /// </summary>
        public string TimeString { get { return ""; } }
        public DateTime Date { get; private set; }
        public Uri ImageUrl { get; private set; }
        public string Text { get; private set; }
        public string Username { get; private set; }

        public NewsTweetItem(JsonValue json)
        {
            Text = (string)json["Tweet"];
            Username = (string)json["Poster"];
            string urlString = (string)json["ProfileImageURL"];
            // Null or empty text leaves ImageUrl null and never reaches the Uri constructor.
            if (urlString != null && urlString.Length > 0)
            {
                ImageUrl = new Uri(urlString);
            }
            else
            {
                ImageUrl = null;
            }

            var dateString = (string)json["TweetDate"];
            // Parsed with the current culture; a null string gives DateTime.MinValue.
            this.Date = Convert.ToDateTime(dateString);    // "2010-09-09 20:50:14"                 
        }
    }
}

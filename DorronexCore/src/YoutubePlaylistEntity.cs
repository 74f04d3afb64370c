/*
 * Turns a YouTube playlist-items response into movie items. The entity walks the items array and
 * passes each entry's snippet to YouTubeMovieItem. It keeps only items whose video id came back
 * non-null. Each item builds a watch URL from that id and takes the default thumbnail when one is
 * present.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Json;

namespace Dorronex.Core
{
	public class YouTubePlaylistEntity : EntityBase
	{
		public YouTubeMovieItem[] Items {get; private set;}
		public YouTubePlaylistEntity(MemoryStream stream) : base(stream)
		{
			JsonValue json = JsonValue.Load(stream);

			var jsonArray = json ["items"];
			Console.WriteLine ("In youtube json");
		    var items = new List<YouTubeMovieItem>();
            
			foreach (JsonValue entry in jsonArray) {
				Console.WriteLine ("Entry item: " + entry.ToString ());
				// Each entry must carry a snippet object that holds a resourceId.
				YouTubeMovieItem item = new YouTubeMovieItem (entry ["snippet"]);

				if (item.Identifier != null) {
				    items.Add(item);
				}
			}
		    Items = items.ToArray();
        }
    }

	public class YouTubeMovieItem
	{
		public string Identifier { get; private set; }
		public Uri ImageUrl { get; private set; }
		public Uri VideoUrl { get; private set; }
		public string Title { get; private set; }

		public YouTubeMovieItem(JsonValue json)
		{
		    System.Console.WriteLine("In YoutubeItem " + json.ToString());
		    Title = (string)json["title"];
		    System.Console.WriteLine("Title is {0}", Title);
		    var resourceId = json["resourceId"];
		    Identifier = (string) resourceId["videoId"];
		    System.Console.WriteLine("Title is {0}, and id is {1}", Title, Identifier);
		    VideoUrl = new Uri("https://www.youtube.com/watch?v=" + Identifier);

		    // Without thumbnails, ImageUrl stays null and only a warning is logged.
		    JsonValue thumbnails = json.ContainsKey("thumbnails")? json["thumbnails"] : null;
			if (thumbnails != null && thumbnails.Count > 0) {
				var item = thumbnails ["default"];
				ImageUrl = new Uri((string) item["url"]);
				System.Console.WriteLine("Title is {0}, and id is {1}. Image url is {2}", Title, Identifier, ImageUrl);
			} else {
				System.Console.WriteLine("WARNING: no image defined for {0}", Title);
			}
		}
	}
}

/*
 * Parses a news feed from a stream: the entity loads the JSON, walks its News array, and turns
 * each object into a NewsMessageItem kept in an array.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Json;

namespace Dorronex.Core
{
	public class NewsMessageEntity : EntityBase
	{
		public NewsMessageItem[] Items {get;private set;}

		public NewsMessageEntity (MemoryStream stream) : base(stream)
		{
			var json = JsonValue.Load(stream);
			
			System.Console.WriteLine ("{0}", json);
			
			var news = json ["News"];
			var acc  = new List<NewsMessageItem> ();
			// Every element of News must be a JSON object, because the loop casts each one.
			foreach (JsonObject o in news) {
				var item = new NewsMessageItem (o);
				acc.Add (item);
			}
			
			Items = acc.ToArray ();
		}
	}
	
	public class NewsMessageItem 
	{
		public string Title {get;private set;}
		public string Description {get;private set;}
		public string PubDate {get;private set;}
		public string Image {get;private set;}
		public string ID {get;private set;}
		public int DataID {get;private set;}
		public Uri Link {get;private set;}
		
		public NewsMessageItem (JsonValue json)
		{
			Title = (string)(json["Title"]);
			Description = (string)(json["Description"]);
			PubDate = (string)(json["PubDate"]);
			// ToString gives JSON text, so the number 42 becomes 42 but a string keeps its quotes.
			ID = (json ["ID"]).ToString();
			DataID = (int)(json["DataID"]);
			var image = json ["Image"];
			// A null lookup stores the literal text "null" instead of a null reference.
			Image = image != null ? image.ToString () : "null";
			
			var link = json["Link"];
			// A link that is present must be a string holding an absolute URI, or construction
			// throws.
			Link = (link != null) ? new Uri((string)link) : null;
		}
	}
}

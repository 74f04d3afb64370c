/*
 * Builds one discography detail record from a JSON object, reading flags, text and optional links;
 * every setter is private, so values come only from this constructor.
 */
using System;
using System.Json;

namespace Dorronex.Core
{
	public class DiscographyDetailItem
	{
		public int Identifier {get;private set;}
		public bool CommentsEnabled {get;private set;}
		public bool LikeEnabled {get;private set;}
		public bool PlayEnabled {get;private set;}

		public string TabTitle {get;private set;}
		public string Description {get;private set;}
		public string TrackTitle {get;private set;}

		public Uri BuyUrl { get; private set; }
		public Uri TrackUrl {get;private set;}
		public Uri ImageUrl { get; private set; }
		public Uri HeaderUrl { get; private set; }

		public DiscographyDetailItem (JsonValue  json)
		{
			System.Console.WriteLine ("{0}", json);
			// A null value leaves every property at its default: false, 0 or null.
			if (json == null)
				return;
			else 
			{
				// Each of these keys must be present with a matching type, or the explicit cast
				// throws.
				CommentsEnabled = (bool)json["flg_CommentsEnabled"];
				LikeEnabled = (bool)json["flg_LikeEnabled"];

				TabTitle = (string)json["Tab_Title"];
				TrackTitle = (string)json["Track_Name"];
				Description = (string)json["Tab_Content"];
				Identifier = (int)json["id"];
				
				var buyUrl = (string)json["URL_Buy"];
				// An empty or missing string leaves the Uri null; a non-empty one must be an
				// absolute URI for this constructor.
				if (buyUrl != null && buyUrl.Length > 0 )
					BuyUrl = new Uri(buyUrl);


				var imageUrl = (string)json["image_url"];
				if (imageUrl != null && imageUrl.Length > 0 )
					ImageUrl = new Uri(imageUrl);	


				var headerUrl = (string)json["header_url"];
				if (headerUrl != null && headerUrl.Length > 0 )
					HeaderUrl = new Uri(headerUrl);	
			}
		}
	}
}

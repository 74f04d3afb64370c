/*
 * Reads one media detail record from a JSON object into read-only properties: three flags, titles,
 * description, id and three optional URLs.
 */
using System;
using System.Json;

namespace Dorronex.Core
{
	public class MusicMediaDetailsEntityItem
	{
		public int Identifier {
			get;
			private set;
		}

		public bool CommentsEnabled {
			get;
			private set;
		}
		
		public bool LikeEnabled {
			get;
			private set;
		}
		
		public bool PlayEnabled {
			get;
			private set;
		}
		
		public string TabTitle {
			get;
			private set;
		}

		public string Description {
			get;
			private set;
		}
		
		public string TrackTitle {
			get;
			private set;
		}

		public Uri BuyUrl {
			get;
			private set;
		}
		
		public Uri TrackUrl {
			get;
			private set;
		}

		public Uri ImageUrl {
			get;
			private set;
		}

		public MusicMediaDetailsEntityItem (JsonValue json)
		{
			// A null json leaves every property at its default: false flags, null strings and
			// Uris, and an Identifier of 0.
			if (json != null) {
				// Each key is read through the object indexer, so a missing key throws and the
				// whole item fails to build.
				PlayEnabled = (bool) json["flg_PlayInPlayer"];
				CommentsEnabled = (bool)json["flg_CommentsEnabled"];
				LikeEnabled = (bool)json["flg_LikeEnabled"];
				TabTitle = (string) json["Tab_Title"];
				TrackTitle = (string) json["Track_Name"];
				Description = (string) json["Tab_Content"];
				Identifier = (int) json["id"];
				
				string urlStr = (string)json["URL_Buy"];
				// Null or empty strings leave the Uri null instead of reaching the Uri
				// constructor, which throws UriFormatException on empty or relative input. The
				// same check repeats for the track and image URLs.
				if (urlStr != null && urlStr.Length > 0) {
					BuyUrl = new Uri(urlStr);
				}
				
				urlStr = (string) json["song_url"];
				if (urlStr != null && urlStr.Length > 0) {
					TrackUrl = new Uri(urlStr);
				}
				
				urlStr = (string) json["image_url"];
				if (urlStr != null && urlStr.Length > 0) {
					ImageUrl = new Uri(urlStr);
				}
			}
		}
	}
}

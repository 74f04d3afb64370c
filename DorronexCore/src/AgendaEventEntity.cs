/*
 * Reads the details of one agenda event from the first element of the "Agenda/Details" array. It
 * copies text fields and two comment and attendee flags. It builds website and image URIs only
 * from non-empty strings, and sets a GeoPoint only when both coordinate strings are present. If
 * the array is missing or empty, every property keeps its default: null or false.
 */
using System;
using System.Globalization;
using System.IO;

using Json = System.Json;

namespace Dorronex.Core {
	/// <summary>
	/// Holds a latitude and longitude pair. It is nullable on the entity so that a missing location
	/// can be told apart from (0, 0).
	/// </summary>
	public struct GeoPoint {
		public float Latitude;
		public float Longitude;

		public GeoPoint (float latitude, float longitude) {
			Latitude = latitude;
			Longitude = longitude;
		}
	}

	public class AgendaEventEntity : EntityBase {
		public string Name { get; private set; }
		public string City { get; private set; }
		public string Description { get; private set; }		
		public string Address { get; private set; }		
		/// <summary>
		/// The start date is kept as the raw text from the JSON; it is not parsed.
		/// </summary>
		public string StartDate { get; private set; }
		public Uri WebsiteUrl { get; private set; }
		public Uri ImageUrl { get; private set; }
		
		public GeoPoint? GeoLocation { get; private set; }

		public bool ShowComments { get; private set; }
		public bool ShowAttendees { get;  private set; }
		
		public string PhoneNumber { get; private set; }
		
		public AgendaEventEntity (MemoryStream stream) : base(stream) {
            var json = Json.JsonValue.Load (stream);
            Console.WriteLine ("{0}", json);
			var res = json ["Agenda/Details"];
            // Only the first element is used; any further elements are ignored.
            json = ( res != null && res.Count > 0 ) ? res [0] : null;
            if (json != null) {
				Name = (string) json["name"];
				City = (string) json ["city"];
				Address = (string) json ["address"];
				StartDate = (string) json ["startdate"];
				Description = (string) json ["description"];
				
				ShowComments = (bool)json["flg_CommentsEnabled"];
				ShowAttendees = (bool)json["flg_AttendeesEnabled"];
				
				var website = (string) json ["website"];
                WebsiteUrl = (website != null && website.Length > 0) ? new Uri (website) : null;
                PhoneNumber = (string)json ["phonenumber"];
				var image = (string) json ["image"];
                ImageUrl = (image != null && image.Length > 0) ? new Uri (image) : null;
				
				var lat = (string) json["geo:lat"];
				var lon = (string) json["geo:long"];
				// Both coordinates must be non-empty. A lone latitude or longitude leaves
				// GeoLocation null.
				if (lat != null && lat.Length > 0 && lon != null && lon.Length > 0) {
					// The invariant culture makes "52.5" parse the same on devices whose locale
					// uses a decimal comma.
					var la = float.Parse (lat, CultureInfo.InvariantCulture);
					var lo = float.Parse (lon, CultureInfo.InvariantCulture);
					GeoLocation = new GeoPoint (la, lo);
				}
			}
		}
	}
}

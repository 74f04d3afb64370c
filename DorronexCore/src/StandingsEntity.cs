/*
 * Reads a JSON array from the stream and turns each object in it into a StandingItem, stored as an
 * array.
 */
using System.IO;
using System.Json;
using System.Collections.Generic;

namespace Dorronex.Core
{
	public class StandingsEntity : EntityBase
	{

	public StandingItem[] Standings {
			get;
			private set;
		}
		
		public StandingsEntity (MemoryStream stream) : base(stream)
		{
			var json = JsonValue.Load (stream);
			
			var jsonArray = json != null ? (JsonArray)json : null;
			var acc = new List<StandingItem> ();
			// The loop casts each array element to JsonObject.
			foreach (JsonObject o in jsonArray) {
				var item = new StandingItem (o);
				acc.Add (item);
			}
			
			Standings = acc.ToArray ();
		}
	}
}

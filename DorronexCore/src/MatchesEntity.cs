/*
 * Parses a stream holding a top-level JSON array into MatchItem objects, one per element in array
 * order, after the same stream is passed to the EntityBase constructor.
 */
using System.IO;
using System.Collections.Generic;
using System.Json;

namespace Dorronex.Core
{
	public class MatchesEntity : EntityBase
	{
		public MatchItem[] Matches {
			get;
			private set;
		}
	
		public MatchesEntity (MemoryStream stream) : base(stream)
		{
			var json =  JsonValue.Load(stream);
			
			// The cast requires a top-level JSON array; any other shape throws
			// InvalidCastException.
			var jsonArray = json != null ?  (JsonArray)json : null;
			var acc = new List<MatchItem>();
			foreach (JsonObject o in jsonArray) {
				var item = new MatchItem (o);
				acc.Add (item);
			}

			Matches = acc.ToArray ();
		}
		
		public override string ToString ()
		{
			// The object[] cast selects the params overload of string.Join, which joins each
			// item's ToString output with commas.
			return string.Format ("[MatchesEntity: Matches={0}]", string.Join (", ", (object[])Matches));
		}
	}
}

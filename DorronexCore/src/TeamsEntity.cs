/*
 * Reads a JSON array of team objects from the stream into a TeamItem array, which ToString prints
 * as one joined line.
 */
using System.Collections.Generic;
using System.Json;

namespace Dorronex.Core
{
	public class TeamsEntity : EntityBase
	{
		public TeamItem[] Teams {
			get;
			private set;
		}

		public TeamsEntity (System.IO.MemoryStream stream) : base(stream)
		{
			var json =  JsonValue.Load(stream);
			
			var jsonArray = json != null ?  (JsonArray)json : null;
			var acc = new List<TeamItem>();
			foreach (JsonObject o in jsonArray) {
				var item = new TeamItem (o);
				acc.Add (item);
			}

			Teams = acc.ToArray ();
		}
		
		public override string ToString ()
		{
			// The cast to object[] selects the Join overload that calls each TeamItem's ToString,
			// with the results separated by commas.
			return string.Format ("[TeamsEntity: Teams={0}]", string.Join (", ", (object[])Teams));
		}
	}
}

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
			
			// The cast requires a top-level JSON array; any other shape throws
			// InvalidCastException.
			var jsonObj = json != null ?  (JsonArray)json : null;
			var acc = new List<TeamItem>();
			foreach (JsonObject o in jsonObj) {
				var item = new TeamItem (o);
				acc.Add (item);
			}

			Teams = acc.ToArray ();
		}
		
		public override string ToString ()
		{
			// The cast passes the array as the format arguments, so {0} shows only the first team.
			return string.Format ("[TeamsEntity: Teams={0}]", (object[])Teams);
		}
	}
}

using System;
using System.Json;

namespace Dorronex.Core
{
	public class MatchItem
	{
		public DateTime? StartTime {get;private set;}
		public DateTime? DepartureTime {get;private set;}
		public bool Cancelled {get;private set;}
		public string HostTeam {get;private set;}
		public string GuestTeam {get;private set;}
		public string HostClub {get;private set;}
		public string GuestClub {get;private set;}
		public string MatchType {get;private set;}
		public string Referee {get;private set;}
		public string Field {get;private set;}
		public string HostTeamLockerRoom {get;private set;}
		public string GuestTeamLockerRoom {get;private set;}
		public string OtherInfo {get;private set;}

		public MatchItem (JsonValue json)
		{
			StartTime = ParseDate (json, "StartTime");
			DepartureTime = ParseDate (json, "DepartureTime");
			var cancelled = json.ContainsKey ("Cancelled") ? json["Cancelled"] : null;
			Cancelled = cancelled != null && (bool)cancelled;
			HostTeam = Text (json, "HostTeam");
			GuestTeam = Text (json, "GuestTeam");
			HostClub = Text (json, "HostClub");
			GuestClub = Text (json, "GuestClub");
			MatchType = Text (json, "MatchType");
			Referee = Text (json, "Referee");
			Field = Text (json, "Field");
			HostTeamLockerRoom = Text (json, "HostTeamLockerRoom");
			GuestTeamLockerRoom = Text (json, "GuestTeamLockerRoom");
			OtherInfo = Text (json, "OtherInfo");
		}

		// A missing key or a JSON null gives null.
		static string Text (JsonValue json, string key)
		{
			var value = json.ContainsKey (key) ? json[key] : null;
			return value != null ? (string)value : null;
		}

		static DateTime? ParseDate (JsonValue json, string key)
		{
			var date = Text (json, key);
			if (date == null)
				return null;
			return DateTime.ParseExact (date, "yyyy-MM-ddTHH:mm:ss", System.Globalization.CultureInfo.InvariantCulture);
		}

		public override string ToString ()
		{
			return string.Format ("[MatchItem: StartTime={0}, HostTeam={1}, GuestTeam={2}, Cancelled={3}]", StartTime, HostTeam, GuestTeam, Cancelled);
		}
	}
}

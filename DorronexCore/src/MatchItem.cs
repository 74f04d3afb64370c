/*
 * Builds a read-only match record from one JSON object. The constructor reads every field by its
 * key with an explicit cast. The two times go through ParseDate, which keeps a null JSON value as
 * a null date and otherwise accepts only the exact pattern yyyy-MM-ddTHH:mm:ss in the invariant
 * culture.
 */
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
			StartTime = ParseDate (json["StartTime"]);
			DepartureTime = ParseDate (json["DepartureTime"]);
			// Unlike the two dates, Cancelled is a plain bool, so it has no way to stay null when
			// the JSON gives no value.
			Cancelled = (bool)json["Cancelled"];
			HostTeam = (string)json["HostTeam"];
			GuestTeam = (string)json["GuestTeam"];
			HostClub = (string)json["HostClub"];
			GuestClub = (string)json["GuestClub"];
			MatchType = (string)json["MatchType"];
			Referee = (string)json["Referee"];
			Field = (string)json["Field"];
			HostTeamLockerRoom = (string)json["HostTeamLockerRoom"];
			GuestTeamLockerRoom = (string)json["GuestTeamLockerRoom"];
			OtherInfo = (string)json["OtherInfo"];
		}

		// A JSON null date leaves the property null.
		static DateTime? ParseDate (JsonValue date)
		{
			if (date == null)
				return null;
			// The pattern has no fractional seconds and no zone suffix, so text carrying either
			// does not match and ParseExact throws FormatException. A matching value gets
			// DateTimeKind.Unspecified.
			return DateTime.ParseExact ((string)date, "yyyy-MM-ddTHH:mm:ss", System.Globalization.CultureInfo.InvariantCulture);
		}

		public override string ToString ()
		{
			return string.Format ("[MatchItem: StartTime={0}, HostTeam={1}, GuestTeam={2}, Cancelled={3}]", StartTime, HostTeam, GuestTeam, Cancelled);
		}
	}
}

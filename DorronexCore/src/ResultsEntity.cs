/*
 * Turns a stream holding a top-level JSON array into ResultItem objects in array order. Each
 * ResultItem reads team names, optional scores and an optional date from one JSON object.
 */
using System;
using System.IO;
using System.Json;
using System.Collections.Generic;

namespace Dorronex.Core
{
	public class ResultsEntity : EntityBase
	{
		public ResultItem[] Results {
			get;
			private set;
		}
		
		public ResultsEntity (MemoryStream stream) : base(stream)
		{
			var json = JsonValue.Load (stream);
			
			var jsonArray = json != null ? (JsonArray)json : null;
			var acc = new List<ResultItem> ();
			foreach (JsonObject o in jsonArray) {
				var item = new ResultItem (o);
				acc.Add (item);
			}
			
			Results = acc.ToArray ();
		}
	}
	
	public class ResultItem 
	{
		public string HomeTeam {get;private set;}
		public string GuestTeam {get;private set;}
		public int? HomeTeamScore {get;private set;}
		public int? GuestTeamScore {get;private set;}
		public DateTime? MatchDate {get;private set;}
		
		public ResultItem (JsonValue json)
		{
			// Writes each raw JSON object to the console as it is parsed.
			System.Console.WriteLine ("{0}", json);
			
			HomeTeam = (string)json["HomeTeam"];
			GuestTeam = (string)json["GuestTeam"];
			var homeTeamScore = json["HomeTeamScore"];
			// A JSON null score leaves the property null instead of 0.
			if (homeTeamScore != null)
				HomeTeamScore = (int?)homeTeamScore;
			var guestTeamScore = json["GuestTeamScore"];
			if (guestTeamScore != null)
				GuestTeamScore = (int?)guestTeamScore;
			// A JSON null date leaves MatchDate null.
			var date = json["Date"];
			// The date must match yyyy-MM-ddTHH:mm:ss exactly under the invariant culture, for
			// example 2014-05-03T15:30:00. Fractional seconds or a time zone suffix make
			// ParseExact throw FormatException.
			if (date != null)
				MatchDate = DateTime.ParseExact((string)date, "yyyy-MM-ddTHH:mm:ss", System.Globalization.CultureInfo.InvariantCulture);
		}

		public override string ToString ()
		{
			// MatchDate is left out, and a null score formats as empty text.
			return string.Format ("[ResultItem: HomeTeam={0}, GuestTeam={1}, HomeTeamScore={2}, GuestTeamScore={3}]", HomeTeam, GuestTeam, HomeTeamScore, GuestTeamScore);
		}


	}
}

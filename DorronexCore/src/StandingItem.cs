/*
 * Holds one team's row of a league table, read from a JSON object by explicit int and string
 * casts. The values are stored as given, so nothing ties won, drawn and lost to played, or points
 * to results.
 */
using System.Json;

namespace Dorronex.Core
{
	public class StandingItem
	{
		public int Ranking {get;private set;}
		public string Team {get;private set;}
		public int MatchesPlayed {get;private set;}
		public int MatchesWon {get;private set;}
		public int MatchesDraw {get;private set;}
		public int MatchesLost {get;private set;}
		public int Points {get;private set;}

		public StandingItem (JsonValue json)
		{
			Ranking = (int)json["Ranking"];
			Team = (string)json["Team"];
			MatchesPlayed = (int)json["MatchesPlayed"];
			MatchesWon = (int)json["MatchesWon"];
			MatchesDraw = (int)json["MatchesDraw"];
			MatchesLost = (int)json["MatchesLost"];
			Points = (int)json["Points"];
		}

		public override string ToString ()
		{
			return string.Format ("[StandingItem: Ranking={0}, Team={1}, Points={2}]", Ranking, Team, Points);
		}
	}
}

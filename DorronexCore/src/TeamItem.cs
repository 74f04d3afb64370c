/*
 * One team, filled from the JSON Identifier and Name keys or left empty by the parameterless
 * constructor.
 */
using System;
using System.Json;

namespace Dorronex.Core
{
	[Serializable]
	public class TeamItem : IUniversalItem
	{
		public int Identifier {get;set;}
		public string Name {get;set;}
		/// <summary>
		/// Not read from JSON, so it starts as false.
		/// </summary>
		public bool IsChecked {get;set;}
		
		public TeamItem (JsonValue json)
		{
			Identifier = (int)json["Identifier"];
			Name = (string)json["Name"];
		}

		public TeamItem ()
		{
		}

		public override string ToString ()
		{
			return string.Format ("[TeamItem: Identifier={0}, Name={1}]", Identifier, Name);
		}

	}
}

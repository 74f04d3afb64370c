/*
 * Parses a JSON response stream into an array of music detail items, one for each element of the
 * MediaDetails array.
 */
using System;
using System.IO;
using System.Json;
using System.Collections.Generic;

namespace Dorronex.Core
{
	public class MusicMediaDetailsEntity : EntityBase
	{
		public MusicMediaDetailsEntityItem[] Items {
			get;
			private set;
		}

		public MusicMediaDetailsEntity (MemoryStream stream) : base(stream)
		{
			JsonValue json = JsonValue.Load(stream);
			// The cast requires MediaDetails to be a JSON array; if it is not, an exception is
			// thrown before the JSON is logged.
			var items = (JsonArray) json["MediaDetails"];
			Console.WriteLine("{0}", json);
			List<MusicMediaDetailsEntityItem> itemsList = new List<MusicMediaDetailsEntityItem>();
			// Each element is passed to the item constructor, which reads its fields by key.
			foreach (var jsonObject in items) {
				MusicMediaDetailsEntityItem musicItem = new MusicMediaDetailsEntityItem(jsonObject);
				itemsList.Add(musicItem);
			}
			Items = itemsList.ToArray();
		}
	}
}

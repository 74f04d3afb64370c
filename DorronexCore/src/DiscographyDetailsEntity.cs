/*
 * Parses a JSON response stream into an array of detail items, one for each element of the
 * DiscoDetails array.
 */
using System;
using System.Json;
using System.IO;
using System.Collections.Generic;

namespace Dorronex.Core
{
	/// <summary>
	/// Discography details entity.
	/// </summary>
	public class DiscographyDetailsEntity : EntityBase
	{
		public DiscographyDetailItem[] Items {
			get;
			private set;
		}

		public DiscographyDetailsEntity (MemoryStream stream) : base(stream)
		{
			JsonValue json = JsonValue.Load(stream);
			Console.WriteLine("{0}", json);
			// A missing DiscoDetails key throws here, before any items are built.
			var details = json["DiscoDetails"];
			List<DiscographyDetailItem> items = new List<DiscographyDetailItem>();
			// Each element is cast to JsonObject, so an element that is not an object throws and
			// no Items array is set.
			foreach (JsonObject jsonObject in details) {
				DiscographyDetailItem item = new DiscographyDetailItem(jsonObject);
				items.Add(item);
			}
			Items = items.ToArray();
		}
	}
}

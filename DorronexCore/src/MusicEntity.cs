/*
 * Loads a JSON stream, echoes it to the console, and wraps each object of its "Album" array in a
 * MusicItem. The items are exposed as Items in array order.
 */
using System;
using System.IO;
using System.Collections.Generic;
using Json = System.Json;

namespace Dorronex.Core
{
    public class MusicEntity : EntityBase
    {
        public MusicItem[] Items { get; private set; }

        public MusicEntity (MemoryStream stream)
            : base(stream)
        {

            var json = Json.JsonValue.Load(stream);
            Console.WriteLine ("{0}", json);
            var src = json ["Album"];
            var items = new List<MusicItem> ();
            foreach (Json.JsonObject obj in src) {
                var item = new MusicItem (obj);
                items.Add (item);
            }
            Items = items.ToArray ();
        }
    }
}

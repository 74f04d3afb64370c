/*
 * Turns a JSON agenda stream into titled sections of dated events. The constructor loads the JSON
 * and picks the "Agenda/Future" or "Agenda/Past" object according to the type. It splits each key
 * of that object into a title and an index, and hands the key's array to AgendaEventSection, which
 * builds one AgendaEventItem per element. The two subclasses only fix the type. If loading fails,
 * the error is written to the console and Sections stays null.
 */
using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using Json = System.Json;

namespace Dorronex.Core
{
    public class AgendaEntity : EntityBase
    {
        public AgendaEventSection[] Sections { get; private set; }

        public AgendaEntity (MemoryStream stream, AgendaType type)
            : base(stream)
        {
            Json.JsonValue json = null;
            try {
                json = Json.JsonValue.Load(stream);
            } catch(Exception e) {
                // The type goes into the message so that a failure names the agenda that could not
                // be read.
                var message = String.Format("Could not parse agenda events for {0}", type);
                Console.WriteLine("{0}: {1}", message, e.Message);
                return;
            }
            Console.WriteLine ("{0}", json);

            Json.JsonObject obj = null;
            switch (type) {
                case AgendaType.Future:
                    obj = (Json.JsonObject)json["Agenda/Future"];
                    break;
                case AgendaType.Past:
                    obj = (Json.JsonObject)json["Agenda/Past"];
                    break;
            }

            // Sections follow the enumeration order of obj.Keys, not the numeric index parsed from
            // each key.
            var sections = new List<AgendaEventSection>();
            foreach (var key in obj.Keys) {
                // Each key must be "title/number". For example, "June/2" has '/' at position 4, so
                // the title is "June" and the index is 2.
                var idx = key.IndexOf('/');
                var title = key.Substring(0, idx);
                var index = int.Parse(key.Substring(idx+1));
                var items = (Json.JsonArray)obj[key];
                var section = new AgendaEventSection(items, title, index);
                sections.Add(section);
            }
            Sections = sections.ToArray();
        }
    }

    public class AgendaFutureEntity : AgendaEntity {

        public AgendaFutureEntity(MemoryStream stream)
        : base(stream, AgendaType.Future) {
        }
    }

    public class AgendaPastEntity : AgendaEntity {
        public AgendaPastEntity(MemoryStream stream)
        : base(stream, AgendaType.Past) {
        }
    }

    public class AgendaEventSection
    {
        public string Title { get; private set; }
        public int Index  { get; private set; }
        public AgendaEventItem[] Items  { get; private set; }

        /// <summary>
        /// Items keep the order of the JSON array, one item per element.
        /// </summary>
        public AgendaEventSection (Json.JsonArray items, string title, int index)
        {
            Title = title;
            Index = index;

            var list = new List<AgendaEventItem>();
            foreach (Json.JsonValue json in items) {
                var item = new AgendaEventItem(json);
                list.Add(item);
            }
            Items = list.ToArray();
        }
    }

    public class AgendaEventItem
    {
        public int EventId { get; private set; }
        public string Name { get; set; }
        public DateTime Date { get; private set; }

        public AgendaEventItem (Json.JsonValue json)
        {
            // Name has a public setter, so it can be changed after parsing, unlike the other
            // properties.
            Name = (string)json ["name"];
            EventId = (int)json ["id"];
            var s = (string)json ["datecompute"];
            // DateTime.Parse uses the current culture, so the accepted "datecompute" text depends
            // on the device settings.
            Date = DateTime.Parse(s);
        }
    }
}

/*
 * Reads the news-module settings from the first entry of a NewsInfo JSON array into flags and a
 * module id. When NewsInfo is null or empty, every property keeps its default of false or 0.
 */
using System;
using System.IO;
using System.Json;

namespace Dorronex.Core
{
    public class NewsConfigEntity : EntityBase
    {
        public bool ShowOfficial { get; private set; }      // "flg_ShowOfficial": 0,
        public bool ShowTwitter { get; private set; }       // "flg_ShowTwitter": 1,
        public bool CommentsEnabled { get; private set; }   // "flg_CommentsEnabled":0
        public int NewsModuleID { get; private set; }       //  "ModNewsID": 156
       

        public NewsConfigEntity(MemoryStream stream) : base(stream)
        {
            JsonValue json = JsonValue.Load(stream);
            Console.WriteLine("{0}", json);

            var newsInfo = json["NewsInfo"];
            // Only element 0 is read; any later entries are ignored.
            JsonValue newsItem = newsInfo != null && newsInfo.Count > 0 ? newsInfo[0] : null;
            if (newsItem != null)
            {
                NewsModuleID = (int) newsItem["ModNewsID"];
                ShowOfficial = (bool) newsItem["flg_ShowOfficial"];
                ShowTwitter = (bool) newsItem["flg_ShowTwitter"];
                CommentsEnabled = (bool) newsItem["flg_CommentsEnabled"];
            }
        }
    }
}

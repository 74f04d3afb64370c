/*
 * Builds a list of comments from a JSON stream. It reads the "FanWall" array when that key exists
 * and the "Comments" array otherwise, so one class handles both responses. Each element becomes a
 * CommentItem with ids, reply count, author, trimmed text, a parsed creation date, an optional
 * icon URI and a parent id that defaults to 0.
 */
using System;
using System.IO;
using System.Collections.Generic;
using Json = System.Json;

namespace Dorronex.Core
{
    public class CommentsEntity : EntityBase
    {
        public CommentItem[] Items { get; private set; }

        public CommentsEntity (MemoryStream stream)
            : base(stream)
        {
            var json = Json.JsonValue.Load (stream);

            // "FanWall" wins when both keys are present.
            var src = json.ContainsKey ("FanWall") ? json ["FanWall"] : json ["Comments"];
            var items = new List<CommentItem> ();
            foreach (Json.JsonObject obj in src) {
                var item = new CommentItem (obj);
                items.Add (item);
            }

            Items = items.ToArray ();
        }
    }

    public class CommentItem
    {
        public int Id { get; private set; }
        public int ParentId { get; private set; }
        public int UserId { get; private set; }
        public int ReplyCount { get; private set; }
        public Uri IconUrl { get; private set; }
        public DateTime CreationDate { get; private set; }
        public string Author { get; private set; }
        public string Text { get; private set; }
        
        public CommentItem (Json.JsonValue json)
        {
            Id = (int) json ["CommentID"];
            UserId = (int) json ["UserID"];
            ReplyCount = (int) json ["NumberOfChildComments"];
            var text = (string) json ["Comment_Text"];
            // Surrounding whitespace is removed from the text, so the stored Text can be shorter
            // than the raw value.
            Text = text.Trim ();
            Author = (string) json ["UserName"];
            var date = (string) json ["DateCreated"];
            CreationDate = DateTime.Parse(date);
            var uri = (string) json ["User_Icon"];
            // The literal text "(null)" is treated like a missing icon and leaves IconUrl null.
            if (uri != null && ! uri.Equals("(null)")) {
                IconUrl = new Uri (uri);
            }
            int parentId = 0;
            if (( json ["CommentParentID"] ) != null) {
                // ToString gives the JSON text of the value, so the number 42 becomes "42" and
                // parses to 42. Any text that TryParse rejects leaves parentId at 0.
                var res = json ["CommentParentID"].ToString ();
                int.TryParse (res, out parentId);
            }
            ParentId = parentId;
        }

        /*
        * For debug purpose.
        * */
        public string toString ()
        {
            // Appending "" turns a null Author or IconUrl into an empty string in the debug JSON.
            return new Json.JsonObject { { "author", Author + "" }, { "date", CreationDate + "" }, { "icon", IconUrl + "" }, { "text", Text } }.ToString ();
        }
    }
}

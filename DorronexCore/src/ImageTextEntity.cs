/*
 * Reads a text and an optional image URI from the first element of the "ImageText" array. Both
 * stay null when the array is missing or empty. Size is a plain width and height pair exposed as
 * ImageSize, which this constructor leaves at its default.
 */
using System;
using System.IO;
using Json = System.Json;

namespace Dorronex.Core
{
    public struct Size
    {
        public float Width;
        public float Height;

        public Size(float width, float height) {
            Width = width;
            Height = height;
        }
    }

    public class ImageTextEntity : EntityBase
    {
        public string Text { get; private set; }
        public Uri ImageUrl { get; private set; }
        public Size ImageSize { get; private set; }

        public ImageTextEntity (MemoryStream stream)
            : base(stream)
        {

            var json = Json.JsonValue.Load(stream);
            Console.WriteLine ("{0}", json);

            var res = json ["ImageText"];
            json = ( res != null && res.Count > 0 ) ? res [0] : null;
            if (json != null) {
                Text = (string)json ["Text"]; 
                res = json ["image_url"];
                // Unlike AppInfoEntity, no check for an empty string is made before building the
                // Uri.
                ImageUrl = (res != null) ? new Uri ((string)res) : null;
            }
        }
    }
}

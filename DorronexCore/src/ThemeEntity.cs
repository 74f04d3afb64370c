using System;
using System.Collections.Generic;
using System.Json;
using System.Runtime.Serialization;
using System.IO;

namespace Dorronex.Core
{
    [Serializable]
    public class ThemeEntity : EntityBase, ISerializable
    {
        public TextStyle[] TextStyles { get; private set; }
        public Uri[] ImageUrls { get; private set; }

        public ThemeEntity(MemoryStream stream) : base(stream)
        {
            var json = JsonValue.Load(stream);
            Console.WriteLine("{0}", json);

            var textStyleList = new List<TextStyle>();
            var textStylesArray = (JsonArray)json["Theme"]["Fonts"];
            //iterate through all downloaded fonts and create a text style list
            foreach (var value in textStylesArray)
            {
                var textStyle = new TextStyle((JsonObject)value);
                textStyleList.Add(textStyle);
            }
            TextStyles = textStyleList.ToArray();

            var imageUrlList = new List<Uri>();
            var imagesArray = (JsonArray)json["Theme"]["Images"];
            foreach (var value in imagesArray)
            {
                var imgStr = (string)value["image_url"];
                // some image entries may be empty, check length
                if (imgStr.Length > 0)
                {
                    var url = new Uri(imgStr);
                    imageUrlList.Add(url);
                    Console.WriteLine("image url: {0}", url);
                }
            }
            ImageUrls = imageUrlList.ToArray();
        }

        #region  Serialization routines
#if __ANDROID__

        public ThemeEntity(SerializationInfo info, StreamingContext ctx) : base(null)
        {
            // need this constructor because it's expected by BinaryFormatter
            TextStyles = (TextStyle[])info.GetValue("TextStyles", typeof (TextStyle[]));
            ImageUrls = (Uri[])info.GetValue("ImageUrls", typeof (Uri[]));
        }

        public void GetObjectData(SerializationInfo info, StreamingContext ctx)
        {
            info.AddValue("TextStyles", TextStyles);
            info.AddValue("ImageUrls", ImageUrls);
        }
#endif
        #endregion
    }
}

using System;
using System.Json;
using System.Runtime.Serialization;

namespace Dorronex.Core
{
	[Serializable]
	public class TextStyle : ISerializable
	{
		public string Label { get; private set; }
		public string FontName { get; private set; }
		public int FontSize { get; private set; }
		public Color TextColor { get; private set; }
		public Color ShadowColor { get; private set; }

		public TextStyle(JsonObject json)
		{
		    Console.WriteLine("textStyle: {0}", json);
		    try {
		        Label = (string)json["fontLabel"];
			    FontName = (string)json["fontName"];
			    FontSize = (int)json["Size"];
			    TextColor = Color.FromColorString((string)json["Color"]);
			    ShadowColor = Color.FromColorString((string)json["ColorShadow"]);
            } catch(Exception e) {
                Console.WriteLine(e);
            }
		}

#if __ANDROID__
        public TextStyle(SerializationInfo info, StreamingContext ctx)
        {
            // need this constructor because it's expected by BinaryFormatter
            Label = (string)info.GetValue("Label", typeof (string));
            FontName = (string)info.GetValue("FontName", typeof(string));
            FontSize = (int)info.GetValue("FontSize", typeof(int));
            TextColor = (Color)info.GetValue("TextColor", typeof (Color));
            ShadowColor = (Color)info.GetValue("ShadowColor", typeof (Color));
        }

        public void GetObjectData(SerializationInfo info, StreamingContext ctx)
        {
            info.AddValue("Label", Label);
            info.AddValue("FontName", FontName);
            info.AddValue("FontSize", FontSize);
            info.AddValue("TextColor", TextColor);
            info.AddValue("ShadowColor", ShadowColor);
        }
#endif
    }
}

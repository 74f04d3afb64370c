/*
 * Holds one sponsor banner, built from a JSON object or restored through ISerializable. On the
 * JSON path, an empty or missing URL gives a null TargetUrl. GetObjectData writes Name, Identifier
 * and TargetUrl under the names that the serialization constructor reads back.
 */
using System;
using System.Runtime.Serialization;
using Json = System.Json;

namespace Dorronex.Core
{
    [Serializable]
    public class BannerItem : ISerializable
    {
        public string Name { get; private set; }
        public int Identifier { get; private set; }
        public Uri TargetUrl { get; private set; }
        
        public BannerItem (Json.JsonValue json)
        {
            Name = (string) json ["Name"];
            Identifier = (int) json ["ImageID"];
            var uri = (string) json ["URL"];
            TargetUrl = (uri != null && uri.Length > 0) ? new Uri (uri) : null;
        }

        // Serialization stuff
        public BannerItem (SerializationInfo info, StreamingContext ctx)
        {
            Name = (string)info.GetValue("Name", typeof(string));
            Identifier = (int)info.GetValue ("Identifier", typeof(int));
            // Any exception while reading TargetUrl, such as a missing name, leaves TargetUrl null
            // instead of failing the whole restore. Name and Identifier have no such fallback.
            try {
                var uri = (Uri)info.GetValue("TargetUrl", typeof(Uri));
                TargetUrl = (uri != null && uri.ToString().Length > 0) ? uri : null;
            } catch(Exception) {
                TargetUrl = null;
            }
        }

        public void GetObjectData (SerializationInfo info, StreamingContext ctx)
        {
            info.AddValue("Name", Name);
            info.AddValue("Identifier", Identifier);
            info.AddValue("TargetUrl", TargetUrl);
        }
    }
}

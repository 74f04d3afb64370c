/*
 * Reads the store's website and phone number from the first element of a Store JSON array and
 * turns both into Uri objects. If the array is missing or empty, both stay null.
 */
using System;
using System.IO;
using System.Json;

namespace Dorronex.Core
{
    public class StoreEntity : EntityBase
    {
        public Uri SiteUrl { get; private set; }       //  "URL"
        public Uri PhoneUrl { get; private set; }      //  "Telephone"

        public StoreEntity(MemoryStream stream) : base(stream)
        {
            var json = JsonValue.Load(stream);
            Console.WriteLine("{0}", json);
            var storeInfo = json["Store"];
            JsonValue jsonItem = storeInfo != null && storeInfo.Count > 0 ? storeInfo[0] : null;
            if (jsonItem != null)
            {
                var url = jsonItem["URL"];
                if (url != null)
                {
                    Console.WriteLine("URL is niet null");
                    SiteUrl = new Uri((string) url);       // should be string..
                }
                var phone = jsonItem["Telephone"];      // should be string..
                if (phone != null)
                {
                    string number = "tel://" + (string) phone;
                    PhoneUrl = new Uri(number);
                }
            }
        }
    }
}

using Newtonsoft.Json;
using System;

namespace App.Platform.Api.Fields
{
    public class Attachment
    {
        protected string uid;
        public Attachment()
        {
            // Each instance gets its own random GUID at construction.
            uid = Guid.NewGuid().ToString();
        }

        public string Uid { get { return uid; } }

        public bool HasFileAttached
        {
            get { return !string.IsNullOrEmpty(Path) && !string.IsNullOrEmpty(ContentType); }
        }

        public bool Remove { get; set; }
        public string Url { get; set; }
        public string Path { get; set; }
        public string ContentType { get; set; }


        public class Converter : JsonConverter
        {
            public Converter()
            {

            }

            public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
            {
                var attachment = value as Attachment;
                if (attachment != null)
                {
                    serializer.Serialize(writer, "multipart://" + attachment.Uid);
                }
            }

            public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
            {
                var url = reader.Value as string;

                // The returned instance has a fresh Uid, not the one inside the string it read.
                return new Attachment { Url = url };
            }

            public override bool CanConvert(Type objectType)
            {
                // Matches the exact type only, so subclasses are not converted.
                return objectType == typeof(Attachment);
            }
        }
    }
}

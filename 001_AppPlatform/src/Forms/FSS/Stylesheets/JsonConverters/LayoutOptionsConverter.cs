/*
 * Reads LayoutOptions values for stylesheets from JSON strings; ReadJson maps each of the eight
 * option names, such as "Start" or "CenterAndExpand", to the matching static LayoutOptions value.
 */
using System;
using Xamarin.Forms;
using Newtonsoft.Json;

namespace App.Platform.Forms.FSS.Stylesheets.JsonConverters {
    public class LayoutOptionsConverter : JsonConverter {
        public LayoutOptionsConverter() {
			
		}

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer) {
            throw new NotImplementedException();
        }
        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer) {
            // The token is cast to string, so the name must be a JSON string, and matching is
            // case-sensitive: "center" matches no case.
            switch((string)reader.Value) {
                case "Start":
                    return LayoutOptions.Start;
                case "FillAndExpand":
                    return LayoutOptions.FillAndExpand;
                case "EndAndExpand":
                    return LayoutOptions.EndAndExpand;
                case "CenterAndExpand":
                    return LayoutOptions.CenterAndExpand;
                case "StartAndExpand":
                    return LayoutOptions.StartAndExpand;
                case "Fill":
                    return LayoutOptions.Fill;
                case "End":
                    return LayoutOptions.End;
                case "Center":
                    return LayoutOptions.Center;
            }

            throw new NotImplementedException();
        }

        public override bool CanConvert(Type objectType) {
            // Nullable LayoutOptions is unwrapped first, so LayoutOptions? properties are handled
            // by this converter too.
            objectType = Nullable.GetUnderlyingType(objectType) ?? objectType;
            return objectType == typeof(LayoutOptions);
        }
    }
}

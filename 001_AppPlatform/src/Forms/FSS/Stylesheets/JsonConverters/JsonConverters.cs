/*
 * Json.NET converters that turn a JSON string into a Xamarin.Forms value through that type's
 * TypeConverter, parsing with the invariant culture. The subclasses bind Color and Thickness to
 * their Forms type converters.
 */
using System;
using Newtonsoft.Json;
using Xamarin.Forms;

namespace App.Platform.Forms.FSS.Stylesheets.JsonConverters {
	public class BaseConverter<TType, TConverter> : JsonConverter where TConverter : TypeConverter, new() {
		protected TConverter converter = new TConverter();

		public override void WriteJson (JsonWriter writer, object value, JsonSerializer serializer) {
			throw new NotImplementedException ();
		}

		public override object ReadJson (JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer) {
			// The token value is cast to string, so a non-string token such as a number throws
			// InvalidCastException.
			var value = (string)reader.Value;
			return converter.ConvertFromInvariantString (value);
		}

		public override bool CanConvert (Type objectType) {
			// Unwraps a Nullable such as Color?, so nullable properties use the same converter.
			objectType = Nullable.GetUnderlyingType(objectType) ?? objectType;
			return objectType == typeof(TType);
		}
	}

	public class ColorConverter : BaseConverter<Color, ColorTypeConverter> {}
	public class ThicknessConverter : BaseConverter<Thickness, ThicknessTypeConverter> {}
}

using System;
using System.Globalization;
using Newtonsoft.Json;

namespace ManagementServer.Web.Common.Serialization
{
    /// <summary>
    /// Writes a decimal as an invariant-culture string (OData has no decimal JSON number that every
    /// client reads without loss) and reads it back from a string or a number.
    /// </summary>
    public class DecimalJsonConverter : JsonConverter
    {
        public override bool CanConvert(Type objectType)
        {
            return objectType == typeof(decimal) || objectType == typeof(decimal?);
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            if (reader.TokenType == JsonToken.Null || (reader.TokenType == JsonToken.String && string.IsNullOrEmpty((string)reader.Value)))
            {
                return objectType == typeof(decimal?) ? (object)null : 0m;
            }

            return Convert.ToDecimal(reader.Value, CultureInfo.InvariantCulture);
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            if (value == null)
            {
                writer.WriteNull();
                return;
            }

            writer.WriteValue(((decimal)value).ToString(CultureInfo.InvariantCulture));
        }
    }
}

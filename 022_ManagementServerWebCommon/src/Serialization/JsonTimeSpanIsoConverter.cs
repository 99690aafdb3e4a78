/*
 * Newtonsoft picks this converter through CanConvert, then calls ReadJson or WriteJson. Both
 * directions leave the duration format to XmlConvert, so XML Schema duration rules apply when
 * reading and when writing.
 */
using System;
using System.Xml;
using Newtonsoft.Json;

namespace ManagementServer.Web.Common.Serialization
{
    /// <summary>
    /// Writes a time span as an ISO 8601 duration (the OData Edm.Duration form, e.g. "PT1H30M") and
    /// reads it back.
    /// </summary>
    public class JsonTimeSpanIsoConverter : JsonConverter
    {
        public override bool CanConvert(Type objectType)
        {
            return objectType == typeof(TimeSpan) || objectType == typeof(TimeSpan?);
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            if (reader.TokenType == JsonToken.Null)
            {
                // A JSON null gives null only for TimeSpan?; for a plain TimeSpan it gives zero
                // instead of throwing.
                return objectType == typeof(TimeSpan?) ? (object)null : TimeSpan.Zero;
            }

            // A token that is not a string makes the cast throw InvalidCastException, and a
            // malformed duration makes XmlConvert throw FormatException.
            return XmlConvert.ToTimeSpan((string)reader.Value);
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            if (value == null)
            {
                writer.WriteNull();
                return;
            }

            writer.WriteValue(XmlConvert.ToString((TimeSpan)value));
        }
    }
}

using System;
using Newtonsoft.Json;

namespace ManagementServer.Web.Swagger
{
    /// <summary>
    /// Put on a class whose base type names its own converter: neither reading nor writing is taken over, so
    /// the class is serialized by the default contract.
    /// </summary>
    public class ForceDefaultJsonConverter : JsonConverter
    {
        public override bool CanRead => false;

        public override bool CanWrite => false;

        public override bool CanConvert(Type objectType) => false;

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            throw new NotSupportedException();
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            throw new NotSupportedException();
        }
    }
}

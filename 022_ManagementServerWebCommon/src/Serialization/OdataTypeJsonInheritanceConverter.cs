using System;
using System.Linq;
using Newtonsoft.Json.Linq;
using NJsonSchema.NewtonsoftJson.Converters;

namespace ManagementServer.Web.Common.Serialization
{
    /// <summary>
    /// Reads and writes the concrete subtype of a polymorphic model under the OData type annotation,
    /// whose values are the keys of the base type's JsonInheritance attributes (e.g. "#Jobs.FileBackupJob").
    /// The models carry NJsonSchema.Converters.JsonInheritanceAttribute, which the Newtonsoft converter
    /// does not look at by itself, so the key/type pairs are read here.
    /// </summary>
    public class OdataTypeJsonInheritanceConverter : JsonInheritanceConverter
    {
        public const string DiscriminatorPropertyName = "@odata.type";

        public OdataTypeJsonInheritanceConverter() : base(DiscriminatorPropertyName)
        {
        }

        public override string GetDiscriminatorValue(Type type)
        {
            for (var baseType = type; baseType != null; baseType = baseType.BaseType)
            {
                var key = InheritanceAttributes(baseType).FirstOrDefault(x => x.Type == type).Key;
                if (key != null)
                {
                    return key;
                }
            }

            return base.GetDiscriminatorValue(type);
        }

        protected override Type GetDiscriminatorType(JObject jObject, Type objectType, string discriminatorValue)
        {
            // OData writes no type annotation when the entity is of the type the address names.
            if (string.IsNullOrEmpty(discriminatorValue) && !objectType.IsAbstract)
            {
                return objectType;
            }

            for (var baseType = objectType; baseType != null; baseType = baseType.BaseType)
            {
                var type = InheritanceAttributes(baseType).FirstOrDefault(x => x.Key == discriminatorValue).Type;
                if (type != null)
                {
                    return type;
                }
            }

            return base.GetDiscriminatorType(jObject, objectType, discriminatorValue);
        }

        private static (string Key, Type Type)[] InheritanceAttributes(Type type)
        {
            return type.GetCustomAttributes(false)
                .Where(x => x.GetType().Name == "JsonInheritanceAttribute")
                .Select(x => ((string)x.GetType().GetProperty("Key").GetValue(x), (Type)x.GetType().GetProperty("Type").GetValue(x)))
                .ToArray();
        }
    }
}

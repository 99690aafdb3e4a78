/*
 * Builds a Newtonsoft.Json contract resolver for example payloads. It keeps the naming strategy of
 * a resolver passed in and suppresses every property marked with
 * ExcludeFromSwaggerExampleAttribute, so those members never appear in the serialized JSON.
 */
using ManagementServer.Web.Common.Attributes.OData;
using Newtonsoft.Json.Serialization;
using System.Linq;


namespace ManagementServer.Web.SwaggerExamples
{
    public class ExcludeFromSwaggerExamplePropertiesResolver : DefaultContractResolver
    {
        public ExcludeFromSwaggerExamplePropertiesResolver(IContractResolver existingContractResolver)
        {
            // Only a DefaultContractResolver exposes a naming strategy. For any other resolver, or
            // a null one, the base default naming is kept.
            var namingStrategy = (existingContractResolver as DefaultContractResolver)?.NamingStrategy;
            if (namingStrategy != null)
            {
                NamingStrategy = namingStrategy;
            }
        }

        protected override Newtonsoft.Json.Serialization.JsonProperty CreateProperty(System.Reflection.MemberInfo member, Newtonsoft.Json.MemberSerialization memberSerialization)
        {
            var property = base.CreateProperty(member, memberSerialization);
            // The true argument also looks at inherited attribute declarations.
            if (property.AttributeProvider.GetAttributes(true).OfType<ExcludeFromSwaggerExampleAttribute>().Any())
            {
                // The predicate ignores the instance, so the property is skipped for every object.
                property.ShouldSerialize = obj => false;
            }
            return property;
        }
    }
}

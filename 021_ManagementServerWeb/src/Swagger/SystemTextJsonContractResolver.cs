/*
 * A Newtonsoft contract resolver that applies the System.Text.Json member attributes JsonIgnore,
 * JsonExtensionData and JsonPropertyName to Newtonsoft property contracts. It matches these
 * attributes by type name through Namotion reflection rather than by type. When the resolver it
 * replaces is a DefaultContractResolver, that resolver's naming strategy is carried over.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using Namotion.Reflection;


namespace ManagementServer.Web.Swagger
{
    using System.Reflection;
    using System.Text.Json.Serialization;

    internal sealed class SystemTextJsonContractResolver : DefaultContractResolver
    {
        public SystemTextJsonContractResolver(IContractResolver existingContractResolver)
        {
            var defaultResolver = existingContractResolver as DefaultContractResolver;

            var namingStrategy = defaultResolver?.NamingStrategy;
            if (namingStrategy != null)
            {
                NamingStrategy = namingStrategy;
            }
        }

        protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
        {
            var property = base.CreateProperty(member, memberSerialization);

            var customAttributes = member.GetCustomAttributes(true);
            

            bool isIgnored = false;
            var jsonIgnoreAttribute = customAttributes.FirstAssignableToTypeNameOrDefault("System.Text.Json.Serialization.JsonIgnoreAttribute", TypeNameStyle.Name);
            if (jsonIgnoreAttribute != null)
            {
                // A JsonIgnore without a readable Condition, or with Condition Always, hides the
                // property; conditional ignores such as WhenWritingNull leave it visible.
                var condition = jsonIgnoreAttribute.TryGetPropertyValue("Condition", (object)null);
                if (condition == null || condition.ToString() == "Always")
                {
                    isIgnored = true;
                }
            }

            // Ignored is only ever added to: a Newtonsoft ignore stays in place, and
            // extension-data members are always hidden.
            property.Ignored = property.Ignored || isIgnored || customAttributes.FirstAssignableToTypeNameOrDefault("System.Text.Json.Serialization.JsonExtensionDataAttribute", TypeNameStyle.Name) != null;

            // dynamic reads Name from whichever attribute instance matched by type name; an empty
            // or missing name keeps the Newtonsoft-derived name.
            dynamic jsonPropertyAttribute = customAttributes.FirstAssignableToTypeNameOrDefault("System.Text.Json.Serialization.JsonPropertyNameAttribute", TypeNameStyle.Name);
            if (jsonPropertyAttribute != null && !string.IsNullOrEmpty(jsonPropertyAttribute.Name))
            {
                property.PropertyName = jsonPropertyAttribute.Name;
            }

            return property;
        }
    }
}

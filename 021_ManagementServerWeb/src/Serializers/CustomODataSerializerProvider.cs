/*
 * Replaces the OData serializers for some type kinds. Complex and entity types share one
 * CustomODataEntityTypeSerializer built with the injected resource processor. Enum types use
 * CustomODataEnumSerializer. Every other kind falls back to the default provider. Both custom
 * serializers receive this provider.
 */
using ManagementServer.Web.OData.Processors;
using Microsoft.AspNet.OData.Formatter.Serialization;
using Microsoft.OData.Edm;
using System;

namespace ManagementServer.Web.Serializers
{
    public class CustomODataSerializerProvider : DefaultODataSerializerProvider
    {
        private readonly CustomODataEntityTypeSerializer customODataEntityTypeSerializer;
        private readonly CustomODataEnumSerializer customODataEnumSerializer;

        public CustomODataSerializerProvider(IServiceProvider rootContainer, IODataResourceProcessor odataResourceProcessor) : base(rootContainer)
        {
            // These are built once per provider, so the same two instances are returned for every
            // matching type the provider is asked about.
            customODataEntityTypeSerializer = new CustomODataEntityTypeSerializer(this, odataResourceProcessor);
            customODataEnumSerializer = new CustomODataEnumSerializer(this);
        }

        public override ODataEdmTypeSerializer GetEdmTypeSerializer(IEdmTypeReference edmType)
        {
            // Complex and entity kinds deliberately get the same instance, so that serializer sees
            // both kinds.
            if (edmType.Definition.TypeKind == EdmTypeKind.Complex || edmType.Definition.TypeKind == EdmTypeKind.Entity)
            {
                return customODataEntityTypeSerializer;
            }

            if (edmType.Definition.TypeKind == EdmTypeKind.Enum)
            {
                return customODataEnumSerializer;
            }

            return base.GetEdmTypeSerializer(edmType);
        }
    }
}

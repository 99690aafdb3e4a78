using ManagementServer.Web.OData.Processors;
using Microsoft.AspNet.OData;
using Microsoft.AspNet.OData.Formatter.Serialization;
using Microsoft.OData;
using Microsoft.OData.Edm;

namespace ManagementServer.Web.Serializers
{
    /// <summary>
    /// Writes entities and complex values as the default serializer does, with each structural property's
    /// value passed through the resource processor (the property handlers that compute values per request).
    /// </summary>
    public class CustomODataEntityTypeSerializer : ODataResourceSerializer
    {
        private readonly IODataResourceProcessor odataResourceProcessor;

        public CustomODataEntityTypeSerializer(ODataSerializerProvider serializerProvider, IODataResourceProcessor odataResourceProcessor) : base(serializerProvider)
        {
            this.odataResourceProcessor = odataResourceProcessor;
        }

        public override ODataProperty CreateStructuralProperty(IEdmStructuralProperty structuralProperty, ResourceContext resourceContext)
        {
            var property = base.CreateStructuralProperty(structuralProperty, resourceContext);
            if (property != null && resourceContext.ResourceInstance != null)
            {
                property.Value = odataResourceProcessor.Process(property, resourceContext);
            }

            return property;
        }
    }
}

using Microsoft.AspNet.OData.Formatter.Serialization;

namespace ManagementServer.Web.Serializers
{
    /// <summary>
    /// The enum serializer the custom serializer provider hands out.
    /// </summary>
    public class CustomODataEnumSerializer : ODataEnumSerializer
    {
        public CustomODataEnumSerializer(ODataSerializerProvider serializerProvider) : base(serializerProvider)
        {
        }
    }
}

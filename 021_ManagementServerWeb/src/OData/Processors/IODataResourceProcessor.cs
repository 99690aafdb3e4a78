/*
 * Turns an OData property, within the context of its resource, into a value of any type.
 */
using Microsoft.AspNet.OData;
using Microsoft.OData;

namespace ManagementServer.Web.OData.Processors
{
    public interface IODataResourceProcessor
    {
        object Process(ODataProperty odataProperty, ResourceContext resourceContext);
    }
}

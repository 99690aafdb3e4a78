/*
 * Registers ViewState as an OData entity set and places its entity type in a namespace, both under
 * the single name ViewStates.
 */
using Microsoft.AspNet.OData.Builder;
using Microsoft.AspNetCore.Mvc;
using ManagementServer.Web.Common.Models.ViewStates;

namespace ManagementServer.Web.ModelConfigurations
{
    public class ViewStateConfiguration : IModelConfiguration
    {
        private const string Namespace = "ViewStates";

        public void Apply(ODataModelBuilder builder, ApiVersion apiVersion, string routePrefix)
        {
            // The entity set name is also the path segment under which the set is addressed.
            builder.EntitySet<ViewState>(Namespace);
            
            var viewStateComplexType = builder.EntityType<ViewState>();
            viewStateComplexType.Namespace = Namespace;           
        }
    }
}

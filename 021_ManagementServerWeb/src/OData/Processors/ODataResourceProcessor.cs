using ManagementServer.Web.OData.ResourcePropertyHandlers;
using Microsoft.AspNet.OData;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.OData;
using System;
using System.Linq;

namespace ManagementServer.Web.OData.Processors
{
    /// <summary>
    /// Replaces an OData property value during serialization with the value from a registered
    /// handler, where one exists.
    /// </summary>
    public class ODataResourceProcessor : IODataResourceProcessor
    {
        private readonly IServiceProvider serviceProvider;

        public ODataResourceProcessor(IServiceProvider serviceProvider)
        {
            this.serviceProvider = serviceProvider;
        }

        /// <summary>
        /// The handler type is closed over the runtime resource type and the declared property
        /// type, so a handler only applies when both match exactly.
        /// </summary>
        public object Process(ODataProperty odataProperty, ResourceContext resourceContext)
        {
            object resourceInstance = resourceContext.ResourceInstance;
            Type resourceInstanceType = resourceInstance.GetType();
            var propertyInfo = resourceInstanceType.GetProperty(odataProperty.Name);
            Type propertyType = propertyInfo.PropertyType;
            Type handlerType = typeof(IODataResourcePropertyHandler<,>).MakeGenericType(resourceInstanceType, propertyType);

            // SingleOrDefault throws if two handlers of this type share a property name.
            dynamic handler = serviceProvider.GetServices(handlerType).SingleOrDefault(handler => ((dynamic)handler).PropertyName == odataProperty.Name);
            if (handler == null)
            {
                // With no handler for this property, the value OData already computed is passed
                // through unchanged.
                return odataProperty.Value;
            }
            // The root provider is passed in; each handler opens its own scope from it.
            // The resource goes in as dynamic so the call binds to the handler's Handle for its
            // runtime type (an object-typed argument would bind as object and match no Handle).
            return handler?.Handle((dynamic)resourceInstance, serviceProvider);
        }
    }
}

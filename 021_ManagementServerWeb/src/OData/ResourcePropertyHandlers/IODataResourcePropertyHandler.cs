/*
 * Computes a named property value of type TProperty for a model instance, resolving services from
 * the given provider.
 */
using System;

namespace ManagementServer.Web.OData.ResourcePropertyHandlers
{
    public interface IODataResourcePropertyHandler<TModel, TProperty>
    {
        string PropertyName { get; }

        TProperty Handle(TModel resource, IServiceProvider serviceProvider);
    }
}

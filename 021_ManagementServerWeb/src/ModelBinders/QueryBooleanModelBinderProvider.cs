/*
 * Supplies the query Boolean binder only for nullable bool models whose binding source can accept
 * query-string data.
 */
using Microsoft.AspNetCore.Mvc.ModelBinding;

namespace ManagementServer.Web.ModelBinders
{
    /// <summary>
    /// Model binder provider for query bool values.
    /// </summary>
    public class QueryBooleanModelBinderProvider : IModelBinderProvider
    {
        public IModelBinder GetBinder(ModelBinderProviderContext context)
        {
            if (context.Metadata.ModelType == typeof(bool?) && context.BindingInfo.BindingSource != null &&
                context.BindingInfo.BindingSource.CanAcceptDataFrom(BindingSource.Query))
            {
                return new QueryBooleanModelBinder();
            }

            // Returning null lets MVC try the next registered provider for this model.
            return null;
        }
    }
}

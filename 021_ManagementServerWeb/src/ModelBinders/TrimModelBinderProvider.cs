/*
 * Wraps MVC's simple-type binder in the trimming binder for every non-complex string model, so
 * trimming is tried before normal string conversion.
 */
using System;
using Microsoft.AspNetCore.Mvc.ModelBinding;
using Microsoft.AspNetCore.Mvc.ModelBinding.Binders;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

namespace ManagementServer.Web.ModelBinders
{
    public class TrimModelBinderProvider : IModelBinderProvider
    {
        public IModelBinder GetBinder(ModelBinderProviderContext context)
        {
            if (context == null)
            {
                throw new ArgumentNullException(nameof(context));
            }

            if (!context.Metadata.IsComplexType && context.Metadata.ModelType == typeof(string))
            {
                // The logger factory comes from the request services and is passed to the
                // simple-type binder being wrapped.
                ILoggerFactory loggerFactory = context.Services.GetService<ILoggerFactory>();
                return new TrimModelBinder(new SimpleTypeModelBinder(context.Metadata.ModelType, loggerFactory));
            }

            // Null hands other model types to later providers.
            return null;
        }
    }
}

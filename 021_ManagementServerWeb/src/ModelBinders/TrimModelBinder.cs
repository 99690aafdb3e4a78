/*
 * Trims string values bound to properties marked with TrimAttribute and hands every other value to
 * a wrapped binder. The attribute is found by reflecting over the model's container type and
 * matching the property by name. Only values bound as properties of a class can be trimmed; a
 * top-level parameter has no container type and always falls through to the wrapped binder.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Mvc.ModelBinding;
using ManagementServer.Web.Common.Models.Attributes;

namespace ManagementServer.Web.ModelBinders
{
    public class TrimModelBinder : IModelBinder
    {
        private readonly IModelBinder fallbackBinder;

        public TrimModelBinder(IModelBinder fallbackBinder)
        {
            this.fallbackBinder = fallbackBinder ?? throw new ArgumentNullException(nameof(fallbackBinder));
        }

        public Task BindModelAsync(ModelBindingContext bindingContext)
        {
            if (bindingContext == null)
            {
                throw new ArgumentNullException(nameof(bindingContext));
            }

            ValueProviderResult valueProviderResult = bindingContext.ValueProvider.GetValue(bindingContext.ModelName);

            string valueAsString = valueProviderResult.FirstValue;

            // Null or empty values skip the reflection lookup and go to the fallback binder
            // unchanged.
            if (valueAsString != null && !string.IsNullOrEmpty(valueAsString) && bindingContext.ModelMetadata.ContainerType != null)
            {
                PropertyInfo propertyInfo = bindingContext.ModelMetadata.ContainerType
                    .GetProperties()
                    .FirstOrDefault(propertyInfo => propertyInfo.Name == bindingContext.ModelMetadata.PropertyName);

                if (propertyInfo != null && propertyInfo.GetCustomAttributes(inherit: true).OfType<TrimAttribute>().Any())
                {
                    // A value such as "  abc  " binds as "abc".
                    bindingContext.Result = ModelBindingResult.Success(valueAsString.Trim());
                    return Task.CompletedTask;
                }
            }

            return fallbackBinder.BindModelAsync(bindingContext);
        }
    }
}

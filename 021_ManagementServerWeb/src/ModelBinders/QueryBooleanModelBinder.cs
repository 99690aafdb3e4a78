using System.Threading.Tasks;
using Microsoft.AspNetCore.Mvc.ModelBinding;

namespace ManagementServer.Web.ModelBinders
{
    /// <summary>
    /// Binder for query Boolean? values.
    /// </summary>
    public class QueryBooleanModelBinder : IModelBinder
    {
        /// <summary>
        /// Three outcomes are possible. An absent parameter binds false, an empty value binds null,
        /// and only "true" or "false" in any casing bind a value; anything else adds a model error.
        /// </summary>
        public Task BindModelAsync(ModelBindingContext bindingContext)
        {
            ValueProviderResult value = bindingContext.ValueProvider.GetValue(bindingContext.ModelName);

            // If the user didn't provide a value we'll just return false.
            if (value == ValueProviderResult.None)
            {
                // An absent parameter gives false, not null, while an empty one gives null.
                bindingContext.Result = ModelBindingResult.Success(false);
            }
            else
            {
                // The raw value is recorded so that a validation error can show back what the user
                // sent.
                bindingContext.ModelState.SetModelValue(bindingContext.ModelName, value);

                string valueString = value.FirstValue;

                // We treat the empty string as if the user didn't provide a value.
                if (string.IsNullOrEmpty(valueString))
                {
                    bindingContext.Result = ModelBindingResult.Success(null);
                }
                else
                {
                    if (bool.TryParse(valueString, out bool booleanValue))
                    {
                        bindingContext.Result = ModelBindingResult.Success(booleanValue);
                    }
                    else
                    {
                        // No Result is set here, so binding fails and the model state carries the
                        // error message.
                        bindingContext.ModelState.TryAddModelError(bindingContext.ModelName, "Value must be false, true, or empty.");
                    }
                }
            }

            return Task.CompletedTask;
        }
    }
}

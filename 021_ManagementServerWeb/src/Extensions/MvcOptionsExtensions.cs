/*
 * Registers TrimModelBinderProvider just ahead of the built-in SimpleTypeModelBinderProvider.
 */
using ManagementServer.Web.ModelBinders;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.ModelBinding.Binders;
using System.Linq;

namespace ManagementServer.Web.Extensions
{
    public static class MvcOptionsExtensions
    {
        public static void AddTrimModelBinderProvider(this MvcOptions option)
        {
            var simpleTypeModelBinderProvider = option.ModelBinderProviders.FirstOrDefault(x => x.GetType() == typeof(SimpleTypeModelBinderProvider));
            if (simpleTypeModelBinderProvider == null)
            {
                // Without the simple-type provider nothing is registered.
                return;
            }

            var simpleTypeModelBinderProviderIndex = option.ModelBinderProviders.IndexOf(simpleTypeModelBinderProvider);
            // MVC uses the first provider that returns a binder, so placing it at that index lets
            // it handle simple types before the built-in one does.
            option.ModelBinderProviders.Insert(simpleTypeModelBinderProviderIndex, new TrimModelBinderProvider());
        }
    }
}

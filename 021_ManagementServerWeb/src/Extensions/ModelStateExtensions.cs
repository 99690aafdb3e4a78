/*
 * Records a model error under a key only if that key has no error with the same message.
 */
using Microsoft.AspNetCore.Mvc.ModelBinding;
using System.Linq;

namespace ManagementServer.Web.Extensions
{
    public static class ModelStateExtensions
    {
        public static void AddUniqueModelError(this ModelStateDictionary modelState, string key, string errorMessage)
        {
            // Both an absent key and a key with no matching message lead to the add.
            if (!modelState.ContainsKey(key) || !modelState[key].Errors.Any(x => x.ErrorMessage == errorMessage))
            {
                modelState.AddModelError(key, errorMessage);
            }
        }
    }
}

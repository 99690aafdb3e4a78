/*
 * Carries validation errors across a redirect. When an action redirects with invalid model state,
 * the state is serialised to JSON and stored in TempData. When a later action returns a view, that
 * JSON is read back and merged into the new request's model state. Entries are flattened into
 * ModelStateTransferValue records for transport, and TempData carries the string to the next
 * request.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Filters;
using Microsoft.AspNetCore.Mvc.ModelBinding;
using Microsoft.AspNetCore.Mvc.ViewFeatures;
using Newtonsoft.Json;

namespace ManagementServer.Web.Filters
{
    public class ModelStateToTempDataAttribute : ActionFilterAttribute
    {
        /// <summary>
        /// The one key under which the write side stores and the read side looks up the serialised
        /// state.
        /// </summary>
        private const string TempDataKey = "__MvcContrib_ValidationFailures__";

        public override void OnActionExecuting(ActionExecutingContext context)
        {
            var controller = context.Controller as Controller;

            // Before the action runs, Result is normally still null, so this branch fires only
            // when an earlier filter has already set a view result.
            if (context.Result is ViewResult)
            {
                // Copia os erros do TempData para o ModelState
                CopyTempDataToModelState(controller.ViewData.ModelState, controller.TempData);
            }

            base.OnActionExecuting(context);
        }

        public override void OnActionExecuted(ActionExecutedContext filterContext)
        {
            var controller = filterContext.Controller as Controller;
            var modelState = controller.ViewData.ModelState;

            // Errors stored by the previous redirecting request are merged in here so the returned
            // view can show them.
            if (filterContext.Result is ViewResult)
            {
                // Copia os erros do TempData para o ModelState
                CopyTempDataToModelState(controller.ViewData.ModelState, controller.TempData);
            }
            else if (filterContext.Result is RedirectToRouteResult ||
                filterContext.Result is RedirectResult ||
                filterContext.Result is RedirectToActionResult)
            {
                // Only invalid state is stored, but every entry is serialised, valid ones
                // included, so their attempted values are restored too.
                if (!modelState.IsValid)
                    // Cria o TempData com os erros do ModelState
                    CopyModelStateToTempData(controller.ViewData.ModelState, controller.TempData);
            }
        }

        private static void CopyModelStateToTempData(ModelStateDictionary modelState, ITempDataDictionary tempData)
        {
            var modelStateForTransport = SerializeModelState(modelState);
            tempData[TempDataKey] = modelStateForTransport;
        }

        private static void CopyTempDataToModelState(ModelStateDictionary modelState, ITempDataDictionary tempData)
        {
            // With no stored entry there is nothing to merge, which is the usual case when the
            // previous request did not redirect with errors.
            if (!tempData.ContainsKey(TempDataKey))
                return;

            string serialisedModelState = tempData[TempDataKey] as string;

            var errors = DeserializeModelState(serialisedModelState);
            if (errors == null)
                return;
            // Merge copies each restored entry into the current state, replacing any entry with
            // the same key.
            modelState.Merge(errors);
        }

        private static string SerializeModelState(ModelStateDictionary modelState)
        {
            // Only ErrorMessage is kept from each error, so an error carrying just an exception
            // comes back as its message text alone.
            var errorList = modelState.Select(
                kvp => new ModelStateTransferValue
                {
                    Key = kvp.Key,
                    AttemptedValue = kvp.Value.AttemptedValue,
                    RawValue = kvp.Value.RawValue,
                    ErrorMessages = kvp.Value.Errors.Select(err => err.ErrorMessage).ToList(),
                }
            );
            return JsonConvert.SerializeObject(errorList);
        }

        private static ModelStateDictionary DeserializeModelState(string serialisedErrorList)
        {
            // RawValue is typed object, so it comes back as whatever Json.NET builds for it, such
            // as a long for a number or a JArray for an array, not its original type.
            var errorList = JsonConvert.DeserializeObject<List<ModelStateTransferValue>>(serialisedErrorList);

            var modelState = new ModelStateDictionary();

            foreach (var item in errorList)
            {
                // The entry is created with its values before errors are added, so an entry
                // without errors still restores its attempted value.
                modelState.SetModelValue(item.Key, item.RawValue, item.AttemptedValue);

                foreach (string errorMessage in item.ErrorMessages)
                    modelState.AddModelError(item.Key, errorMessage);
            }

            return modelState;
        }

        /// <summary>
        /// Plain serialisable record for one model-state entry, used only inside this filter.
        /// </summary>
        private class ModelStateTransferValue
        {
            public string Key { get; set; }
            public string AttemptedValue { get; set; }
            public object RawValue { get; set; }
            /// <summary>
            /// Initialised so a record whose JSON lacks ErrorMessages still deserialises with an
            /// empty list that the restore loop can iterate.
            /// </summary>
            public ICollection<string> ErrorMessages { get; set; } = new List<string>();
        }
    }
}

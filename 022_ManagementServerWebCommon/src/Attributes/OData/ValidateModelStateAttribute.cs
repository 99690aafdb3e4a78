/*
 * Web API action filter that turns an invalid model state into a 400 Bad Request whose body
 * carries the model state errors. It also writes the non-empty error messages to the error log.
 * The state is checked before the action runs and logged again after it runs, so errors added
 * during execution are recorded as well.
 */
using System.Net;
using System.Net.Http;
using System.Text;
using System.Web.Http.Controllers;
using System.Web.Http.Filters;
using EntLib5Logging;

namespace ManagementServer.Web.Common.Attributes.OData
{
    public class ValidateModelStateAttribute : ActionFilterAttribute
    {
        public override void OnActionExecuting(HttpActionContext actionContext)
        {
            // A null model state counts as valid, so the action proceeds.
            if (actionContext.ModelState != null && !actionContext.ModelState.IsValid)
            {
                LogModelStateErrors(actionContext.ModelState);

                actionContext.Response = actionContext.Request.CreateErrorResponse(HttpStatusCode.BadRequest, actionContext.ModelState);
            }
        }

        public override void OnActionExecuted(HttpActionExecutedContext actionExecutedContext)
        {
            this.LogModelStateErrors(actionExecutedContext.ActionContext.ModelState);

            base.OnActionExecuted(actionExecutedContext);
        }

        private void LogModelStateErrors(System.Web.Http.ModelBinding.ModelStateDictionary modelState)
        {
            if (modelState != null && !modelState.IsValid)
            {
                var sb = new StringBuilder("Model State Validation Errors:");
                sb.AppendLine();

                foreach (var ms in modelState.Values)
                {
                    foreach (var error in ms.Errors)
                    {
                        // Errors with an empty message, such as those carrying only an exception,
                        // are skipped.
                        if (!string.IsNullOrEmpty(error.ErrorMessage))
                        {
                            sb.AppendLine(error.ErrorMessage);
                        }
                    }
                }

                // The log entry is one header line followed by one line per message.
                Log.Error(sb.ToString(), null, null);
            }
        }
    }
}

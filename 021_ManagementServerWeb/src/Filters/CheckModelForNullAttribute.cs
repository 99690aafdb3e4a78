/*
 * Action filter that rejects a request with a 400 validation problem response when any bound
 * action argument is null, before the action runs. Each null argument gets a "Cannot be null"
 * model error under its parameter name. The problem details are built from the whole model state,
 * so any binding errors already recorded are reported as well.
 */
using System;
using System.Linq;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Filters;
using Microsoft.AspNetCore.Mvc.Infrastructure;

// https://docs.microsoft.com/en-us/aspnet/core/web-api/handle-errors?view=aspnetcore-3.1#automatic-http-400-responses
namespace ManagementServer.Web.Filters
{
    [AttributeUsage(AttributeTargets.Method, Inherited = true)]
    public class CheckModelForNullAttribute : ActionFilterAttribute
    {
        private readonly ProblemDetailsFactory problemDetailsFactory;

        public CheckModelForNullAttribute(ProblemDetailsFactory problemDetailsFactory)
        {
            this.problemDetailsFactory = problemDetailsFactory;
        }

        public override void OnActionExecuting(ActionExecutingContext context)
        {
            if (context.ActionArguments.Any(k => k.Value == null))
            {
                foreach(var nullValue in context.ActionArguments.Where(k => k.Value == null))
                {
                    context.ModelState.AddModelError(nullValue.Key, $"Cannot be null");
                }
   
                var problemDetails = problemDetailsFactory.CreateValidationProblemDetails(context.HttpContext, context.ModelState, 400);

                // Setting Result short-circuits the action; when no argument is null the context
                // is left untouched and the action runs.
                context.Result = new BadRequestObjectResult(problemDetails);
            }
        }
    }
}

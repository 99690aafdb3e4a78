using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Filters;
using Microsoft.AspNetCore.Mvc.Infrastructure;
using Microsoft.Extensions.DependencyInjection;

namespace ManagementServer.Web.Validation
{
    /// <summary>
    /// Answers a request whose model state is invalid (binding or validation errors) with a validation problem
    /// details response before the action runs.
    /// </summary>
    public class RequiresValidModelStateAttribute : ActionFilterAttribute
    {
        public override void OnActionExecuting(ActionExecutingContext context)
        {
            if (!context.ModelState.IsValid)
            {
                var problemDetailsFactory = context.HttpContext.RequestServices.GetRequiredService<ProblemDetailsFactory>();
                var validationProblemDetails = problemDetailsFactory.CreateValidationProblemDetails(context.HttpContext, context.ModelState);
                context.Result = new ObjectResult(validationProblemDetails) { StatusCode = validationProblemDetails.Status };
            }
        }
    }
}

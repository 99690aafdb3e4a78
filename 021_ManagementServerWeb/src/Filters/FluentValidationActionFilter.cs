using System;
using System.Threading.Tasks;
using FluentValidation;
using ManagementServer.Web.Common.Models.Jobs;
using ManagementServer.Web.Common.Models.Jobs.Settings;
using Microsoft.AspNetCore.Mvc.Filters;
using Microsoft.Extensions.DependencyInjection;

namespace ManagementServer.Web.Filters
{
    /// <summary>
    /// Validates each action argument with the FluentValidation validator registered for its
    /// runtime type, asynchronously (the web models' validators have asynchronous rules: a unique
    /// name, an accessible group, a licence key), and puts the failures in ModelState before the
    /// action runs, where the actions and [ApiController] turn them into validation problem
    /// details. FluentValidation 11's own MVC integration runs inside MVC's synchronous model
    /// validation, which refuses validators with asynchronous rules.
    /// </summary>
    public class FluentValidationActionFilter : IAsyncActionFilter, IOrderedFilter
    {
        /// <summary>Before [ApiController]'s invalid-model-state filter (-2000).</summary>
        public int Order => -2500;

        public async Task OnActionExecutionAsync(ActionExecutingContext context, ActionExecutionDelegate next)
        {
            foreach (var argument in context.ActionArguments)
            {
                if (argument.Value == null)
                {
                    continue;
                }

                // The file backup job's validators (JobHelper) read the job through the request's accessor.
                if (argument.Value is FileBackupJob fileBackupJob)
                {
                    context.HttpContext.RequestServices.GetRequiredService<IFileBackupJobAccessor>().FileBackupJob = fileBackupJob;
                }

                var validatorType = typeof(IValidator<>).MakeGenericType(argument.Value.GetType());
                if (context.HttpContext.RequestServices.GetService(validatorType) is not IValidator validator)
                {
                    continue;
                }

                var validationContext = (IValidationContext)Activator.CreateInstance(typeof(ValidationContext<>).MakeGenericType(argument.Value.GetType()), argument.Value);
                var result = await validator.ValidateAsync(validationContext, context.HttpContext.RequestAborted);
                foreach (var error in result.Errors)
                {
                    context.ModelState.AddModelError(error.PropertyName ?? string.Empty, error.ErrorMessage);
                }
            }

            await next();
        }
    }
}

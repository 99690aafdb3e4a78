using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Filters;
using Microsoft.Extensions.Logging;

namespace ManagementServer.Web.Filters
{
    /// <summary>
    /// Attribute used to handle exceptions and return appropriate responses when API controller actions throw exceptions.
    /// </summary>
    public class ExceptionHandlingAttribute : ExceptionFilterAttribute
    {
        private readonly ILogger logger;

        /// <summary>
        /// Initializes a new instance of the <see cref="ExceptionHandlingAttribute"/> class.
        /// </summary>
        /// <param name="logger">The logger.</param>
        public ExceptionHandlingAttribute(ILogger<ExceptionHandlingAttribute> logger)
        {
            this.logger = logger;
        }

        /// <summary>
        /// Called when an exception occurs before the response returns.
        /// </summary>
        /// <param name="context">The <see cref="T:Microsoft.AspNetCore.Mvc.Filters.ExceptionContext" />.</param>
        public override void OnException(ExceptionContext context)
        {
            // ToString includes the stack trace and any inner exceptions.
            logger.LogError(context.Exception.ToString());

            // ExceptionHandled stays false, so after logging the exception still reaches the rest
            // of the error handling.
            base.OnException(context);
        }
    }
}

/*
 * Logs each exception an MVC action raises, then lets HandleErrorAttribute apply its usual
 * error-view handling.
 */
using System;
using System.Web.Mvc;

namespace ManagementServer.Web.Filters
{
    public class MvcExceptionHandlingAttribute : HandleErrorAttribute
    {
        public override void OnException(ExceptionContext context)
        {
            EntLib5Logging.Log.Error(context.Exception);

            base.OnException(context);
        }
    }
}

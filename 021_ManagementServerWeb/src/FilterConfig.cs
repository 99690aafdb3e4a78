/*
 * Registers one MVC exception-handling filter globally, so it runs for every MVC controller action
 * in the application.
 */
using System.Web;
using System.Web.Mvc;
using ManagementServer.Web.Filters;

namespace ManagementServer.Web
{
    /// <summary>
    /// FilterConfig
    /// </summary>
    public class FilterConfig
    {
        public static void RegisterGlobalFilters(GlobalFilterCollection filters)
        {
            filters.Add(new MvcExceptionHandlingAttribute());
        }
    }
}

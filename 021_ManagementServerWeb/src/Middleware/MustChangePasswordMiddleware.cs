/*
 * Middleware that redirects signed-in users holding a must-change-password claim to the
 * change-password page and lets every other request continue down the pipeline. The
 * change-password and log-off paths are exempt, so such users can still reach them.
 */
using System.Security.Claims;
using System.Threading.Tasks;
using System.Web;
using Microsoft.AspNetCore.Http;
using ManagementServer.Web.Controllers;
using ManagementServer.Web.Extensions;

namespace ManagementServer.Web.Middleware
{
    public class MustChangePasswordMiddleware
    {
        private readonly RequestDelegate next;

        public MustChangePasswordMiddleware(RequestDelegate next)
        {
            this.next = next;
        }

        public async Task InvokeAsync(HttpContext context)
        {
            // Exempt paths are built as "/{controller}/{action}" from these names and compared as
            // exact paths.
            string accountController = ControllerExtensions.ShortControllerName<AccountController>();
            string manageController = ControllerExtensions.ShortControllerName<ManageController>();

            string changePasswordAction = "ChangePassword";
            string logOffAction = "LogOff";

            // authenticated and not on the change password or log off page
            if (context.User.Identity.IsAuthenticated && context.Request.Path != new PathString("/" + manageController + "/" + changePasswordAction) && context.Request.Path != new PathString("/" + accountController + "/" + logOffAction))
            {
                // Only the claim's presence matters, not its value.
                if (((ClaimsIdentity)context.User.Identity).HasClaim(c => c.Type == "http://userswithoutidentity/claims/mustchangepassword"))
                {
                    // Only the path is kept, not the query string: "/Home/Index" becomes
                    // "?ReturnUrl=%2fHome%2fIndex", while the root "/" adds nothing.
                    string returnUrl = context.Request.Path.Value == "/" ? string.Empty : $"?ReturnUrl={HttpUtility.UrlEncode(context.Request.Path.Value)}";

                    // PathBase is prefixed so the redirect still works when the app is hosted
                    // under a sub-path.
                    context.Response.Redirect($"{context.Request.PathBase}/{manageController}/{changePasswordAction}{returnUrl}");
                    return;
                }
            }

            // The next delegate runs only when no redirect has been issued.
            await this.next(context).ConfigureAwait(true);
        }
    }
}

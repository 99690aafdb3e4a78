/*
 * Action filter that answers 403 Forbidden to any request whose remote address is not in a
 * semicolon-separated list of allowed addresses. It logs every remote address at debug level and
 * each rejected one at warning level. The matching rule lives in the static IsSafeListed, so it
 * can be called without a filter instance.
 */
using System;
using System.Net;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Filters;
using Microsoft.Extensions.Logging;

namespace ManagementServer.Web.Filters
{
    // https://dotnetcoretutorials.com/2019/10/15/how-to-filter-by-ip-address-in-asp-net-core/
    public class ClientIpCheckActionFilter : ActionFilterAttribute
    {
        private readonly string safelist;
        private readonly ILogger logger;

        public ClientIpCheckActionFilter(string safelist, ILogger logger)
        {
            this.safelist = safelist;
            this.logger = logger;
        }

        public override void OnActionExecuting(ActionExecutingContext context)
        {
            var remoteIp = context.HttpContext.Connection.RemoteIpAddress;
            logger.LogDebug("Remote IpAddress: {RemoteIp}", remoteIp);

            var badIp = !IsSafeListed(remoteIp, safelist);

            if (badIp)
            {
                logger.LogWarning("Forbidden Request from IP: {RemoteIp}", remoteIp);
                // Setting Result stops the action from running, and the early return skips the
                // base call.
                context.Result = new StatusCodeResult(StatusCodes.Status403Forbidden);
                return;
            }

            base.OnActionExecuting(context);
        }

        /// <summary>
        /// The AdminSafeList rule, also applied by the agent hub to its connections.
        /// </summary>
        internal static bool IsSafeListed(IPAddress remoteIp, string safelist)
        {
            var ips = safelist?.Split(';', StringSplitOptions.RemoveEmptyEntries) ?? new string[] { };

            if (remoteIp.IsIPv4MappedToIPv6)
            {
                remoteIp = remoteIp.MapToIPv4();
            }

            // An address is denied unless some entry matches.
            foreach (var ip in ips)
            {
                // Entries are parsed again on every call, and an entry that is not an address
                // makes Parse throw FormatException.
                var testIp = IPAddress.Parse(ip);

                if (testIp.Equals(remoteIp))
                {
                    return true;
                }
            }

            return false;
        }
    }
}

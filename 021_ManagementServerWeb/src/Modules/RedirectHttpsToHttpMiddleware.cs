/*
 * Sends Internet Explorer requests for certain paths from HTTPS back to HTTP. An HTTPS request is
 * redirected when its User-Agent contains MSIE or Trident and its decoded path contains any
 * configured extension string and none of the exception strings. The redirect goes to the same URL
 * with the http scheme and the configured port. Every other request passes through unchanged.
 */
using System;
using System.Linq;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Http.Extensions;
using Microsoft.Extensions.Options;
using System.Threading.Tasks;
using System.Diagnostics.CodeAnalysis;

namespace ManagementServer.Web.Modules
{
    public class RedirectHttpsToHttpMiddleware
    {
        private readonly RequestDelegate next;
        private readonly RedirectHttpsToHttpMiddlewareOptions options;

        public RedirectHttpsToHttpMiddleware(RequestDelegate next, IOptions<RedirectHttpsToHttpMiddlewareOptions> options)
        {
            this.next = next;
            this.options = options.Value;
        }

        [SuppressMessage("Style", "IDE0019:Use pattern matching", Justification = "Pattern matching syntax produces unreadable code.")]
        public async Task Invoke(HttpContext context)
        {
            if (context == null)
            {
                // A null context ends processing here without calling the next component.
                return;
            }

            HttpRequest httpRequest = context.Request;

            if (httpRequest.IsHttps)
            {
                string userAgent = httpRequest.Headers["User-Agent"].ToString();

                if (userAgent != null)
                {
                    if (userAgent.Contains("MSIE") || userAgent.Contains("Trident"))
                    {
                        string displayUrl = httpRequest.GetDisplayUrl();

                        // The path is unescaped so matching sees literal characters; matching is a
                        // plain substring test, so ".xml" would match both /a.xml and /a.xml/b.
                        string path = new Uri(displayUrl).GetComponents(UriComponents.Path, UriFormat.SafeUnescaped);

                        // With no configured extensions, nothing is redirected.
                        if (options.Extensions.Any() && options.Extensions.Any(path.Contains))
                        {
                            // An empty Exceptions list excludes nothing.
                            if (!options.Exceptions.Any() || !options.Exceptions.Any(path.Contains))
                            {
                                var uriBuilder = new UriBuilder(displayUrl)
                                {
                                    Scheme = Uri.UriSchemeHttp,
                                    Port = options.HttpPort
                                };

                                context.Response.Redirect(uriBuilder.Uri.AbsoluteUri);
                                return;
                            }
                        }
                    }
                }
            }

            await next(context);
        }

        /// <summary>
        /// Read through IOptions: Extensions and Exceptions hold substrings matched against the
        /// path, and HttpPort gives the port for the redirect.
        /// </summary>
        public class RedirectHttpsToHttpMiddlewareOptions
        {
            public string[] Extensions { get; set; }
            public string[] Exceptions { get; set; }
            public int HttpPort { get; set; }
        }
    }
}

/*
 * Builds the HTTP handler used for API calls. The constructor copies cookies from the cookie
 * provider into the handler's cookie container and scopes them to the provider's host. Every
 * request and response then passes through SendAsync, which sends the request unchanged and writes
 * the request, the response and both bodies to one trace log entry.
 */
using ManagementServer.Web.Razor.Abstractions;
using Microsoft.Extensions.Logging;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace ManagementServer.Web.Razor.Handlers
{
    public class ApiClientHandler : HttpClientHandler
    {
        private readonly ILogger<ApiClientHandler> logger;

        public ApiClientHandler(ICookieProvider cookieProvider, ILogger<ApiClientHandler> logger)
        {
            var cookies = new CookieContainer();

            // When the provider has no cookies, the handler keeps an empty container and sends no
            // cookies.
            if (cookieProvider.Cookies != null)
            {
                foreach (var cookie in cookieProvider.Cookies)
                {
                    // A cookie whose value has any character above 127, meaning outside ASCII, is
                    // left out and never sent.
                    if (!cookie.Value.Any(c => c > 127))
                    {
                        cookies.Add(new Cookie(cookie.Key, cookie.Value)
                        {
                            Domain = cookieProvider.Host
                        });
                    }
                }
            }

            CookieContainer = cookies;
            this.logger = logger;
        }


        protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            var stringBuilder = new StringBuilder();
            stringBuilder.AppendLine("Request:");
            stringBuilder.AppendLine(request.ToString());

            if (request.Content != null)
            {
                // The request body is read before sending, so the log shows exactly what was sent.
                string requestContentString = await request.Content.ReadAsStringAsync();
                stringBuilder.AppendLine(requestContentString);
            }

            stringBuilder.AppendLine();

            // If sending throws, the exception propagates before the log line, so a failed
            // exchange writes no trace entry.
            var response = await base.SendAsync(request, cancellationToken);
            stringBuilder.AppendLine("Response:");
            stringBuilder.AppendLine(response.ToString());

            if (response.Content != null)
            {
                string requestContentString = await response.Content.ReadAsStringAsync();
                stringBuilder.AppendLine(requestContentString);
            }

            stringBuilder.AppendLine();

            // The whole exchange goes out as one trace entry. Bodies are logged in full, with no
            // truncation.
            logger.LogTrace(stringBuilder.ToString());

            return response;
        }
    }
}

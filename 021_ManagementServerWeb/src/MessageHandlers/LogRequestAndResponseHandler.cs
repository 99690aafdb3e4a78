using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;

namespace ManagementServer.Web.MessageHandlers
{
    /// <summary>
    /// Provides a handler which logs the content of all responses.
    /// </summary>
    public class LogRequestAndResponseHandler : DelegatingHandler
    {
        private readonly ILogger<LogRequestAndResponseHandler> logger;

        /// <summary>
        /// Initializes a new instance of the <see cref="LogRequestAndResponseHandler"/> class.
        /// </summary>
        public LogRequestAndResponseHandler(ILogger<LogRequestAndResponseHandler> logger)
        {
            this.logger = logger;
        }

        /// <summary>
        /// Sends an HTTP request to the inner handler to send to the server as an asynchronous operation.
        /// </summary>
        /// <param name="request">The HTTP request message to send.</param>
        /// <param name="cancellationToken">A cancellation token to cancel the operation.</param>
        /// <returns>The task object representing the asynchronous operation.</returns>
        protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            HttpResponseMessage response = await base.SendAsync(request, cancellationToken);

            if (response.Content != null)
            {
                string responseString = await response.Content.ReadAsStringAsync();
                logger.LogInformation(responseString);
            }

            return response;
        }
    }
}

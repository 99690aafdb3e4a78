/*
 * Builds API clients on demand: each call wraps a new HttpClient whose requests pass through
 * ApiClientHandler with the given cookie provider. The base address is read from the provider when
 * the client is created.
 */
using ManagementServer.Web.Configuration;
using ManagementServer.Web.Razor.Abstractions;
using ManagementServer.Web.Razor.Handlers;
using System.Net.Http;
using System.Threading;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;

namespace ManagementServer.Web.ApiClient
{
    public class ApiClientFactory : IApiClientFactory
    {
        private readonly ILoggerFactory loggerFactory;
        private readonly ApiClientOptions apiClientOptions;

        public ApiClientFactory(ILoggerFactory loggerFactory, IOptionsSnapshot<ApiClientOptions> apiClientOptions)
        {
            this.loggerFactory = loggerFactory;
            // The options value is read once, at construction, so every client this factory
            // creates shares those settings.
            this.apiClientOptions = apiClientOptions.Value;
        }

        public IApiClient CreateClient(IBaseAddressProvider baseAddressProvider, ICookieProvider cookieProvider)
        {
            // A null Timeout in the options means no client-side timeout, because it becomes
            // InfiniteTimeSpan.
            var httpClient = new HttpClient(new ApiClientHandler(cookieProvider, loggerFactory.CreateLogger<ApiClientHandler>()))
            {
                BaseAddress = baseAddressProvider.BaseAddress,
                Timeout = apiClientOptions.Timeout ?? Timeout.InfiniteTimeSpan
            };

            return new ApiClient(httpClient);
        }
    }
}

/*
 * Declares a factory that builds an API client from a base-address provider and a cookie provider.
 */
using ManagementServer.Web.ApiClient;

namespace ManagementServer.Web.Razor.Abstractions
{
    public interface IApiClientFactory
    {
        IApiClient CreateClient(IBaseAddressProvider baseAddressProvider, ICookieProvider cookieProvider);
    }
}

/*
 * Builds a license server API client for a given base URI, so the server address is chosen on each
 * call.
 */
using Microsoft.Extensions.Logging.Abstractions;
using ManagementServer.LicenseServerClient.LicenseServerApi;

namespace ManagementServer.Service.BLL.Services
{
    public interface ILicenseServerApiClientFactory
    {
        ILicenseServerApiClient Create(string licenseServerClientBaseUri);
    }
}

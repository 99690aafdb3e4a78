using ManagementServer.LicenseServerClient.LicenseServer.Web.Models;

namespace ManagementServer.LicenseServerClient.LicenseServerApi
{
    /// <summary>
    /// Calls of the licence server's REST API.
    /// </summary>
    public interface ILicenseServerApiClient
    {
        /// <summary>
        /// The licence with this key, or null when the server knows no such licence.
        /// </summary>
        License GetLicense(string licenseKey);

        /// <summary>
        /// The encrypted activation key the server issues for this licence on the node with this
        /// hardware key.
        /// </summary>
        string GetLicenseActivationKey(string licenseKey, string hardwareKey);
    }
}

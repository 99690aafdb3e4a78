using ManagementServer.Service.Client.ManagementService;
using Microsoft.Extensions.Logging;

namespace ManagementServer.Web.ManagementServiceClient
{
    /// <summary>
    /// The web server's end of the management service's duplex channel: the service pushes licence updates.
    /// </summary>
    public class ManagementServiceCallback : IManagementServiceCallback
    {
        private readonly ILogger<ManagementServiceCallback> logger;

        public ManagementServiceCallback(ILogger<ManagementServiceCallback> logger)
        {
            this.logger = logger;
        }

        public void UpdateLicense(LicenseServer.Client.ManagementServerLicenseActivation licenseActivation)
        {
            logger.LogInformation("The management service reported a licence update (enabled: {Enabled}).", licenseActivation?.Enabled);
        }
    }
}

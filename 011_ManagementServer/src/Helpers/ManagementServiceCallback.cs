/*
 * Receives calls the management service makes back to this client. License updates are passed on
 * to LicenseActivationService, while agent connect and disconnect notices take no action here.
 */
using ManagementServer.ManagementService;
namespace ManagementServer.Helpers
{
    public class ManagementServiceCallback : IManagementServiceCallback
    {
        #region IManagementServiceCallback Members
        public void UpdateLicense(ManagementServerLicenseActivation licenseActivation)
        {
            LicenseActivationService.UpdateLicense(licenseActivation);
        }

        public void OnAgentConnected(long agentId)
        {
        }

        public void OnAgentDisconnected(long agentId)
        {
        }
        #endregion
    }
}

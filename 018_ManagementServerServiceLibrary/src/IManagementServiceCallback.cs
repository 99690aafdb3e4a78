using System.ServiceModel;
using LicenseServer.Client;

namespace ManagementServer.Service.Library
{
    /// <summary>
    /// One way call back contract for management server service
    /// </summary>
    [ServiceContract]
    public interface IManagementServiceCallback
    {
        /// <summary>
        /// Notifies the client that the license status has changed
        /// </summary>
        [OperationContract(IsOneWay = true)]
        void UpdateLicense(ManagementServerLicenseActivation licenseActivation);
    }
}

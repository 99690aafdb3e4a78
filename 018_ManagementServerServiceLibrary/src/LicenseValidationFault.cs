using System;
using System.Runtime.Serialization;
using LicenseServer.Client;
using ManagementServer.Service.BLL;

namespace ManagementServer.Service.Library
{
    /// <summary>
    /// A service fault indicating that some operation failed because the license was not valid.
    /// </summary>
    [DataContract(Namespace = "http://alsanix/managementserver",
        Name = "LicenseValidationFault")]
    public class LicenseValidationFault
    {
        /// <summary>
        /// The license that could not be validated.
        /// </summary>
        [DataMember]
        public ManagementServerLicenseActivation License;

        /// <summary>
        /// Gte the fault message.
        /// </summary>
        [DataMember]
        public String Message;

        /// <summary>
        /// Create a new license validation fault.
        /// </summary>
        public LicenseValidationFault(ManagementServerLicenseActivation license)
        {
            // Only the license is set here, so Message stays null unless it is assigned after
            // construction. Both fields are serialized, so the license type must also be
            // serializable for the fault to be sent.
            this.License = license;
        }
    }
}

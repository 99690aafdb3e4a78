using System;

using System.Runtime.Serialization;

namespace ManagementServer.Service.Library.AgentService
{
    /// <summary>
    /// Provides version number and feature information from the agent's application.
    /// </summary>
    [DataContract(Name = "ApplicationInformation", Namespace = "http://schemas.datacontract.org/2004/07/ManagementServer.Service.BLL")]
    public class ApplicationInformation
    {
        /// <summary>
        /// Gets or sets the application type.
        /// </summary>
        /// <value>The type.</value>
        [DataMember]
        public string Type { get; set; }

        /// <summary>
        /// Gets or sets the version number.
        /// </summary>
        /// <value>The version number.</value>
        [DataMember]
        public string VersionNumber { get; set; }

        /// <summary>
        /// Gets or sets the license type.
        /// </summary>
        /// <value>The license type.</value>
        [DataMember]
        public string LicenseType { get; set; }

        /// <summary>
        /// Gets or sets the license for the software.
        /// </summary>
        [DataMember]
        public string License { get; set; }

        /// <summary>
        /// Gets or sets the OEM id.
        /// </summary>
        /// <value>The OEM id.</value>
        [DataMember]
        public int? OemId { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether device settings are read only.
        /// </summary>
        /// <value><c>true</c> if device settings are read only; otherwise, <c>false</c>.</value>
        [DataMember]
        public bool DeviceSettingsAreReadOnly { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether virtual dashboard is supported OS.
        /// </summary>
        /// <value><c>true</c> if virtual dashboard supported OS; otherwise, <c>false</c>.</value>
        [DataMember]
        public bool VirtualDashboardSupportedOs { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether virtual machine replication is enabled.
        /// </summary>
        /// <value>
        ///   <c>true</c> if virtual machine replication is enabled; otherwise, <c>false</c>.
        /// </value>
        [DataMember]
        public bool IsVirtualMachineReplicationEnabled { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether virtual machine file level backup is enabled.
        /// </summary>
        /// <value>
        ///   <c>true</c> if virtual machine file level backup is enabled; otherwise, <c>false</c>.
        /// </value>
        [DataMember]
        public bool IsVirtualMachineFileLevelBackupEnabled { get; set; }
    }
}

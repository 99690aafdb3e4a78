/*
 * Details of the backup application an agent runs: type, version, license, OEM id and feature
 * flags.
 */
using ManagementServer.Database.Model;

namespace ManagementServer.Service.BLL
{
    public class ApplicationInformation
    {
        public string Type { get; set; }

        public string VersionNumber { get; set; }

        public string LicenseType { get; set; }

        public string License { get; set; }

        public int? OemId { get; set; }

        public bool DeviceSettingsAreReadOnly { get; set; }

        /// <summary>
        /// AgentInmemorySettings reports true only when all three of these flags are set.
        /// </summary>
        public bool VirtualDashboardSupportedOs { get; set; }

        public bool IsVirtualMachineReplicationEnabled { get; set; }

        public bool IsVirtualMachineFileLevelBackupEnabled { get; set; }
    }
}

namespace ManagementServer.Web.Common.Models.Jobs
{
    /// <summary>
    /// Hyper-V virtual machine file-level backup job type, identified in OData payloads by OdataType.
    /// </summary>
    public class HyperVVirtualMachineFileLevelBackupJob : Job
    {
        public const string OdataType = "#Jobs.HyperVVirtualMachineFileLevelBackupJob";
    }
}

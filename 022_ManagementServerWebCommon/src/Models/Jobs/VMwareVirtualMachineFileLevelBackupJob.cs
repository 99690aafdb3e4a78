namespace ManagementServer.Web.Common.Models.Jobs
{
    /// <summary>
    /// VMware virtual machine file-level backup job type, identified in OData payloads by OdataType.
    /// </summary>
    public class VMwareVirtualMachineFileLevelBackupJob : Job
    {
        public const string OdataType = "#Jobs.VMwareVirtualMachineFileLevelBackupJob";
    }
}

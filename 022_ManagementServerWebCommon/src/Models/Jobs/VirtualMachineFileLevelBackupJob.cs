namespace ManagementServer.Web.Common.Models.Jobs
{
    /// <summary>
    /// Virtual machine file-level backup job type, identified in OData payloads by OdataType.
    /// </summary>
    public class VirtualMachineFileLevelBackupJob : Job
    {
        public const string OdataType = "#Jobs.VirtualMachineFileLevelBackupJob";
    }
}

namespace ManagementServer.Web.Common.Models.Jobs
{
    /// <summary>
    /// Hyper-V virtual machine replication job type, identified in OData payloads by OdataType.
    /// </summary>
    public class HyperVVirtualMachineReplicationBackupJob : Job
    {
        public const string OdataType = "#Jobs.HyperVVirtualMachineReplicationBackupJob";
    }
}

namespace ManagementServer.Web.Common.Models.Jobs
{
    /// <summary>
    /// VMware virtual machine replication job type, identified in OData payloads by OdataType.
    /// </summary>
    public class VMwareVirtualMachineReplicationBackupJob : Job
    {
        public const string OdataType = "#Jobs.VMwareVirtualMachineReplicationBackupJob";
    }
}

namespace ManagementServer.Web.Common.Models.Jobs
{
    /// <summary>
    /// Virtual machine replication job type, identified in OData payloads by OdataType.
    /// </summary>
    public class VirtualMachineReplicationBackupJob : Job
    {
        public const string OdataType = "#Jobs.VirtualMachineReplicationBackupJob";
    }
}

namespace ManagementServer.Web.Common.Models.Jobs
{
    /// <summary>
    /// Virtual machine file-level restore job type, identified in OData payloads by OdataType.
    /// </summary>
    public class VirtualMachineFileLevelRestoreJob : Job
    {
        public const string OdataType = "#Jobs.VirtualMachineFileLevelRestoreJob";
    }
}

namespace ManagementServer.Web.Common.Models.Jobs
{
    /// <summary>
    /// Retention job type, identified in OData payloads by OdataType.
    /// </summary>
    public class BackupRetentionJob : Job
    {
        public const string OdataType = "#Jobs.BackupRetentionJob";
    }
}

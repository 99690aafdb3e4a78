namespace ManagementServer.Web.Common.Models.Jobs
{
    /// <summary>
    /// Verify job type, identified in OData payloads by OdataType.
    /// </summary>
    public class BackupVerifyJob : Job
    {
        public const string OdataType = "#Jobs.BackupVerifyJob";
    }
}

namespace ManagementServer.Web.Common.Models.Jobs
{
    /// <summary>
    /// Image backup job type, identified in OData payloads by OdataType.
    /// </summary>
    public class ImageBackupJob : Job
    {
        public const string OdataType = "#Jobs.ImageBackupJob";
    }
}

namespace ManagementServer.Web.Common.Models.Jobs
{
    /// <summary>
    /// Image restore job type, identified in OData payloads by OdataType.
    /// </summary>
    public class ImageRestoreJob : Job
    {
        public const string OdataType = "#Jobs.ImageRestoreJob";
    }
}

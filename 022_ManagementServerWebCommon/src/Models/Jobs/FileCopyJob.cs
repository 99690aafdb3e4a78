namespace ManagementServer.Web.Common.Models.Jobs
{
    /// <summary>
    /// File copy job type, identified in OData payloads by OdataType.
    /// </summary>
    public class FileCopyJob : Job
    {
        public const string OdataType = "#Jobs.FileCopyJob";
    }
}

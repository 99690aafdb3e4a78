using ManagementServer.Web.Common.Models.Jobs.Settings;

namespace ManagementServer.Web.Common.Models.Jobs
{
    /// <summary>
    /// Restores the selections from the session SessionName on Media.
    /// </summary>
    public class FileRestoreJob : Job
    {
        public const string OdataType = "#Jobs.FileRestoreJob";

        public RestoreMedia Media { get; set; }

        public string SessionName { get; set; }

        public RestoreSettings Settings { get; set; }
    }
}

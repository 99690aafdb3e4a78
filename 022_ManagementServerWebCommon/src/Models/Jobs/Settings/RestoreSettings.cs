namespace ManagementServer.Web.Common.Models.Jobs.Settings
{
    /// <summary>
    /// Settings of a restore job; the restore takes the agent's defaults.
    /// </summary>
    public class RestoreSettings : Settings
    {
        public const string OdataType = "#Settings.RestoreSettings";
    }
}

namespace ManagementServer.Web.Common.Models.Jobs.Settings
{
    /// <summary>
    /// The destination kinds the job examples show, valued as the device type codes of
    /// ManagementServer.Common.DeviceTypes (System, AmazonS3Compatible).
    /// </summary>
    public enum DeviceType
    {
        NetworkSharedFolder = ManagementServer.Common.DeviceTypes.System,
        CloudStorage = ManagementServer.Common.DeviceTypes.AmazonS3Compatible
    }
}

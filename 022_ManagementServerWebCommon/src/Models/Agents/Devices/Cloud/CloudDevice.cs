namespace ManagementServer.Web.Common.Models.Agents.Devices.Cloud
{
    using ManagementServer.Web.Common.Resources;

    /// <summary>
    /// A device on the company's own backup (XSP) server.
    /// </summary>
    public class CloudDevice : Device, ICloudDevice
    {
        public const string OdataType = "#Devices.CloudDevice";
        public const string DeviceType = "Devices.CloudDevice";

        public CloudDevice()
        {
            DisplayType = SharedResources.Cloud;
        }
    }
}

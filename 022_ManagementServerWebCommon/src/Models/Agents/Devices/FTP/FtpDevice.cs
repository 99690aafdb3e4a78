/*
 * Read model of an FTP device. It adds only its OData tags and a display type taken from the
 * shared resources.
 */
namespace ManagementServer.Web.Common.Models.Agents.Devices.FTP
{
    using ManagementServer.Web.Common.Resources;

    public class FtpDevice : Device, IFtpDevice
    {
        public const string OdataType = "#Devices.FtpDevice";
        public const string DeviceType = "Devices.FtpDevice";

        public FtpDevice()
        {
            DisplayType = SharedResources.FTP;
        }
    }
}

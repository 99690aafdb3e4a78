/*
 * Read model of a system device. It adds only its OData tags and a display type taken from the
 * shared resources.
 */
namespace ManagementServer.Web.Common.Models.Agents.Devices.FileSystem
{
    using ManagementServer.Web.Common.Resources;

    public class SystemDevice : Device, ISystemDevice
    {
        public const string OdataType = "#Devices.SystemDevice";
        public const string DeviceType = "Devices.SystemDevice";

        public SystemDevice()
        {
            DisplayType = SharedResources.System;
        }
    }
}

/*
 * String constants naming the two device kinds that device forms keep in their Type field.
 */
namespace ManagementServer.Web.Models.Agents.Devices
{
    public class DeviceType
    {
        public const string Network = "Network";
        public const string Cloud = "Cloud";
    }
}

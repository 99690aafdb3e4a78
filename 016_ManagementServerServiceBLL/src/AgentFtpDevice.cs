/*
 * Reports the FTP entry of Common.DeviceTypes as this agent device's integer type code.
 */
namespace ManagementServer.Service.BLL
{
    public class AgentFtpDevice : AgentDevice
    {
        public override int GetDeviceType()
        {
            return (int)Common.DeviceTypes.FTP;
        }
    }
}

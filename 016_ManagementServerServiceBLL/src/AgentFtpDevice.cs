/*
 * Identifies FTP agent devices by returning the FTP device type code.
 */
namespace ManagementServer.Service.BLL
{
    public class AgentFtpDevice : AgentDevice
    {
        public override int GetDeviceType()
        {
            return Common.DeviceTypes.FTP;
        }
    }
}

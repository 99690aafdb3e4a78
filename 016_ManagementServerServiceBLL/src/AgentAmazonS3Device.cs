/*
 * Marks an agent device with the fixed type code 1.
 */
namespace ManagementServer.Service.BLL
{
    public class AgentAmazonS3Device : AgentDevice
    {
        public override int GetDeviceType()
        {
            return 1;
        }
    }
}

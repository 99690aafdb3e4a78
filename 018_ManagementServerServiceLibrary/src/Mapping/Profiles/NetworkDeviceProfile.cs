/*
 * Registers one AutoMapper map that copies an agent network device into the business NetworkDevice
 * type, in that direction only.
 */
using AutoMapper;

namespace ManagementServer.Service.Library.Mapping.Profiles
{
    public class NetworkDeviceProfile : Profile
    {
        public NetworkDeviceProfile()
        {
            this.CreateMap<AgentService.NetworkDevice, BLL.NetworkDevice>();
        }
    }
}

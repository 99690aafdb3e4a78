/*
 * Registers AutoMapper maps that convert operating system information between the agent service
 * type and the business type in both directions, matching members by name.
 */
using AutoMapper;

namespace ManagementServer.Service.Library.Mapping.Profiles
{
    public class OperatingSystemInformationProfile : Profile
    {
        public OperatingSystemInformationProfile()
        {
            this.CreateMap<AgentService.OperatingSystemInformation, BLL.OperatingSystemInformation>();
            this.CreateMap<BLL.OperatingSystemInformation, AgentService.OperatingSystemInformation>();
        }
    }
}

/*
 * Defines two-way AutoMapper maps for application information between the agent service contract
 * and the BLL model, matching members by name with no custom configuration.
 */
using AutoMapper;
using BLL = ManagementServer.Service.BLL;
using LIB = ManagementServer.Service.Library.AgentService;

namespace ManagementServer.Service.Library.Mapping.Profiles
{
    public class ApplicationInformationProfile : Profile
    {
        public ApplicationInformationProfile()
        {
            CreateMap<LIB.ApplicationInformation, BLL.ApplicationInformation>();
            CreateMap<BLL.ApplicationInformation, LIB.ApplicationInformation>();
        }
    }
}

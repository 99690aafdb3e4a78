/*
 * Maps the base policy selection between the agent service type and the BLL type in both
 * directions, matching members by AutoMapper's name conventions.
 */
using AutoMapper;
using ManagementServer.Service.BLL;
using ManagementServer.Service.Library.AgentService;

// ReSharper disable CheckNamespace

namespace ManagementServer.Service.Library.Mapping.Profiles
{
    public class BasePolicySelectionProfile : Profile
    {
        public BasePolicySelectionProfile()
        {
            CreateMap<AgentService.BasePolicySelection, BLL.BasePolicySelection>();
            CreateMap<BLL.BasePolicySelection, AgentService.BasePolicySelection>();
        }
    }
}

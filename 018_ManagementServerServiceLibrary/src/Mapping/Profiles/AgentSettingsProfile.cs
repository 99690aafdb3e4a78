/*
 * Maps agent settings both ways between the agent service contract type and the BLL model, using
 * AutoMapper's default member-name matching with no custom rules.
 */
using ManagementServer.Service.Library.AgentService;
using AutoMapper;
using BLL = ManagementServer.Service.BLL;
using LIB = ManagementServer.Service.Library;

namespace ManagementServer.Service.Library.Mapping.Profiles
{
    public class AgentSettingsProfile : Profile
    {
        public AgentSettingsProfile()
        {
            CreateMap<LIB.AgentService.AgentSettings, BLL.AgentSettings>();
            CreateMap<BLL.AgentSettings, LIB.AgentService.AgentSettings>();
        }
    }
}

/*
 * Registers AutoMapper maps for restore policy settings in both directions, each chained through
 * IncludeBase onto the BasePolicySettings map for the same pair of sides.
 */
using AutoMapper;

namespace ManagementServer.Service.Library.Mapping.Profiles
{
    public class RestorePolicySettingsProfile : Profile
    {
        public RestorePolicySettingsProfile()
        {
            this.CreateMap<AgentService.RestorePolicySettings, BLL.RestorePolicySettings>().IncludeBase<AgentService.BasePolicySettings, BLL.BasePolicySettings>();
            this.CreateMap<BLL.RestorePolicySettings, AgentService.RestorePolicySettings>().IncludeBase<BLL.BasePolicySettings, AgentService.BasePolicySettings>();
        }
    }
}

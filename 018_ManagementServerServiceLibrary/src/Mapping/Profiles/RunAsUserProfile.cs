/*
 * Registers AutoMapper maps that convert run-as user settings between the agent service and
 * business types, in both directions. The current-user and specified-user kinds chain onto the
 * RunAsUser base pair, so a mapping requested for the base type still produces the concrete kind
 * the source holds.
 */
using ManagementServer.Service.BLL;
using ManagementServer.Service.BLL.Jobs.Settings.RunAs;
using AutoMapper;

namespace ManagementServer.Service.Library.Mapping.Profiles
{
    public class RunAsUserProfile : Profile
    {
        public RunAsUserProfile()
        {
            // Base pair named by all four derived maps below, two per direction.
            this.CreateMap<AgentService.RunAsUser, RunAsUser>();
            this.CreateMap<RunAsUser, AgentService.RunAsUser>();

            this.CreateMap<AgentService.RunAsCurrentUser, RunAsCurrentUser>().IncludeBase<AgentService.RunAsUser, RunAsUser>();
            this.CreateMap<RunAsCurrentUser, AgentService.RunAsCurrentUser>().IncludeBase<RunAsUser, AgentService.RunAsUser>();

            this.CreateMap<AgentService.RunAsSpecifiedUser, RunAsSpecifiedUser>().IncludeBase<AgentService.RunAsUser, RunAsUser>();
            this.CreateMap<RunAsSpecifiedUser, AgentService.RunAsSpecifiedUser>().IncludeBase<RunAsUser, AgentService.RunAsUser>();
        }
    }
}

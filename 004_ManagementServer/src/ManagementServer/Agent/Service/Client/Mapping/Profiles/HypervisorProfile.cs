using AutoMapper;

namespace ManagementServer.Agent.Service.Client.Mapping.Profiles
{
    public class HypervisorProfile : Profile
    {
        /// <summary>
        /// A Hyper-V hypervisor becomes a HyperVHypervisor and any other one a VMwareHypervisor, as the management
        /// server knows them.
        /// </summary>
        public HypervisorProfile(ALVONO.IConfiguration configuration, ALVONO.IHypervisorFactory hypervisorFactory)
        {
            CreateMap<ALVONO.IHypervisor, AgentService.Hypervisor>()
                .ConstructUsing(source => source is ALVONO.HyperVHyperVisor
                    ? (AgentService.Hypervisor)new AgentService.HyperVHypervisor { IsLocal = ((ALVONO.HyperVHyperVisor)source).IsLocal }
                    : new AgentService.VMwareHypervisor());
        }
    }
}
